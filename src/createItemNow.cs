/*
 * On button click, collects the names of the first child of each slot under the parent's first
 * child, counts "0" and "1" entries as ingredients and, if the PlayerPrefs ingredient counts cover
 * them, deducts them. It then adds one to a PlayerPrefs count keyed by the slot names joined with
 * commas plus "_count", and has gameCtrl run its "zaktualizujItemy" coroutine.
 */
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class createItemNow : MonoBehaviour
{
    public string[] items;
    public string[] deski;
    public string[] kamienie;
    private Button btn;

    private void Start()
    {
        btn = GetComponent<Button>();
        btn.onClick.AddListener(checkForItem);
    }

    private void checkForItem()
    {
        Transform slots = transform.parent.GetChild(0);
        items = new string[slots.childCount];
        for (int i = 0; i < slots.childCount; i++)
        {
            // Slots whose item is named "null" are left as null entries here.
            if (slots.GetChild(i).GetChild(0).name != "null")
            {
                items[i] = slots.GetChild(i).GetChild(0).name;
            }
        }

        // Compacting the array removes gaps from "null" slots, so the joined key has no empty
        // parts.
        items = Array.FindAll(items, x => x != null);
        int deskiCount = 0;
        int kamienieCount = 0;
        int kanapCount = 0;

        for (int i = 0; i < items.Length; i++)
        {
            if (items[i] == "0")
            {
                deskiCount++;
            }
            else if (items[i] == "1")
            {
                kamienieCount++;
            }
        }

        // Each ingredient needs enough stock: two "0" entries require item_deska_klocek_count of
        // at least 2, or nothing changes.
        if (PlayerPrefs.GetInt("item_deska_klocek_count") >= deskiCount &&
            PlayerPrefs.GetInt("item_kamien_klocek_count") >= kamienieCount &&
            PlayerPrefs.GetInt("0,0,0,0_count") >= kanapCount)
        {
            PlayerPrefs.SetInt("item_deska_klocek_count", PlayerPrefs.GetInt("item_deska_klocek_count") - deskiCount);
            // A count that drops to zero or below is deleted; GetInt then reads it back as 0 by
            // default.
            if (PlayerPrefs.GetInt("item_deska_klocek_count") <= 0)
                PlayerPrefs.DeleteKey("item_deska_klocek_count");

            PlayerPrefs.SetInt("item_kamien_klocek_count", PlayerPrefs.GetInt("item_kamien_klocek_count") - kamienieCount);
            if (PlayerPrefs.GetInt("item_kamien_klocek_count") <= 0)
                PlayerPrefs.DeleteKey("item_kamien_klocek_count");

            PlayerPrefs.SetInt("0,0,0,0_count", PlayerPrefs.GetInt("0,0,0,0_count") - kanapCount);
            if (PlayerPrefs.GetInt("0,0,0,0_count") <= 0)
                PlayerPrefs.DeleteKey("0,0,0,0_count");

            // Example: slots named "0", "1", "0" build the key "0,1,0_count", whose stored value
            // rises by one.
            var tempName = new StringBuilder();

            for (int i = 0; i < items.Length; i++)
            {
                tempName.Append(items[i]);
                if (i + 1 < items.Length)
                    tempName.Append(",");
                else
                    tempName.Append("_count");
            }

            PlayerPrefs.SetInt(tempName.ToString(), PlayerPrefs.GetInt(tempName.ToString()) + 1);
            globalData.dane.gameCtrl.StartCoroutine("zaktualizujItemy");
        }
    }
}
