/*
 * Photon ownership-request callback that hands the requested PhotonView to the requesting player
 * each time, and logs every request.
 */
using UnityEngine;

public class transferOwnershipPhoton : MonoBehaviour {
    public void OnOwnershipRequest(object[] viewAndPlayer)
    {
        PhotonView requestedView = viewAndPlayer[0] as PhotonView;
        PhotonPlayer requestingPlayer = viewAndPlayer[1] as PhotonPlayer;
        Debug.Log("OnOwnershipRequest(): Player " + requestingPlayer + " requests ownership of: " + requestedView + ".");
        requestedView.TransferOwnership(requestingPlayer.ID);
    }
}
