/*
 * Runs a one-time, step-by-step tutorial on a UI overlay whose Image also serves as a fade screen.
 * Each step destroys the previous prompt child, loads the next prompt prefab from the Resources
 * folder "Tutorial Data", and moves game UI pieces between this overlay and the main game UI so
 * they appear with the prompt. Progress lives in progressData, and progressUpdated acts only on
 * the lowest index that is still false, so one run advances one step. Some steps wait on
 * PlayerPrefs counters or enemy health, then mark themselves done and restart progressUpdated;
 * others hand off to fade coroutines that move the player while the screen is dark and then spawn
 * the next prompt. Finishing writes "tutorial" = 1 and loads scene 1, so Start destroys the object
 * on later runs.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;

public class tutorialCtrl : MonoBehaviour
{
    /// <summary>
    /// Assigned only when the tutorial runs; when "tutorial" is nonzero, Start destroys the object
    /// without setting it.
    /// </summary>
    public static tutorialCtrl getInstance;
    /// <summary>
    /// UI pieces borrowed by the steps: they are moved under this transform to show with the
    /// current prompt, and moved back under mainCharacterCtrl's UIGry when the step ends.
    /// </summary>
    public Transform strzelanieUI, tabelaInwentarza, wholeTable, club, downTable;
    private int addedPlanks;
    public GameObject enemies;
    /// <summary>
    /// Set by stage23 and read by case 23, so case 23 needs stage23 to have finished first.
    /// </summary>
    private GameObject enemy;
    public Transform food;

    /// <summary>
    /// Runs the tutorial only while the "tutorial" key reads 0; a missing key also reads 0, so a
    /// fresh install starts it.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("tutorial") == 0)
        {
            getInstance = this;
            enemies.SetActive(false);
            Instantiate(Resources.Load<GameObject>("Tutorial Data/1.Joystick&TouchPad"), transform);
            // Player _rBody stays off until case 4; later steps switch it off and on again as they
            // need.
            mainCharacterCtrl.getInstance._rBody.enabled = false;
        }
        else
            Destroy(gameObject);
    }
    /// <summary>
    /// One flag per switch case, 0 to 28; the index of the lowest false flag is the step that
    /// progressUpdated runs.
    /// </summary>
    public bool[] progressData = new bool[29];
    /// <summary>
    /// Scans for the first unset flag, runs that case and stops without looking at later flags.
    /// With flags 0–6 true and 7 false, the loop stops at i = 7 and runs case 7. If every flag is
    /// true the loop ends with no action. Several cases restart this coroutine by its string name,
    /// so renaming it breaks those calls silently.
    /// </summary>
    IEnumerator progressUpdated()
    {
        for (int i = 0; i < progressData.Length; i++)
        {
            if (!progressData[i])
            {
                switch (i)
                {
                    // Step 0 has no action here; the coroutine simply stops until flag 0 is set.
                    case 0: yield break;
                    case 1: transform.GetChild(0).GetChild(1).gameObject.SetActive(true); yield break;
                    case 2: Destroy(transform.GetChild(0).gameObject);Instantiate(Resources.Load<GameObject>("Tutorial Data/2.buttons"), transform); yield break;
                    case 3: Destroy(transform.GetChild(0).gameObject); StartCoroutine("bgFading"); yield break;
                    case 4: strzelanieUI.SetParent(transform); mainCharacterCtrl.getInstance._rBody.enabled = true; yield break;
                    case 5:
                        Destroy(transform.GetChild(0).gameObject);
                        strzelanieUI.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        strzelanieUI.SetSiblingIndex(8);//8
                        // The shooting UI is back in the game UI for two seconds before the next
                        // prompt appears.
                        yield return new WaitForSeconds(2); 
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/4.cutFaster"), transform);  yield break;
                    case 6: Destroy(transform.GetChild(0).gameObject); Instantiate(Resources.Load<GameObject>("Tutorial Data/5.CollectAllWoodPlanks"), transform); yield return new WaitForEndOfFrame(); yield break;
                    case 7: 
                        Destroy(transform.GetChild(0).gameObject); 
                        transform.GetComponent<Image>().enabled = false;
                        // Step 7 hides the overlay and polls until at least 5
                        // "item_deska_klocek_count" are stored, then marks itself done and reruns
                        // the scan, which lands on case 8.
                        yield return new WaitUntil(()=> PlayerPrefs.GetInt("item_deska_klocek_count") >= 5);
                        progressData[7] = true;
                        StartCoroutine("progressUpdated");
                        yield break;
                    case 8:
                        // Case 7 already destroyed its prompt, so the overlay can have no child
                        // here.
                        if (transform.childCount > 0)
                            Destroy(transform.GetChild(0).gameObject);
                        transform.GetComponent<Image>().enabled = true;
                        tabelaInwentarza.GetComponent<Button>().interactable = false;
                        // The inventory button stays disabled while stage7 fades the screen and
                        // moves the player.
                        StartCoroutine("stage7");
                        yield break;
                    case 9:
                        if (transform.childCount > 0)
                            Destroy(transform.GetChild(0).gameObject); 
                        tabelaInwentarza.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        wholeTable.SetParent(transform);
                        downTable.SetParent(transform);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/8.DragDropWoodPlanks"), transform);
                        // Waiting to the end of the frame lets the Destroy above take effect, so
                        // the child indices below count only live children.
                        yield return new WaitForEndOfFrame();
                        // UI siblings draw in list order, so moving the third child to the front
                        // draws it beneath the tables that were just reparented.
                        transform.GetChild(2).SetAsFirstSibling();
                        yield break;
                    case 10:
                        Destroy(transform.GetChild(0).gameObject);
                        wholeTable.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        downTable.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        tabelaInwentarza.SetParent(transform);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/9.CloseTable"), transform);
                        yield return new WaitForEndOfFrame();
                        // Moving the first remaining child to the end makes it draw over the
                        // prompt.
                        transform.GetChild(0).SetAsLastSibling();
                        yield break;
                    case 11:
                        Destroy(transform.GetChild(0).gameObject);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/10.SelectWoodPlanks"), transform);
                        yield return new WaitForEndOfFrame();
                        downTable.SetParent(transform);
                        yield break;
                    case 12:
                        Destroy(transform.GetChild(0).gameObject);
                        downTable.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        // The camera is pointed at the fireplace and orbit control is turned off,
                        // so the view stays fixed while the add-planks prompt shows.
                        Camera.main.transform.LookAt(fireplaceCtrl.getInstance.transform);
                        Camera.main.GetComponent<MouseOrbitImproved>().enabled = false;
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/11.AddPlanksToFirePlace"), transform);
                        yield break;
                    case 13:
                        Destroy(transform.GetChild(0).gameObject);
                        // While the plank count key still exists the add-planks prompt is shown
                        // again; once it is gone stage13 moves the tutorial on.
                        if (PlayerPrefs.HasKey("item_deska_klocek_count"))
                        {
                            Instantiate(Resources.Load<GameObject>("Tutorial Data/11.AddPlanksToFirePlace"), transform);
                            yield return new WaitForEndOfFrame();
                        }
                        else
                            StartCoroutine("stage13");
                        yield break;
                    case 14:
                        Destroy(transform.GetChild(0).gameObject);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/14.Plants"), transform);
                        yield return new WaitForEndOfFrame();
                        yield break;
                    case 15:
                        Destroy(transform.GetChild(0).gameObject);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/15.Fruits"), transform);
                        yield return new WaitForEndOfFrame();
                        yield break;
                    case 16:
                        Destroy(transform.GetChild(0).gameObject);
                        StartCoroutine("stage16");
                        yield break;
                    case 17:
                        Destroy(transform.GetChild(0).gameObject);
                        mainCharacterCtrl.getInstance._rBody.enabled = true;
                        // Same self-advancing pattern as case 7, waiting for at least 7
                        // "item_kamien_klocek_count".
                        yield return new WaitUntil(() => PlayerPrefs.GetInt("item_kamien_klocek_count") >= 7);
                        progressData[17] = true;
                        StartCoroutine("progressUpdated");
                        yield break;
                    case 18:
                        // Orbit control is turned off and the player's rotation reset so the
                        // crafting prompt sees a known view.
                        Camera.main.GetComponent<MouseOrbitImproved>().enabled = false;
                        mainCharacterCtrl.getInstance.transform.rotation = Quaternion.identity;
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/17.Crafting"), transform);
                        yield return new WaitForEndOfFrame();
                        yield break;
                    case 19:
                        Destroy(transform.GetChild(0).gameObject);
                        tabelaInwentarza.GetComponent<wlaczLubWylaczTabeleBroni>().wlaczLubWylaczInwnetarz();
                        wholeTable.SetParent(transform);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/18.Club"), transform);
                        yield return new WaitForEndOfFrame();
                        yield break;
                    case 20:
                        // Without the "1,1,1,1,1_count" key the club has not been crafted yet.
                        // This branch is only reached when flags 0–19 are true, so clearing flag
                        // 19 makes the rerun scan land on case 19 again.
                        if (!PlayerPrefs.HasKey("1,1,1,1,1_count"))
                        {
                            progressData[19] = false;
                            transform.GetChild(1).SetAsFirstSibling();
                            tabelaInwentarza.GetComponent<wlaczLubWylaczTabeleBroni>().wlaczLubWylaczInwnetarz();
                            StartCoroutine("progressUpdated");
                            yield break;
                        }
                        else
                        {
                            // With the club present, the prompt at child 1 is removed and the
                            // lower table is brought onto the overlay for the select-club prompt.
                            Destroy(transform.GetChild(1).gameObject);
                            downTable.SetParent(transform);
                            Instantiate(Resources.Load<GameObject>("Tutorial Data/19.SelectClub"), transform);
                            yield break;
                        }
                    case 21:
                        // Polls the lower table's slots until one holds a second child named
                        // "1,1,1,1,1". The loop yields after every slot and again after each pass,
                        // so a pass over n slots spans at least n + 1 frames.
                        Transform items = downTable.GetChild(0).GetChild(0);
                        bool checkingLowerTable = false;
                        while (!checkingLowerTable)
                        {
                            for (int j = 0; j < items.childCount; j++)
                            {
                                if (items.GetChild(j).GetChild(0).childCount > 1)
                                {
                                    if (items.GetChild(j).GetChild(0).GetChild(1).name == "1,1,1,1,1")
                                        checkingLowerTable = true;
                                    yield return null;
                                }
                                yield return null;
                            }
                            yield return null;
                        }
                        // DestroyImmediate removes the child at once, so later indices in this
                        // coroutine shift straight away.
                        DestroyImmediate(transform.GetChild(2).gameObject);
                        tabelaInwentarza.GetComponent<wlaczLubWylaczTabeleBroni>().wlaczLubWylaczInwnetarz();
                        wholeTable.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/20.SelectClubTable"), transform);
                        yield break;
                    case 22:
                        transform.GetComponent<Image>().enabled = false;
                        DestroyImmediate(transform.GetChild(1).gameObject);
                        downTable.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        StartCoroutine("stage23");
                        yield break;
                    case 23:
                        DestroyImmediate(transform.GetChild(0).gameObject);

                        // The enemy spawned idle by stage23 is switched on here; the step then
                        // waits until its hp drops to zero or below.
                        enemy.GetComponent<NavMeshAgent>().enabled = true;
                        enemy.GetComponent<enemyCtrlSingle>().enabled = true;
                        enemyCtrlSingle ec = enemy.GetComponent<enemyCtrlSingle>();
                        yield return new WaitUntil(() => ec.hp <= 0);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/24.CollectEggs"), transform);
                        yield break;
                    case 24:
                        DestroyImmediate(transform.GetChild(0).gameObject);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/25.CollectMeat"), transform);
                        mainCharacterCtrl.getInstance._rBody.enabled = true;
                        // Waits for at least one "foodCount" and then starts the closing fade,
                        // which ends the tutorial.
                        yield return new WaitUntil(() => PlayerPrefs.GetInt("foodCount") >= 1);
                        DestroyImmediate(transform.GetChild(0).gameObject);
                        StartCoroutine(theEnd());
                        yield break;
                    case 25:
                        DestroyImmediate(transform.GetChild(0).gameObject);
                        // The food button and its inner button are disabled so only the drop
                        // action is left while the drop prompt shows.
                        food.GetComponent<Button>().interactable = false;
                        food.GetChild(0).GetChild(1).GetComponent<Button>().interactable = false;
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/27.Drop"), transform);
                        yield break;
                    case 26:
                        // The food UI returns to the game UI and its first child is hidden before
                        // the family prompt appears.
                        food.SetParent(mainCharacterCtrl.getInstance.UIGry.transform);
                        food.GetChild(0).gameObject.SetActive(false);
                        DestroyImmediate(transform.GetChild(0).gameObject);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/28.Family"), transform);
                        yield break;
                    case 27:
                        DestroyImmediate(transform.GetChild(0).gameObject);
                        Instantiate(Resources.Load<GameObject>("Tutorial Data/29.EndOfTutorial"), transform);
                        yield break;
                    case 28:
                        StartCoroutine(theEnd());
                        yield break;
                }
            }
        }
    }


    /// <summary>
    /// Fades the overlay up, moves the player while it is nearly opaque, fades back down, then
    /// spawns the tree prompt. Lerp with factor 2·deltaTime closes about 3.3% of the gap per frame
    /// at 60 fps, so rising from 0 to 0.95 takes about 89 frames (≈1.5 s). The fall uses
    /// 1·deltaTime and also takes about 1.5 s from 0.95 down to 0.2. Unlike the stage coroutines,
    /// this one starts from the current alpha.
    /// </summary>
    IEnumerator bgFading()
    {
        Image img = transform.GetComponent<Image>();
        while (img.color.a < 0.95)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 1, 2f * Time.deltaTime));
            yield return null;
        }
        mainCharacterCtrl.getInstance.transform.position = new Vector3(11.1f, 2.25f, -544.5f);
        // Fading stops at 0.2 alpha, so a faint overlay stays on screen until a later step changes
        // the Image.
        while (img.color.a > 0.2f)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 0, 1 * Time.deltaTime));
            yield return null;
        }
        Instantiate(Resources.Load<GameObject>("Tutorial Data/3.tree"), transform);
    }
    /// <summary>
    /// Fades from alpha 0, moves and turns the player, and resets the local rotation of the
    /// camera's grandparent. After that it shows the bonfire prompt and moves the inventory button
    /// onto the overlay once the prompt exists.
    /// </summary>
    IEnumerator stage7()
    {
        Image img = transform.GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b,0);
        while (img.color.a < 0.95)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 1, 2f * Time.deltaTime));
            yield return null;
        }
        mainCharacterCtrl.getInstance.transform.position = new Vector3(18.6f, 2.25f, -551.4f);
        mainCharacterCtrl.getInstance.transform.eulerAngles = new Vector3(-5.12f, -13.26f, 0);
        Camera.main.transform.parent.parent.localRotation= Quaternion.identity;
        while (img.color.a > 0.2f)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 0, 1 * Time.deltaTime));
            yield return null;
        }
        Instantiate(Resources.Load<GameObject>("Tutorial Data/7.Bonfire"), transform);
        yield return new WaitForEndOfFrame();
        tabelaInwentarza.SetParent(transform);
    }
    /// <summary>
    /// Same fade pattern as stage7, resetting the camera's local rotation and ending on the seeds
    /// prompt.
    /// </summary>
    IEnumerator stage13()
    {

        Image img = transform.GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
        while (img.color.a < 0.95)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 1, 2f * Time.deltaTime));
            yield return null;
        }
        Camera.main.transform.localRotation = Quaternion.identity;
        mainCharacterCtrl.getInstance.transform.position = new Vector3(-12.5f, 2.25f, -541.4f);
        while (img.color.a > 0.2f)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 0, 1 * Time.deltaTime));
            yield return null;
        }

        Instantiate(Resources.Load<GameObject>("Tutorial Data/13.Seeds"), transform);
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Same fade pattern, ending on the stones prompt. After that it hides the overlay Image and
    /// returns movement to the player for the stone gathering that case 17 waits on.
    /// </summary>
    IEnumerator stage16()
    {
        Image img = transform.GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
        while (img.color.a < 0.95)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 1, 2f * Time.deltaTime));
            yield return null;
        }
     
        Camera.main.transform.localRotation = Quaternion.identity;
        mainCharacterCtrl.getInstance.transform.position = new Vector3(-60.2f, 2.25f, -468.1354f);
        while (img.color.a > 0.2f)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 0, 1 * Time.deltaTime));
            yield return null;
        }
        Instantiate(Resources.Load<GameObject>("Tutorial Data/16.Stones"), transform);
        yield return new WaitForEndOfFrame();
        transform.GetComponent<Image>().enabled = false;
        mainCharacterCtrl.getInstance._rBody.enabled = true;
    }
    /// <summary>
    /// Fades, moves the player, and spawns the tutorial enemy at a fixed point facing the player.
    /// </summary>
    IEnumerator stage23()
    {
        Image img = transform.GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
        while (img.color.a < 0.95)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 1, 2f * Time.deltaTime));
            yield return null;
        }


        Camera.main.transform.localRotation = Quaternion.identity;
        mainCharacterCtrl.getInstance.transform.position = new Vector3(81f, 2.25f, -576.5f);
        while (img.color.a > 0.2f)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 0, 1 * Time.deltaTime));
            yield return null;
        }

        enemy = Instantiate(Resources.Load<GameObject>("Tutorial Data/enemyTut"), new Vector3(78.9f, 0, -554.4418f), Quaternion.identity);
        enemy.transform.LookAt(mainCharacterCtrl.getInstance.transform);
        // The controller and NavMeshAgent are disabled so the enemy stays still until case 23
        // turns them on.
        enemy.GetComponent<enemyCtrlSingle>().enabled = false;
        enemy.GetComponent<NavMeshAgent>().enabled = false;


        Instantiate(Resources.Load<GameObject>("Tutorial Data/23.EggsAndDino"), transform);
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Fades, moves the player, and turns _rBody off. It then shows the drop-food prompt and moves
    /// the food UI onto the overlay after a frame.
    /// </summary>
    IEnumerator stage25()
    {
        Image img = transform.GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
        while (img.color.a < 0.95)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 1, 2f * Time.deltaTime));
            yield return null;
        }


        Camera.main.transform.localRotation = Quaternion.identity;
        mainCharacterCtrl.getInstance.transform.position = new Vector3(15.7f, 2.25f, -553.55f);
        mainCharacterCtrl.getInstance._rBody.enabled = false;
        while (img.color.a > 0.2f)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 0, 1 * Time.deltaTime));
            yield return null;
        }

        Instantiate(Resources.Load<GameObject>("Tutorial Data/26.DropFood"), transform);
        yield return new WaitForEndOfFrame();
        food.SetParent(transform);
    }
    /// <summary>
    /// Fades the overlay to nearly opaque and ends the tutorial with no fade back.
    /// </summary>
    IEnumerator theEnd()
    {
        Image img = transform.GetComponent<Image>();
        img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
        while (img.color.a < 0.95)
        {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Mathf.Lerp(img.color.a, 1, 2f * Time.deltaTime));
            yield return null;
        }
        // With "tutorial" set to 1, Start destroys this object on any later load, so the tutorial
        // never replays.
        PlayerPrefs.SetInt("tutorial", 1);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}
