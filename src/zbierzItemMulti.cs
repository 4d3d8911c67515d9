/*
 * Spins a networked pickup. When the local client's own character touches it, the client claims
 * Photon ownership if needed and adds the item to that character's inventory tables through
 * PlayerPrefs counts and tiles. The pickup is then destroyed on the network 0.16 s later. A pickup
 * that is not collected is removed with PhotonNetwork.Destroy after 10 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class zbierzItemMulti : Photon.MonoBehaviour {

    Transform tabelaItemow2, tabelaItemow, tabelaItemowDolna;
    /// <summary>
    /// The character that last entered the trigger; dodajItem reads its inventory tables.
    /// </summary>
    mainCharacterCtrlMulti m;
    // Use this for initialization
    void Start()
    {
        Invoke("zniszcz", 10f);

    }

    // Update is called once per frame
    void Update()
    {

        transform.RotateAround(transform.position, Vector3.up, 90 * Time.deltaTime);


    }
    private void OnTriggerEnter(Collider coll)
    {
        m = coll.GetComponent<mainCharacterCtrlMulti>();
        // Only this client's own character collects; another player's copy is left to its client.
        if (coll.tag == "Player" && m.photonView.isMine)
        {
            if (photonView.ownerId == PhotonNetwork.player.ID)
            {
                dodajItem();
            }
            else
            {
                // PhotonNetwork.Destroy in zniszcz is accepted only from the owner or the master
                // client, so the local client claims the item before collecting it.
                photonView.TransferOwnership(PhotonNetwork.player.ID);
                dodajItem();
            }
        }
    }
    void dodajItem()
    {
        // The tables come from the collecting character rather than from a global, so each
        // player's own UI receives the item.
        tabelaItemow = m.tabelaItemow;
        tabelaItemow2 = m.tabelaItemow2;
        tabelaItemowDolna = m.tabelaItemowDolna;
        transform.GetComponent<AudioSource>().Play();

        if (transform.tag.Contains("klocek"))
        {
            for (int i = 0; i < tabelaItemow2.childCount; i++)
            {
                if (tabelaItemow2.GetChild(i).GetChild(0).childCount > 0 && tabelaItemow2.GetChild(i).GetChild(0).GetChild(0).tag == transform.tag)
                {
                    // A missing key reads as 0, so the first count stored is 1; the existing
                    // tile's Text at child 1 shows it.
                    int count = PlayerPrefs.GetInt(transform.tag + "_count") + 1;
                    tabelaItemow2.GetChild(i).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = count.ToString();
                    PlayerPrefs.SetInt(transform.tag + "_count", count);
                    Invoke("zniszcz", 0.16f);
                    return;
                }

            }

        }

        else
        {
            for (int i = 0; i < tabelaItemow.childCount; i++)
            {
                if (tabelaItemow.GetChild(i).GetChild(0).childCount > 0 && tabelaItemow.GetChild(i).GetChild(0).GetChild(0).tag == transform.tag)
                {
                    int count = PlayerPrefs.GetInt(transform.tag + "_count") + 1;
                    tabelaItemow.GetChild(i).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = count.ToString();
                    PlayerPrefs.SetInt(transform.tag + "_count", count);
                    Invoke("zniszcz", 0.16f);
                    return;
                }

            }
        }



        for (int i = 0; i < tabelaItemowDolna.childCount; i++)
        {
            // In the lower table the tile is the holder's second child, so a holder needs more
            // than one child to match.
            if (tabelaItemowDolna.GetChild(i).GetChild(0).childCount > 1 && tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).tag == transform.tag)
            {
                int count = PlayerPrefs.GetInt(transform.tag + "_count") + 1;
                tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text = count.ToString();
                PlayerPrefs.SetInt(transform.tag + "_count", count);
                Invoke("zniszcz", 0.16f);
                return;
            }

        }
        // Reached when no table holds this tag; the count restarts at 1 and a tile is loaded from
        // Resources by tag name.
        PlayerPrefs.SetInt(transform.tag + "_count", 1);
        GameObject kafel = Instantiate(Resources.Load("szescianyDoTabeli/" + transform.tag), Vector3.zero, Quaternion.identity) as GameObject;

        if (transform.tag.Contains("klocek"))
        {
            for (int i = 0; i < tabelaItemow2.childCount; i++)
            {
                // The first slot holder with no children receives the tile at scale (2, 2, 0). If
                // none is empty, the tile stays at the origin and removal waits for the 10 s
                // timer.
                if (tabelaItemow2.GetChild(i).GetChild(0).childCount == 0)
                {
                    kafel.transform.parent = tabelaItemow2.GetChild(i).GetChild(0);
                    kafel.transform.localPosition = Vector3.zero;
                    kafel.transform.localScale = new Vector3(2, 2);
                    Invoke("zniszcz", 0.16f);


                    break;
                }

            }
        }

        else
        {
            for (int i = 0; i < tabelaItemow.childCount; i++)
            {
                if (tabelaItemow.GetChild(i).GetChild(0).childCount == 0)
                {
                    kafel.transform.parent = tabelaItemow.GetChild(i).GetChild(0);
                    kafel.transform.localPosition = Vector3.zero;
                    kafel.transform.localScale = new Vector3(2, 2);
                    Invoke("zniszcz", 0.16f);


                    break;
                }

            }
        }



    }
    void zniszcz()
    {
        PhotonNetwork.Destroy(this.gameObject);
    }
}
