/*
 * Shows a saved per-item count and lowers it by one per use. The key is the object's tag, or its
 * name when untagged, followed by _count.
 */
using UnityEngine;
using UnityEngine.UI;

public class loadDataItemu : MonoBehaviour
{
    public Text txt;

    void Start()
    {
        if (transform.tag != "Untagged")
        {
            int count = PlayerPrefs.GetInt(transform.tag + "_count");
            txt.text = count.ToString();
        }
        else
        {
            int count = PlayerPrefs.GetInt(transform.name + "_count");
            txt.text = count.ToString();
        }
    }

    public void aktualnij()
    {
        // The same key as Start: the tag, or the object name for an untagged item.
        string klucz = (transform.tag != "Untagged" ? transform.tag : transform.name) + "_count";
        // A missing key reads as 0 and so becomes -1 here. Any count at or below zero deletes the
        // key and destroys the object.
        int count = PlayerPrefs.GetInt(klucz) - 1;
        PlayerPrefs.SetInt(klucz, count);
        txt.text = count.ToString();
        if (count <= 0)
        {
            if (PlayerPrefs.HasKey(klucz))
            {
                PlayerPrefs.DeleteKey(klucz);
            }
            Destroy(gameObject);
        }
    }
}
