/*
 * Turns pointer input over the tworzenieSzescianow UI surface into building in the world. A short
 * release places the block or item chosen by an active toggle at the physics hit under the cursor,
 * and holding for 0.5 s breaks the block there. OnPointerDown starts the hold timer in Update,
 * which calls zniszczDanyKlocek once the timer passes 0.5 s and sets zniszczKlocek so the
 * following release places nothing; przestanNiszczyc flips that flag 0.5 s later. Food items open
 * foodPanel through the waitForFoodStatus coroutine, which waits for changeInt to choose an
 * outcome. Stock is read from PlayerPrefs keys named "<tag>_count".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;

public class tworzenieSwiata : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
    /// <summary>
    /// Hotbar toggles. Each toggle's child 0 holds the chosen item at child 1, and that item's tag
    /// names what gets placed.
    /// </summary>
    public Toggle[] toggles;
    private string nazwaSzescianu;
    /// <summary>
    /// Seconds the pointer has been held, compared against 0.5.
    /// </summary>
    private float czas;
    /// <summary>
    /// odliczajCzas runs the hold timer. zniszczKlocek marks that a hold broke a block, which makes
    /// the next release skip placing.
    /// </summary>
    private bool odliczajCzas, zniszczKlocek;
    public Transform swiat;
    public AudioSource aSource;
    public AudioClip[] aClips;
    /// <summary>
    /// The last spawned object, shared with waitForFoodStatus, which destroys it when the food is
    /// eaten.
    /// </summary>
    private GameObject proxy;
    private Vector3 wNajbliszy;
    private Transform hitTransform;
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static tworzenieSwiata getInstance;
    public GameObject foodPanel;
    /// <summary>
    /// While true, mouse releases are not treated as placement clicks; changeValue clears it.
    /// </summary>
    public bool isDragging;
    private static Dictionary<string, int> ht;
    public Vector3[] wierzcholki = new Vector3[3];
    /// <summary>
    /// -1 means no food choice yet. waitForFoodStatus waits for changeInt to set another value and
    /// treats 0 as eating.
    /// </summary>
    public int behaviourOfFood = -1;

	void Start () {
        getInstance = this;
	}

    public void changeValue()
    {
        isDragging = false;
    }

	void Update () {
        // After 0.5 s of holding, the block under the cursor is broken once and the timer stops
        // until the next press.
        if (odliczajCzas)
        {
            czas += Time.deltaTime;
            if (czas >= 0.5f)
            {
                zniszczKlocek = true;
                zniszczDanyKlocek();
                odliczajCzas = !odliczajCzas;
                czas = 0;
            }
        }

        // OnPointerUp itself does nothing, so placement is triggered here. On a left-button
        // release, all UI raycast hits under the mouse are scanned and OnPointerUpData runs for a
        // hit named tworzenieSzescianow.
        if(Input.GetMouseButtonUp(0) && !isDragging)
        {
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);
            if(results.Count > 0)
            {
                foreach(RaycastResult result in results)
                {
                    if(result.gameObject.name == "tworzenieSzescianow")
                    {
                        OnPointerUpData(eventData);
                    }
                }
            }
        }
	}

    public void changeInt(int i)
    {
        behaviourOfFood = i;
    }
    IEnumerator waitForFoodStatus()
    {
        // Hides this surface's Image and shows foodPanel until changeInt delivers a choice.
        GetComponent<Image>().enabled = false;
        foodPanel.SetActive(true);
        yield return new WaitUntil(() => behaviourOfFood != -1);
        // Choice 0 eats the food. Food rises by 5 to 9, since Random.Range with ints excludes the
        // maximum, and is capped at 100; HP rises by 20, capped at 500. For example, food 95 plus
        // 8 gives 100. Any other choice leaves the spawned object in the world.
        if (behaviourOfFood == 0)
        {
            mainCharacterCtrl.getInstance.GetComponent<AudioSource>().PlayOneShot(mainCharacterCtrl.getInstance.clip);
            eatingAndDrinking.getInstance.foodAmount += Random.Range(5,10);
            eatingAndDrinking.getInstance.foodAmount = Mathf.Clamp(eatingAndDrinking.getInstance.foodAmount, 0, 100);            
            globalData.dane.hpWartosc += 20;
            globalData.dane.hpWartosc = Mathf.Clamp(globalData.dane.hpWartosc, 0, 500);
            globalData.dane.hp.text = globalData.dane.hpWartosc.ToString() + " HP";
            // At 15 food or more, the character's info message is cleared.
            if(eatingAndDrinking.getInstance.foodAmount >= 15)
            {
                mainCharacterCtrl.getInstance.info.text = string.Empty;
            }
            Destroy(proxy);
        }
        GetComponent<Image>().enabled = true;
        // Turns back on the panel button that a fish placement disabled, then resets the toggles
        // and the choice for the next food.
        foodPanel.transform.GetChild(1).GetComponent<Button>().interactable = true;
        foodPanel.SetActive(false);
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].isOn = false;
        }
        behaviourOfFood = -1;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        odliczajCzas = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    /// <summary>
    /// Places the chosen item at the cursor's physics hit, unless the current press already broke a
    /// block.
    /// </summary>
    public void OnPointerUpData(PointerEventData eventData)
    {
        if (!zniszczKlocek)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            Physics.Raycast(ray, out hit);
            if (hit.collider != null)
            {
                for (int i = 0; i < toggles.Length; i++)
                {
                    if (toggles[i].isOn)
                    {
                        // A toggle whose holder has no item at child 1 is skipped.
                        if (toggles[i].transform.GetChild(0).childCount > 1)
                        {
                            Transform holder = toggles[i].transform.GetChild(0).GetChild(1);
                            nazwaSzescianu = holder.tag;
                            // Placing needs stock above 0 and the rotation panel closed.
                            if (PlayerPrefs.GetInt(nazwaSzescianu + "_count") > 0 && !globalData.dane.obrotItemu.activeInHierarchy)
                            {
                                aSource.PlayOneShot(aClips[0], 1);
                                // On a hit against a block (collider name containing "c_"), the
                                // new block is placed at the hit block's position, moved 2.5 units
                                // along the normal of the face that was hit.
                                if (hit.collider.name.Contains("c_"))
                                {
                                    // && binds tighter than ||, so a stone block is refused on an
                                    // upward face, or on any collider not tagged Grass or
                                    // c_kamien_klocek.
                                    if (nazwaSzescianu.Contains("kamien") && hit.normal == Vector3.up || hit.collider.tag != "Grass" && hit.collider.tag != "c_kamien_klocek" && nazwaSzescianu.Contains("kamien"))
                                    {
                                        return;
                                    }
                                    proxy = Instantiate(Resources.Load("szesciany/" + nazwaSzescianu), hit.transform.position + hit.normal * 2.5f, Quaternion.identity) as GameObject;
                                    proxy.transform.SetParent(swiat);

                                    // Rotatable pieces (tag containing "obrot") are passed to the
                                    // rotation panel through stworzonyItem and ldi; other pieces
                                    // update the holder through aktualnij right away.
                                    if (proxy.tag.Contains("obrot"))
                                    {
                                        globalData.dane.stworzonyItem = proxy;
                                        globalData.dane.obrotItemu.SetActive(true);
                                        globalData.dane.ldi = holder.GetComponent<loadDataItemu>();
                                    }
                                    else
                                    {
                                        holder.GetComponent<loadDataItemu>().aktualnij();
                                    }
                                }
                                else
                                {
                                    // On a hit against something that is not a block, stone still
                                    // needs a Grass or c_kamien_klocek collider, and items spawn
                                    // 1.25 units above the hit point.
                                    if (nazwaSzescianu.Contains("kamien") && hit.collider.tag != "Grass" && hit.collider.tag != "c_kamien_klocek")
                                    {
                                        return;
                                    }

                                    string[] stringArray = new string[] { "c_kolor_zolty_klocek", "c_kolor_zielony_klocek", "c_kolor_niebieski_klocek", "c_kolor_fioletowy_klocek",
                                                                          "c_kolor_czerwony_klocek", "c_kolor_czarny_z_dodatkiem_klocek", "item_jajo_klocek", "fish_klocek"};
                                    // The first listed name that the item name contains picks the
                                    // food prefab; for example, "c_kolor_zielony_klocek" spawns
                                    // owoce/5. pomarancz_owoc.
                                    string foundString = stringArray.FirstOrDefault(s => nazwaSzescianu.Contains(s));
                                    if (foundString != null)
                                    {
                                        switch (foundString)
                                        {
                                            case "c_kolor_zolty_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/6. sliwka_owoc"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                break;
                                            case "c_kolor_zielony_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/5. pomarancz_owoc"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                break;
                                            case "c_kolor_niebieski_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/4. kiwi_owoc"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                break;
                                            case "c_kolor_fioletowy_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/3. jablko_owoc"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                break;
                                            case "c_kolor_czerwony_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/1. banan_owoc"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                break;
                                            case "c_kolor_czarny_z_dodatkiem_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/2. gruszka_owoc"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                break;
                                            case "item_jajo_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/item_jajo_klocek"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                proxy.AddComponent<createDino>();
                                                break;
                                            case "item_jajo_klocek2":
                                                proxy = Instantiate(Resources.Load("pokemon_family"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                break;
                                            case "fish_klocek":
                                                proxy = Instantiate(Resources.Load("owoce/fish_null"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                                // The placed fish loses fishCtrl and its child
                                                // collider, and the panel's second button stays
                                                // disabled until waitForFoodStatus ends.
                                                Destroy(proxy.GetComponent<fishCtrl>());
                                                proxy.transform.GetChild(0).GetComponent<BoxCollider>().enabled = false;
                                                foodPanel.transform.GetChild(1).GetComponent<Button>().interactable = false;
                                                break;
                                        }
                                        // Each food placement starts the panel coroutine before
                                        // the holder is updated.
                                        StartCoroutine("waitForFoodStatus");
                                        holder.GetComponent<loadDataItemu>().aktualnij();
                                    }
                                    else
                                    {
                                        if (nazwaSzescianu == "item_kamien_klocek")
                                        {
                                            proxy = Instantiate(Resources.Load("owoce/kamyk"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                        }
                                        else if (nazwaSzescianu == "item_deska_klocek")
                                        {
                                            proxy = Instantiate(Resources.Load("owoce/deska"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                        }
                                        else if (nazwaSzescianu == "item_pokemon_klocek")
                                        {
                                            proxy = Instantiate(Resources.Load("pokemon_family"), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                            // Random.Range(0, 4) with ints gives 0 to 3, so one of
                                            // the first four children is shown.
                                            proxy.transform.GetChild(Random.Range(0, 4)).gameObject.SetActive(true);
                                        }
                                        else
                                        {
                                            proxy = Instantiate(Resources.Load("szesciany/" + nazwaSzescianu), hit.point + Vector3.up * 1.25f, Quaternion.identity) as GameObject;
                                        }

                                        if (proxy.tag.Contains("obrot"))
                                        {
                                            globalData.dane.stworzonyItem = proxy;
                                            globalData.dane.obrotItemu.SetActive(true);
                                            globalData.dane.ldi = holder.GetComponent<loadDataItemu>();
                                        }
                                        else
                                        {
                                            holder.GetComponent<loadDataItemu>().aktualnij();
                                        }
                                    }
                                    // All placements off a block are parented under swiat.
                                    proxy.transform.SetParent(swiat);
                                }
                                // Once stock reaches 0, the remaining toggles are not checked.
                                if (PlayerPrefs.GetInt(nazwaSzescianu + "_count") == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            zniszczKlocek = false;
        }
        // Every release ends the hold, also one right after a hold destroyed a block.
        czas = 0;
        odliczajCzas = false;
    }

    /// <summary>
    /// Finds the index of the point in w that is closest to hitTransform, taking the first index on
    /// a tie, and returns the wierzcholki entry at that index.
    /// </summary>
    Vector3 najblizszyWierzcholek(Vector3[] w)
    {
        List<float> poa = new List<float>();
        foreach (Vector3 point in w)
        {
            poa.Add(Vector3.Distance(point, hitTransform.position));
        }
        float naj = Mathf.Min(poa.ToArray());
        int index = poa.FindIndex(x => x == naj);
        wNajbliszy = wierzcholki[index];
        return wNajbliszy;
    }

    void zniszczDanyKlocek()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        Physics.Raycast(ray, out hit);
        // Only blocks (name containing "c_") that are not stone can be broken.
        if (hit.collider != null && hit.collider.name.Contains("c_") && !hit.collider.name.Contains("kamien"))
        {
            // A collectible from Resources/szescianyDoZebrania, chosen by the block's tag, appears
            // where the block stood, with its zbierzItem enabled.
            GameObject proxy = Instantiate(Resources.Load("szescianyDoZebrania/" + hit.collider.tag), hit.collider.transform.position, Quaternion.identity) as GameObject;
            proxy.GetComponent<zbierzItem>().enabled = true;
            aSource.PlayOneShot(aClips[1], 1);
            // Multi-part pieces (tags with x2, x3 or x4, and the listed door, fridge and tall
            // window tags) are removed through the collider's parent so the whole piece goes.
            if (hit.collider.tag.Contains("x2") || hit.collider.tag == "c_drzwi1_obrot" || hit.collider.tag == "c_lodowka_obrot" || hit.collider.tag.Contains("x4") || hit.collider.tag.Contains("x3") || hit.collider.tag == "c_okno_wysokie_obrot")
            {
                Destroy(hit.collider.transform.parent.gameObject);
            }
            else
            {
                Destroy(hit.transform.gameObject);
            }
        }
        // This is scheduled even when nothing was hit, so zniszczKlocek flips back after 0.5 s.
        Invoke("przestanNiszczyc", 0.5f);
    }

    void przestanNiszczyc()
    {
        // Toggles the flag rather than clearing it; Update sets it to true just before each
        // zniszczDanyKlocek call.
        zniszczKlocek = !zniszczKlocek;
    }
}
