/*
 * Scores a flag capture in a Photon multiplayer match when a player-tagged collider enters this
 * trigger. The owner's "kolorFlagi" player property must match this object's name: 0 with "red",
 * or 1 with "blue". The carried flag must also be active under character.prawaReka. If so, the
 * flag is hidden, flagaAktywna is updated, the team's room counter goes up by one, and
 * "dlaKogoPkt" records the scoring side. The hashtable is then sent back to the room.
 */
using UnityEngine;
using System.Collections;

public class dodajPunktMulti : Photon.MonoBehaviour
{
    void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            mainCharacterCtrlMulti character = coll.GetComponent<mainCharacterCtrlMulti>();
            PhotonView phView = coll.GetComponent<PhotonView>();
            // Only the client that owns the entering player runs this, so one capture is counted
            // once and not once per client that sees the collision.
            if (phView.isMine)
            {
                if ((int)phView.owner.customProperties["kolorFlagi"] == 0 && (this.transform.name == "red"))
                {
                    if (character.prawaReka.GetChild(1).gameObject.activeInHierarchy) //jezeli bieg z czerwona flaga z bazy niebieskich
                    {
                        character.prawaReka.GetChild(1).gameObject.SetActive(false);
                        // flagaAktywna becomes 0 if the other child is still active, otherwise 3.
                        if (character.prawaReka.GetChild(0).gameObject.activeInHierarchy)
                        {
                            character.flagaAktywna = 0;
                        }
                        else
                            character.flagaAktywna = 3;
                        // The (int) unbox needs cProps["red"] to already hold an int, or it
                        // throws.
                        ExitGames.Client.Photon.Hashtable cProps = PhotonNetwork.room.customProperties;
                        cProps["red"] = (int)cProps["red"] + 1;
                        cProps["dlaKogoPkt"] = 0;
                        // The modified room hashtable is pushed through Photon so the score change
                        // reaches the room.
                        PhotonNetwork.room.SetCustomProperties(cProps);
                    }
                }
                else if ((int)phView.owner.customProperties["kolorFlagi"] == 1 && (this.transform.name == "blue"))
                {
                    if (character.prawaReka.GetChild(0).gameObject.activeInHierarchy)
                    {
                        character.prawaReka.GetChild(0).gameObject.SetActive(false);
                        // Same rule mirrored: flagaAktywna becomes 1 if child 1 is still shown,
                        // otherwise 3.
                        if (character.prawaReka.GetChild(1).gameObject.activeInHierarchy)
                        {
                            character.flagaAktywna = 1;
                        }
                        else
                            character.flagaAktywna = 3;
                        ExitGames.Client.Photon.Hashtable cProps = PhotonNetwork.room.customProperties;
                        cProps["blue"] = (int)cProps["blue"] + 1;
                        cProps["dlaKogoPkt"] = 1;
                        PhotonNetwork.room.SetCustomProperties(cProps);
                    }
                }

            }
        }
    }
}
