// plain stand-in for Photon's MonoBehaviour bases, the PunRPC attribute and PhotonMessageInfo
using System;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }

    /// <summary>
    /// Empty here, unlike PUN, whose PunBehaviour declares the virtual network callbacks that
    /// subclasses override.
    /// </summary>
    public class PunBehaviour : Photon.MonoBehaviour { }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;
    public PhotonMessageInfo(PhotonPlayer sender, PhotonView view) { this.sender = sender; photonView = view; }
}
