/*
 * Matches what sits in the crafting slots against recipe prefabs loaded from the Resources "items"
 * folder, where each prefab's name is a comma-separated list of required slot item names.
 * updateAndCheck clears the output, splits each recipe name into temp, and asks checkForItem
 * whether the slot contents match; the first match is cloned into itemOutput. Start must run
 * first, since it fills slots and allItems and sets getInstance.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class craftingSystem : MonoBehaviour
{
    public Transform[] slots;
    public Transform itemOutput;
    public Transform[] allItems;
    public string[] temp;
    public string[] currentValue;
    public static craftingSystem getInstance;
    [HideInInspector]
    public bool lastParent;


    private void Start()
    {
        getInstance = this;

        slots = new Transform[transform.GetChild(0).childCount];
        allItems = Resources.LoadAll<Transform>("items");

        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            // Each slot is the first child of each child under this object's first child.
            slots[i] = transform.GetChild(0).GetChild(i).GetChild(0);
        }
    }

    public void updateAndCheck()
    {
        if (itemOutput.childCount > 0)
        {
            Destroy(itemOutput.GetChild(0).gameObject);
        }

        for (int i = 0; i < allItems.Length; i++)
        {
            temp = allItems[i].name.Split(',');

            if (checkForItem())
            {
                Transform item = Instantiate(allItems[i], itemOutput);
                Destroy(item.GetChild(1).GetComponent<Text>());
                // Instantiate appends "(Clone)" to the name, which is seven characters, so this
                // restores the prefab's name.
                item.name = item.name.Remove(item.name.Length - 7, 7);

                break;
            }
        }
    }

    private bool checkForItem()
    {
        currentValue = new string[slots.Length];

        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].childCount > 0 && slots[i].GetChild(0).childCount > 0)
            {
                Transform currentSlot = slots[i].GetChild(0).GetChild(0);

                currentValue[i] = currentSlot.name;
            }
        }

        // Empty slots leave nulls; removing them and sorting both arrays makes position
        // irrelevant, so slots holding "b" and "a" match a recipe named "a,b".
        currentValue = currentValue.Where(x => x != null).ToArray();

        Array.Sort(temp);
        Array.Sort(currentValue);

        if (temp.Length != currentValue.Length)
            return false;

        return Enumerable.SequenceEqual(temp, currentValue);
    }

    public void clearAllSlots()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (slots[i].childCount > 0 && slots[i].GetChild(0).childCount > 0)
            {
                Destroy(slots[i].GetChild(0).gameObject);
            }
        }
    }
}
