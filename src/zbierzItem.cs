/*
 * Handles a spinning pickup. When a Player-tagged collider touches it, it plays its sound and
 * raises the PlayerPrefs count stored under its tag plus "_count". An existing inventory tile with
 * the same tag gets its text updated; otherwise a new tile is loaded from Resources by tag and
 * placed in the first empty slot. The pickup is removed through zniszcz 0.16 s later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class zbierzItem : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        

        // Uncollected pickups remove themselves after 40 s, except during the tutorial or on
        // objects that have createDino.
        if (tutorialCtrl.getInstance==null && GetComponent<createDino>() == null)
            Invoke("zniszcz", 40);

	}

    // Update is called once per frame
    void Update()
    {

        // Spins 90 degrees per second about the world up axis through its own position.
        transform.RotateAround(transform.position, Vector3.up, 90 * Time.deltaTime);


    }


    private void OnTriggerEnter(Collider coll)
    {

        if (coll.tag == "Player")
        {

            transform.GetComponent<AudioSource>().Play();

                // Tags containing "klocek" are looked up in tabelaItemow2 and all others in
                // tabelaItemow. A tile sits as the slot holder's first child, with its count Text
                // at child 1.
                if (transform.tag.Contains("klocek"))
                {

                    for (int i = 0; i < globalData.dane.tabelaItemow2.childCount; i++)
                    {
                        if (globalData.dane.tabelaItemow2.GetChild(i).GetChild(0).childCount > 0 && globalData.dane.tabelaItemow2.GetChild(i).GetChild(0).GetChild(0).tag == transform.tag)
                        {
                        // A missing key reads as 0, so the first stored count becomes 1.
                        int count = PlayerPrefs.GetInt(transform.tag + "_count") + 1;
                        globalData.dane.tabelaItemow2.GetChild(i).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = count.ToString();
                        PlayerPrefs.SetInt(transform.tag + "_count", count);
                            Invoke("zniszcz", 0.16f);
                            return;
                        }

                    }

                }

                else
                {
                    for (int i = 0; i < globalData.dane.tabelaItemow.childCount; i++)
                    {
                        if (globalData.dane.tabelaItemow.GetChild(i).GetChild(0).childCount > 0 && globalData.dane.tabelaItemow.GetChild(i).GetChild(0).GetChild(0).tag == transform.tag)
                        {
                        int count = PlayerPrefs.GetInt(transform.tag + "_count") + 1;
                        globalData.dane.tabelaItemow.GetChild(i).GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = count.ToString();
                        PlayerPrefs.SetInt(transform.tag + "_count", count);
                            Invoke("zniszcz", 0.16f);
                            return;
                        }

                    }
                }



            // The lower table is checked next; there the tile is the holder's second child, so a
            // holder needs more than one child to match.
            for (int i = 0; i < globalData.dane.tabelaItemowDolna.childCount; i++)
            {
                if (globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).childCount > 1 && globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).tag == transform.tag)
                {
                    int count = PlayerPrefs.GetInt(transform.tag + "_count") + 1;
                    globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text = count.ToString();
                    PlayerPrefs.SetInt(transform.tag + "_count", count);
                    Invoke("zniszcz", 0.16f);
                    return;
                }

            }
            // Reached only when no table holds this tag, so the count restarts at 1.
            PlayerPrefs.SetInt(transform.tag + "_count", 1);
            GameObject kafel = Instantiate(Resources.Load("szescianyDoTabeli/" + transform.tag), Vector3.zero, Quaternion.identity) as GameObject;

            if (transform.tag.Contains("klocek"))
            {
                for (int i = 0; i < globalData.dane.tabelaItemow2.childCount; i++)
                {
                    if (globalData.dane.tabelaItemow2.GetChild(i).GetChild(0).childCount == 0)
                    {
                        kafel.transform.parent = globalData.dane.tabelaItemow2.GetChild(i).GetChild(0);
                        kafel.transform.localPosition = Vector3.zero;
                        // The two-argument Vector3 leaves z at zero.
                        kafel.transform.localScale = new Vector3(2, 2);
                        if (kafel.transform.name.Contains("(Clone)"))
                        {
                            // Trims the seven characters of "(Clone)" from the end, so "x(Clone)"
                            // becomes "x".
                            kafel.transform.name = kafel.transform.name.Remove(kafel.transform.name.Length - 7, 7);
                        }

                        Invoke("zniszcz", 0.16f);
                        break;
                    }

                }
            }

            else
            {
                // If no slot is empty, the new tile stays unparented at the origin and no removal
                // is scheduled here.
                for (int i = 0; i < globalData.dane.tabelaItemow.childCount; i++)
                {
                    if (globalData.dane.tabelaItemow.GetChild(i).GetChild(0).childCount == 0)
                    {
                        kafel.transform.parent = globalData.dane.tabelaItemow.GetChild(i).GetChild(0);
                        kafel.transform.localPosition = Vector3.zero;
                        kafel.transform.localScale = new Vector3(2, 2);
                        Invoke("zniszcz", 0.16f);


                        break;
                    }

                }
            }


        }

    
    }

    void zniszcz()
    {
        if (transform.name == "fish")
        {
            gameObject.SetActive(false);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }

    }




}
