/*
 * Runs a campfire whose flame dies down over time and whose stored meat feeds the player and their
 * family. Start launches the flame coroutine, which lowers flameValue by 2 per second and scales
 * the particle start size from it. Objects tagged item_deska_klocek that enter the trigger refuel
 * it. The player's food stock lives in PlayerPrefs under "foodCount": eat spends one to restore
 * hunger and HP, while dropFood spends one to drop meat onto the fire and calls addFood. When the
 * meat on the fire reaches two, every family member is sent to fetch it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class fireplaceCtrl : MonoBehaviour {
    Transform meatIcon;
    public Text uiMeatCount;
    public GameObject meatPanel;
    static public fireplaceCtrl getInstance;
    public GameObject infoPanel;
    [HideInInspector]
    public int foodCount = 0;
    public ParticleSystem ps;
    public TextMesh[] countInfo = new TextMesh[2];

    [HideInInspector]
    public ArrayList family = new ArrayList();
    public List<GameObject> meats = new List<GameObject>();
    [HideInInspector]
    public float flameValue = 100f;

    private void Start()
    {
        // Other scripts reach this fire through getInstance, which is set only once Start runs.
        getInstance = this;
        meatIcon = transform.GetChild(0);
        refreshFoodCount();
        StartCoroutine("flame");
    }
    
    // Update is called once per frame
    void Update () {
        // Turns the meat icon toward the main camera every frame so it always faces the viewer.
        meatIcon.LookAt(Camera.main.transform);
    }

    public void openOrHidePanel()
    {
        meatPanel.SetActive(!meatPanel.activeInHierarchy);
    }

    IEnumerator flame()
    {
        float speed = 2f;
        while (ps!= null)
        {
            // Maps flameValue 0–100 onto a start size of 0–3, so a value of 50 gives 1.5. The loop
            // ends once ps is destroyed.
            float fVal = flameValue * 3f / 100f;
            if (flameValue > 0)
            {
                // Only checked for being above zero before subtracting, so the value can end a
                // little below zero until refuelling clamps it back.
                flameValue -= speed * Time.deltaTime;
            }
            var m = ps.main;
            m.startSize = fVal;
            yield return null;
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "item_deska_klocek")
        {
            flameValue += 10;
            // Refuelling from 95 gives 105, which is clamped to 100.
            flameValue = Mathf.Clamp(flameValue, 0, 100);
            Destroy(coll.gameObject);
        }
    }

    public void eat()
    {
        if (PlayerPrefs.GetInt("foodCount") > 0)
        {
            mainCharacterCtrl.getInstance.GetComponent<AudioSource>().Play();
            eatingAndDrinking.getInstance.foodAmount = 100;
            globalData.dane.hpWartosc += 100;
            // HP is capped at 500, so eating at 450 HP gives 500.
            globalData.dane.hpWartosc = Mathf.Clamp(globalData.dane.hpWartosc, 0, 500);
            globalData.dane.hp.text = globalData.dane.hpWartosc.ToString() + " HP";
            PlayerPrefs.SetInt("foodCount", PlayerPrefs.GetInt("foodCount") - 1);
            refreshFoodCount();
        }
        else
        {
            infoPanel.transform.GetChild(0).GetComponent<Text>().text = "You have nothing to eat. Consider hunting or collecting frutis.";
            infoPanel.SetActive(true);
        }        
    }

    public void dropFood()
    {
        // Meat can only be dropped within 10 units of the fire.
        if (Vector3.Distance(mainCharacterCtrl.getInstance.transform.position, transform.position) <= 10)
        {
            // The two-item limit is checked before the stock, so a full fire shows its message
            // without spending any food.
            if (foodCount>=2)
            {
                infoPanel.transform.GetChild(0).GetComponent<Text>().text = "Fireplace is full.";
                infoPanel.SetActive(true);
            }
            else if (PlayerPrefs.GetInt("foodCount") > 0)
            {
                if (infoPanel.activeInHierarchy)
                {
                    infoPanel.SetActive(false);
                }
                PlayerPrefs.SetInt("foodCount", PlayerPrefs.GetInt("foodCount") - 1);
                refreshFoodCount();
                GameObject fg = Instantiate(mainCharacterCtrl.getInstance.meat, transform.position + Vector3.up * 2, Quaternion.identity);
                meats.Add(fg);
                // Removes the held-item parts from the spawned copy so it becomes a plain physics
                // body that falls onto the fire. The MeshCollider must be convex to work on a
                // moving Rigidbody.
                fg.GetComponent<Rigidbody>().useGravity = true;
                DestroyObject(fg.GetComponent<AudioSource>());
                DestroyObject(fg.GetComponent<HingeJoint>());
                DestroyObject(fg.GetComponent<SphereCollider>());
                DestroyObject(fg.GetComponent<regenerateFoodOrWater>());
                fg.AddComponent<MeshCollider>().convex = true;
                addFood();
            }
            else
            {
                infoPanel.transform.GetChild(0).GetComponent<Text>().text = "You have nothing to eat. Consider hunting or collecting frutis.";
                infoPanel.SetActive(true);
            }
        }
        else
        {
            infoPanel.transform.GetChild(0).GetComponent<Text>().text = "You are too far of the fireplace. Get closer to feed family.";
            infoPanel.SetActive(true);
        }
    }

    public void refreshFoodCount()
    {
        // Shows x0 when the key has never been saved.
        uiMeatCount.text = string.Format("x{0}", PlayerPrefs.GetInt("foodCount", 0).ToString());
    }

    public void refreshFoodInFirePlace()
    {
        foreach (TextMesh tm in countInfo)
        {
            tm.text = string.Format("{0}/2", foodCount);
        }
    }

    public bool checkStatus()
    {
        // Casts each family entry to wifeAndSonCtrl. Returns true if any one of them has attention
        // started, and false when the list is empty.
        foreach(wifeAndSonCtrl wac in family){
            if(wac.attentionStarted)return true;
        }
        return false;
    }

    public void addFood()
    {
        foodCount++;
        refreshFoodInFirePlace();
        // Tests for exactly 2, so the family is dispatched only by the call that fills the fire.
        // foodCount is never lowered in this class.
        if (foodCount == 2)
        {
            for (int i = 0; i < family.Count; i++)
            {
                wifeAndSonCtrl fm = (wifeAndSonCtrl)family[i];
                // Stops the walk coroutine before starting goForFood by name, so the two do not
                // run together.
                fm.StopCoroutine(fm.goToPointCo);
                fm.StartCoroutine("goForFood");
            }
        }
    }
}
