using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a saved item count on a table entry and uses one item up each time aktualnij is called.
/// </summary>
public class loadDataItemu : MonoBehaviour
{
    public Text txt;

    void Start()
    {
        // Tagged items read their count by tag, untagged ones by object name, so the tag must
        // match the key used when the count was saved.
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
        // aktualnij always uses the tag, so an untagged item reads and writes the "Untagged_count"
        // key.
        int count = PlayerPrefs.GetInt(transform.tag + "_count") - 1;
        PlayerPrefs.SetInt(transform.tag + "_count", count);
        txt.text = count.ToString();
        // At zero the key is removed, so instalujDaneMulti does not build this item again on the
        // next start.
        if (count <= 0)
        {
            if (PlayerPrefs.HasKey(transform.tag + "_count"))
            {
                PlayerPrefs.DeleteKey(transform.tag + "_count");
            }
            Destroy(gameObject);
        }
    }
}
