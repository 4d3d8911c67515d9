/*
 * Tracks five meters, namely food for the player, wife, son and triceratops plus water, draining
 * each frame at random rates and showing them as fill images and "FOOD n/100" or "WATER n/100"
 * labels. Update also raises the low-water warning and calls hpGracza with the negative of
 * hpWartosc whenever any meter hits zero. A coroutine checks low food every three seconds, setting
 * warnings and enabling blink animators. Start depends on a fixed layout: panels at children 0, 1,
 * 3, 5 and 7, each with an image child 0 and a text child 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class eatingAndDrinking : MonoBehaviour
{
    private Image[] foodImg = new Image[5];
    private Image drinkingImg;

    private Text[] foodTxt = new Text[5];
    private Text drinkingTxt;

    [HideInInspector]
    public float foodAmount = 100;
    [HideInInspector]
    public float waterAmount = 100;
    [HideInInspector]
    public float foodAmountWife = 100;
    [HideInInspector]
    public float foodAmountSon = 100;
    [HideInInspector]
    public float foodAmountTriceratops = 100;

    /// <summary>
    /// anims and imgs use index 0 for player food, 1 for water and 2 to 4 for wife, son and
    /// triceratops; foodImg and foodTxt skip water, so their indexes differ after 0.
    /// </summary>
    private Animator[] anims = new Animator[5];
    private Image[] imgs = new Image[5];

    public static eatingAndDrinking getInstance;

    private void Start()
    {
        anims[0] = transform.GetChild(0).GetComponent<Animator>();
        anims[1] = transform.GetChild(1).GetComponent<Animator>();
        anims[2] = transform.GetChild(3).GetComponent<Animator>();
        anims[3] = transform.GetChild(5).GetComponent<Animator>();
        anims[4] = transform.GetChild(7).GetComponent<Animator>();

        imgs[0] = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        imgs[1] = transform.GetChild(1).GetChild(0).GetComponent<Image>();
        imgs[2] = transform.GetChild(3).GetChild(0).GetComponent<Image>();
        imgs[3] = transform.GetChild(5).GetChild(0).GetComponent<Image>();
        imgs[4] = transform.GetChild(7).GetChild(0).GetComponent<Image>();
        getInstance = this;

        foodImg[0] = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        foodImg[1] = transform.GetChild(3).GetChild(0).GetComponent<Image>();
        foodImg[2] = transform.GetChild(5).GetChild(0).GetComponent<Image>();
        foodImg[3] = transform.GetChild(7).GetChild(0).GetComponent<Image>();

        drinkingImg = transform.GetChild(1).GetChild(0).GetComponent<Image>();

        foodTxt[0] = transform.GetChild(0).GetChild(1).GetComponent<Text>();
        foodTxt[1] = transform.GetChild(3).GetChild(1).GetComponent<Text>();
        foodTxt[2] = transform.GetChild(5).GetChild(1).GetComponent<Text>();
        foodTxt[3] = transform.GetChild(7).GetChild(1).GetComponent<Text>();

        drinkingTxt = transform.GetChild(1).GetChild(1).GetComponent<Text>();

        StartCoroutine("checkStatus");
    }

    private void Update()
    {
        // A fresh random divisor each frame drains player food by 0.125 to 0.5 points per second,
        // averaging about 0.23, so a full meter lasts roughly seven minutes.
        foodAmount -= Time.deltaTime / Random.Range(2f, 8f);
        foodAmountWife -= Time.deltaTime / Random.Range(4f, 8f);
        foodAmountSon -= Time.deltaTime / Random.Range(4f, 8f);
        foodAmountTriceratops -= Time.deltaTime / Random.Range(3f, 7f);

        foodImg[0].fillAmount = (foodAmount) / 100;
        foodImg[1].fillAmount = (foodAmountWife) / 100;
        foodImg[2].fillAmount = (foodAmountSon) / 100;
        foodImg[3].fillAmount = (foodAmountTriceratops) / 100;

        waterAmount -= Time.deltaTime / Random.Range(5f, 10f);
        drinkingImg.fillAmount = (waterAmount) / 100;

        foodTxt[0].text = $"FOOD {Mathf.Round(foodAmount)}/100";
        foodTxt[1].text = $"FOOD {Mathf.Round(foodAmountWife)}/100";
        foodTxt[2].text = $"FOOD {Mathf.Round(foodAmountSon)}/100";
        foodTxt[3].text = $"FOOD {Mathf.Round(foodAmountTriceratops)}/100";

        drinkingTxt.text = $"WATER {Mathf.Round(waterAmount)}/100";

        // At 15 or below the water animator runs; above that the text is cleared only while water
        // is within 16, so messages set elsewhere are not wiped every frame.
        if (waterAmount <= 15)
        {
            mainCharacterCtrl.getInstance.info.text = "LOW WATER AMOUNT";
            anims[1].enabled = true;
        }
        else
        {
            if (waterAmount <= 16)
                mainCharacterCtrl.getInstance.info.text = string.Empty;

            imgs[1].color = Color.blue;

            anims[1].enabled = false;
        }

        // This is true while any of the five meters is at or below zero, so hpGracza is called on
        // every frame from then on.
        if (checkFoodStatus(0))
        {
            globalData.dane.hpGracza(-globalData.dane.hpWartosc);
        }
    }

    bool checkFoodStatus(float v)
    {
        if (foodAmount <= v || waterAmount <= v || foodAmountSon <= v || foodAmountWife <= v || foodAmountTriceratops <= v)
        {
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Restarting itself by name repeats this check every three seconds for the component's
    /// lifetime.
    /// </summary>
    private IEnumerator checkStatus()
    {
        yield return new WaitForSeconds(3);

        // The second argument picks the anims and imgs slot; slot 1 (water) is handled in Update
        // instead.
        checkLowStatus(foodAmount, 0);
        checkLowStatus(foodAmountWife, 2);
        checkLowStatus(foodAmountSon, 3);
        checkLowStatus(foodAmountTriceratops, 4);

        StartCoroutine("checkStatus");
    }

    private void checkLowStatus(float food, int imgCount)
    {
        if (food <= 25)
        {
            if (imgCount == 0)
                mainCharacterCtrl.getInstance.info.text = "YOU ARE STARVING";
            else
                mainCharacterCtrl.getInstance.info.text = "YOUR FAMILY ARE STARVING";
            anims[imgCount].enabled = true;
        }
            
        else
        {
            // The message is cleared only when no meter, water included, is at 25 or below and
            // fireplaceCtrl.checkStatus returns false, so a warning for another meter stays
            // visible.
            if (!checkFoodStatus(25) && !fireplaceCtrl.getInstance.checkStatus())
            {
                mainCharacterCtrl.getInstance.info.text = string.Empty;
            }
                
            imgs[imgCount].color = Color.green;
            anims[imgCount].enabled = false;
        }
    }
}
