/*
 * Handles drops of a dragged inventory UI object onto a slot, and picks the behaviour from the
 * name of the slot's grandparent: strona_2, strona_1, wszystkieItemy or tabela_crafting. The
 * dragged object is read from globalData.dane.przeciaganyObiekt. Stack sizes are kept in
 * PlayerPrefs under "<name or tag>_count" and mirrored in the Text on the stack's child 1. A drop
 * can merge into a matching stack and destroy the dragged object, split one unit into a crafting
 * slot, build a new stack from a Resources prefab in the first free slot, or move the dragged
 * object into the slot through setItem. Merges refresh the current weapon through
 * gameCtrl.ustawBron.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Put on each inventory or crafting slot; the EventSystem calls OnDrop on this slot when a pointer
/// drag is released over its raycast target.
/// </summary>
public class systemDrop : MonoBehaviour, IDropHandler {

    public void OnDrop(PointerEventData eventData)
    {
        // Drops are ignored while the global moznaPrzeciagac flag is off.
        if (globalData.dane.moznaPrzeciagac)
        {
            // Only a slot that is empty or holds a single child handles the drop; a fuller slot
            // ignores it.
            if (transform.childCount == 0 || transform.childCount == 1 || (transform.GetChild(0).name == "Checkmark" && transform.childCount == 1))
            {
                // A block (tag containing "klocek") dropped on a strona_2 slot either merges into
                // the block already there or goes through ustaw.
                if (globalData.dane.przeciaganyObiekt.tag.Contains("klocek") && transform.parent.parent.name == "strona_2")
                {
                    if(transform.childCount > 0)
                    {
                        // A merge needs the occupant's name to equal the dragged object's name;
                        // with a different occupant the drop does nothing here.
                        if (transform.GetChild(0).name == globalData.dane.przeciaganyObiekt.transform.name)
                        {
                            // The count is read from PlayerPrefs, raised by one, shown on the
                            // occupant's label (child 1) and written back, so a stored 4 becomes
                            // 5. A missing key reads as 0 and becomes 1.
                            int ile = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.name + "_count") + 1;
                            transform.GetChild(0).GetChild(1).GetComponent<Text>().text = ile.ToString();
                            PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.name + "_count", ile);
                            globalData.dane.gameCtrl.ustawBron(globalData.dane.nazwaAktualnejBroni);
                            // The dragged copy is discarded because its unit is now counted in the
                            // occupant.
                            Destroy(globalData.dane.przeciaganyObiekt);
                        }
                    }
                    else
                    {
                        // For an empty slot, ustaw first looks for a matching stack elsewhere
                        // before placing anything.
                        ustaw();
                    }                    
                }
                else if(!globalData.dane.przeciaganyObiekt.tag.Contains("klocek") && transform.parent.parent.name == "strona_1")
                {
                    // A non-block item dropped on strona_1 is just moved into this slot.
                    setItem();
                }
                else if(transform.parent.parent.name == "wszystkieItemy" && transform.tag != "Untagged")
                {
                    // Tagged slots under wszystkieItemy use the same merge-or-ustaw rule as
                    // strona_2.
                    if(transform.childCount > 0)
                    {
                        if (transform.GetChild(0).name == globalData.dane.przeciaganyObiekt.transform.name)
                        {
                            int ile = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.name + "_count") + 1;
                            transform.GetChild(0).GetChild(1).GetComponent<Text>().text = ile.ToString();
                            PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.name + "_count", ile);
                            globalData.dane.gameCtrl.ustawBron(globalData.dane.nazwaAktualnejBroni);
                            Destroy(globalData.dane.przeciaganyObiekt);
                        }
                    }
                    else
                    {
                        ustaw();
                    }
                }
                else if(transform.parent.parent.name == "tabela_crafting")
                {
                    // Only a dragged object with more than one child is split, meaning a stack
                    // that still carries its count label at child 1. Otherwise nothing is placed
                    // and only the weapon refresh runs.
                    if (globalData.dane.przeciaganyObiekt.transform.childCount > 1)
                    {
                        int amount = 0;
                        // Tagged objects keep their count under the tag and untagged ones under
                        // the name, the same keys that ustaw writes.
                        if (globalData.dane.przeciaganyObiekt.tag != "Untagged")
                        {
                            // Example: a stack of 3 dropped here stores 2 and shows "2" on its
                            // label.
                            amount = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.tag + "_count") - 1;
                            PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.transform.tag + "_count", amount);
                        }
                        else
                        {
                            amount = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.name + "_count") - 1;
                            PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.transform.name + "_count", amount);
                        }
                        globalData.dane.przeciaganyObiekt.transform.GetChild(1).GetComponent<Text>().text = amount.ToString();
                        // The clone is made from the dragged stack, then children 0 and 1 are
                        // removed, so the crafting slot holds a single unit without the count
                        // label.
                        GameObject proxy = Instantiate(globalData.dane.przeciaganyObiekt, eventData.position, Quaternion.identity);
                        proxy.transform.SetParent(transform);
                        // Unity appends "(Clone)", seven characters, to the names of instantiated
                        // objects. Cutting them keeps the name equal to the source, so name
                        // lookups and "_count" keys still match.
                        proxy.transform.name = proxy.transform.name.Remove(proxy.transform.name.Length - 7, 7);
                        Destroy(proxy.transform.GetChild(0).gameObject);
                        Destroy(proxy.transform.GetChild(1).gameObject);
                        proxy.transform.localPosition = Vector3.zero;
                        // Raycasts are turned back on so the placed unit can be dragged again.
                        proxy.GetComponent<CanvasGroup>().blocksRaycasts = true;
                        // When the last unit leaves, the stack object and its count key are
                        // removed. Destroy takes effect at the end of the frame, so the tag and
                        // name can still be read right after it.
                        if(amount <= 0)
                        {
                            Destroy(globalData.dane.przeciaganyObiekt);
                            if (globalData.dane.przeciaganyObiekt.tag != "Untagged")
                                PlayerPrefs.DeleteKey(globalData.dane.przeciaganyObiekt.transform.tag + "_count");
                            else
                                PlayerPrefs.DeleteKey(globalData.dane.przeciaganyObiekt.transform.name + "_count");
                        }
                        // The craftingSystem three levels up re-checks recipes after 0.1 s; Invoke
                        // calls it by name.
                        transform.parent.parent.parent.GetComponent<craftingSystem>().Invoke("updateAndCheck", 0.1f);

                    }
                    globalData.dane.gameCtrl.ustawBron(globalData.dane.nazwaAktualnejBroni);
                }
                else if(transform.parent.parent.name == "strona_2" && transform.tag == "Untagged")
                {
                    // For an untagged strona_2 slot while craftingSystem.lastParent is set, the
                    // dragged item goes back to the inventory. It merges into a matching stack in
                    // tabelaItemow2, then in tabelaItemowDolna, or else becomes a new stack.
                    if (craftingSystem.getInstance.lastParent)
                    {
                        for (int i = 0; i < globalData.dane.tabelaItemow2.childCount; i++)
                        {
                            // Each slot in tabelaItemow2 keeps its item as child 0 of its own
                            // child 0.
                            Transform parent = globalData.dane.tabelaItemow2.GetChild(i).GetChild(0);
                            if (parent.childCount > 0)
                            {
                                if (parent.GetChild(0).name == globalData.dane.przeciaganyObiekt.name)
                                {
                                    int ile = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.name + "_count") + 1;
                                    parent.GetChild(0).GetChild(1).GetComponent<Text>().text = ile.ToString();
                                    PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.name + "_count", ile);
                                    globalData.dane.gameCtrl.ustawBron(globalData.dane.nazwaAktualnejBroni);
                                    // If the dragged object has more than one child, clearAllSlots
                                    // runs on the crafting system before the object is destroyed.
                                    if (globalData.dane.przeciaganyObiekt.transform.childCount > 1)
                                    {
                                        craftingSystem.getInstance.clearAllSlots();
                                    }
                                    Destroy(globalData.dane.przeciaganyObiekt);
                                    return;
                                }
                            }
                        }
                        for (int i = 0; i < globalData.dane.tabelaItemowDolna.childCount; i++)
                        {
                            // In tabelaItemowDolna the item sits at child 1 of the slot's child 0,
                            // so the check needs more than one child.
                            Transform parent = globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0);
                            if (parent.childCount > 1)
                            {
                                if (parent.GetChild(1).name == globalData.dane.przeciaganyObiekt.name)
                                {
                                    int ile = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.name + "_count") + 1;
                                    parent.GetChild(1).GetChild(1).GetComponent<Text>().text = ile.ToString();
                                    PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.name + "_count", ile);
                                    if (globalData.dane.przeciaganyObiekt.transform.childCount > 1)
                                    {
                                        craftingSystem.getInstance.clearAllSlots();
                                    }
                                    Destroy(globalData.dane.przeciaganyObiekt);
                                    return;
                                }
                            }
                        }
                        // When no stack matched, the count restarts at 1 and a fresh copy is
                        // loaded from Resources/items by the dragged object's name.
                        PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.name + "_count", 1);
                        globalData.dane.gameCtrl.ustawBron(globalData.dane.nazwaAktualnejBroni);
                        GameObject proxy;
                        proxy = Instantiate(Resources.Load("items/" + globalData.dane.przeciaganyObiekt.name), Vector3.zero, Quaternion.identity) as GameObject;
                        proxy.transform.name = proxy.transform.name.Remove(proxy.transform.name.Length - 7, 7);
                        // The copy goes into the first tabelaItemow2 slot whose holder is empty
                        // and is scaled by 2.
                        for (int i = 0; i < globalData.dane.tabelaItemow2.childCount; i++)
                        {
                            if (globalData.dane.tabelaItemow2.GetChild(i).GetChild(0).childCount == 0)
                            {
                                proxy.transform.parent = globalData.dane.tabelaItemow2.GetChild(i).GetChild(0);
                                proxy.transform.localPosition = Vector3.zero;
                                proxy.transform.localScale = new Vector3(2, 2);

                                if (globalData.dane.przeciaganyObiekt.transform.childCount > 1)
                                {
                                    craftingSystem.getInstance.clearAllSlots();
                                }
                                Destroy(globalData.dane.przeciaganyObiekt);
                                break;
                            }
                        }
                    }                   
                    // This runs when lastParent is unset or no return fired above, including after
                    // the break; the dragged object is then parented to this slot.
                    setItem();
                }
                else if(transform.parent.parent.name == "wszystkieItemy" && transform.tag == "Untagged" && !craftingSystem.getInstance.lastParent)
                {
                    // An untagged wszystkieItemy slot accepts a plain move only while lastParent
                    // is unset.
                    setItem();
                }
            }
        }
    }

    /// <summary>
    /// Places a dragged object that was dropped on an empty slot. A stack with the same tag gets
    /// its count raised, a single object can become a new stack loaded from Resources, and anything
    /// else is moved into this slot through setItem.
    /// </summary>
    private void ustaw()
    {
        // The recipe re-check is scheduled 0.1 s ahead, so it runs after this method has finished
        // changing the inventory.
        craftingSystem.getInstance.Invoke("updateAndCheck", 0.1f);
        for (int i = 0; i < globalData.dane.tabelaItemow2.childCount; i++)
        {
            Transform wstawiany = globalData.dane.tabelaItemow2.GetChild(i).GetChild(0);
            // Matching here is by tag, unlike the name match in OnDrop, and the count key is
            // "<tag>_count".
            if (wstawiany.childCount > 0 && wstawiany.GetChild(0).tag == globalData.dane.przeciaganyObiekt.tag)
            {
                int ile = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.tag + "_count") + 1;
                wstawiany.GetChild(0).GetChild(1).GetComponent<Text>().text = ile.ToString();
                PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.tag + "_count", ile);
                Destroy(globalData.dane.przeciaganyObiekt);
                return;
            }
        }
        for (int i = 0; i < globalData.dane.tabelaItemowDolna.childCount; i++)
        {
            Transform wstawiany = globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0);
            // Items in the lower table sit at child 1, as in OnDrop.
            if (wstawiany.childCount > 1)
            {
                if (wstawiany.GetChild(1).tag == globalData.dane.przeciaganyObiekt.tag)
                {
                    int ile = PlayerPrefs.GetInt(globalData.dane.przeciaganyObiekt.tag + "_count") + 1;
                    wstawiany.GetChild(1).GetChild(1).GetComponent<Text>().text = ile.ToString();
                    PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.tag + "_count", ile);
                    Destroy(globalData.dane.przeciaganyObiekt);
                    return;
                }
            }
        }
        // Only a single object, with at most one child, becomes a new stack; a dragged stack that
        // carries its label goes straight to setItem.
        if (globalData.dane.przeciaganyObiekt.transform.childCount <= 1)
        {
            if (globalData.dane.przeciaganyObiekt.tag != "Untagged")
            {
                PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.tag + "_count", 1);
                GameObject proxy;
                // Tagged objects load their table prefab from Resources/szescianyDoTabeli by tag.
                proxy = Instantiate(Resources.Load("szescianyDoTabeli/" + globalData.dane.przeciaganyObiekt.tag), Vector3.zero, Quaternion.identity) as GameObject;
                proxy.transform.name = proxy.transform.name.Remove(proxy.transform.name.Length - 7, 7);
                
                // Only block tags are placed into a free tabelaItemow2 slot; other tags fall
                // through to setItem.
                if (globalData.dane.przeciaganyObiekt.tag.Contains("klocek"))
                {
                    for (int i = 0; i < globalData.dane.tabelaItemow2.childCount; i++)
                    {
                        if (globalData.dane.tabelaItemow2.GetChild(i).GetChild(0).childCount == 0)
                        {
                            proxy.transform.parent = globalData.dane.tabelaItemow2.GetChild(i).GetChild(0);
                            proxy.transform.localPosition = Vector3.zero;
                            proxy.transform.localScale = new Vector3(2, 2);

                            Destroy(globalData.dane.przeciaganyObiekt);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Untagged objects are keyed and loaded by name from Resources/items.
                PlayerPrefs.SetInt(globalData.dane.przeciaganyObiekt.name + "_count", 1);
                GameObject proxy;
                proxy = Instantiate(Resources.Load("items/" + globalData.dane.przeciaganyObiekt.name), Vector3.zero, Quaternion.identity) as GameObject;
                proxy.transform.name = proxy.transform.name.Remove(proxy.transform.name.Length - 7, 7);
                for (int i = 0; i < globalData.dane.tabelaItemow2.childCount; i++)
                {
                    if (globalData.dane.tabelaItemow2.GetChild(i).GetChild(0).childCount == 0)
                    {
                        proxy.transform.parent = globalData.dane.tabelaItemow2.GetChild(i).GetChild(0);
                        proxy.transform.localPosition = Vector3.zero;
                        proxy.transform.localScale = new Vector3(2, 2);

                        Destroy(globalData.dane.przeciaganyObiekt);
                        return;
                    }
                }
            }            
        }
        // No merge and no new stack used the object, so it is moved into this slot.
        setItem();
    }

    /// <summary>
    /// Moves the dragged object under this slot and centres it. It turns its raycasts back on so it
    /// can be picked up again, and clears the global drag reference so the drag counts as finished.
    /// </summary>
    private void setItem()
    {
        globalData.dane.przeciaganyObiekt.transform.SetParent(transform);
        globalData.dane.przeciaganyObiekt.transform.localPosition = Vector3.zero;
        globalData.dane.przeciaganyObiekt.GetComponent<CanvasGroup>().blocksRaycasts = true;
        globalData.dane.przeciaganyObiekt = null;
    }
}
