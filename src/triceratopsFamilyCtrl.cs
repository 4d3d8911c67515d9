/*
 * Runs a NavMeshAgent creature driven by the shared foodAmountTriceratops value. While that value
 * is at least 25, walk picks at random between sleeping, drinking and pacing; below 25 the
 * creature halts and shows hungryInfo until fed. Fruit entering the trigger interrupts walk and
 * starts goForFood, which eats, raises the food value, then resumes walk or chains to the next
 * fruit. The goingForFood and sleeping flags keep these paths apart, and myHp, called from
 * outside, lowers hp and drains the player at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class triceratopsFamilyCtrl : MonoBehaviour {

    
    [HideInInspector] public Animator anim;
    Vector3 startPos;
    NavMeshAgent nma;
    [HideInInspector] public GameObject hungryInfo;
    /// <summary>
    /// Set in Start by the last instance to run it, and only on objects that have a NavMeshAgent.
    /// </summary>
    public static triceratopsFamilyCtrl getInstance;
    
    bool goingForFood;
    SphereCollider sc;
    public Transform[] powieki;
    public bool sleeping;
    public Transform water;
    public Image myHpImg;

    private float myFoodCount = 100;

    public int hp = 100;
   
    public List<Transform> foodAround = new List<Transform>();
    // Use this for initialization
    void Start () {

        // Without a NavMeshAgent nothing is set up and no coroutine starts.
        if (GetComponent<NavMeshAgent>() != null)
        {

            for (int i = 0; i < transform.childCount; i++)
            {
                // If several children are active, the last one's Animator is kept.
                if (transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    anim = transform.GetChild(i).GetComponent<Animator>();
                }
            }

            nma = GetComponent<NavMeshAgent>();
            startPos = transform.position;
            hungryInfo = transform.GetChild(transform.childCount - 1).gameObject;
            sc = GetComponent<SphereCollider>();
            getInstance = this;
            StartCoroutine("walk");
        }
	}

    public void myHp()
    {
        mainCharacterCtrl.getInstance.info.text = "FAMILY IS UNDER ATTACK!";

        anim.Play("hitten");

        hp = Mathf.Clamp(hp - 1, 0, 100);
        // The bar's x scale is hp over 100, so hp 73 gives 0.73.
        myHpImg.transform.localScale = new Vector3(hp/100f, 1, 1);

        // At zero, every further hit calls hpGracza again with the negated current player HP.
        if(hp<=0)
        {
            globalData.dane.hpGracza(-globalData.dane.hpWartosc);
        }
    }

    IEnumerator walk()
    {
        // Defers the first read of eatingAndDrinking.getInstance to the end of the first frame.
        yield return new WaitForEndOfFrame();

        while (eatingAndDrinking.getInstance.foodAmountTriceratops >= 25)
        {
            // Integer Range excludes the upper bound, giving 0, 1 or 2. A 0 means sleep only when
            // food is above 90; otherwise it falls through to pacing, so food 60 with a 0 paces.
            int randomForSleep = Random.Range(0, 3);

            if (eatingAndDrinking.getInstance.foodAmountTriceratops > 90 && randomForSleep == 0)
            {
                nma.SetDestination(new Vector3(31.73f, 0.232f, -566.63f));
                yield return new WaitForEndOfFrame();
                yield return new WaitUntil(() => nma.pathStatus == NavMeshPathStatus.PathComplete);
                // Arrival also ends once food reaches 25, so the creature may fall asleep short of
                // the spot.
                yield return new WaitUntil(() => nma.remainingDistance <= 0.5f || eatingAndDrinking.getInstance.foodAmountTriceratops <= 25);

                anim.Play("sleep");
                sleeping = true;
                // Both powieki transforms are stretched threefold on y during the nap and restored
                // afterward.
                powieki[0].localScale = new Vector3(1, 3, 1);
                powieki[1].localScale = new Vector3(1, 3, 1);
                yield return new WaitForSeconds(Random.Range(30f, 60f));
                powieki[0].localScale = Vector3.one;
                powieki[1].localScale = Vector3.one;
                sleeping = false;
                anim.Play("run");
            }


            else if (eatingAndDrinking.getInstance.foodAmountTriceratops >= 25 && randomForSleep == 1)
            {
                nma.SetDestination(new Vector3(28.93f, 0.263f, -566.63f));
                yield return new WaitForEndOfFrame();
                yield return new WaitUntil(() => nma.pathStatus == NavMeshPathStatus.PathComplete);
                // The stopping distance grows with the creature's scale, which each eaten fruit
                // raises. Setting the destination to its own position then halts the agent before
                // it faces the water.
                yield return new WaitUntil(() => nma.remainingDistance <= 0.7f + transform.localScale.x);
                nma.SetDestination(transform.position);
                transform.LookAt(water);
                anim.Play("drink");
                yield return new WaitForSeconds(Random.Range(5f,10f));
                anim.Play("run");
            }
            else if(eatingAndDrinking.getInstance.foodAmountTriceratops >= 25)
            {
                // forward is read at call time, so the outward leg targets 50 units ahead of
                // startPos and the return leg 50 units behind wherever the creature then faces.
                nma.SetDestination(startPos + transform.forward * 50);
                yield return new WaitUntil(() => nma.remainingDistance <= 0.5f || eatingAndDrinking.getInstance.foodAmountTriceratops <= 25);
                nma.SetDestination(transform.position - transform.forward * 50);
                yield return new WaitUntil(() => nma.remainingDistance <= 1 || eatingAndDrinking.getInstance.foodAmountTriceratops <= 25);
            }
        }
        

        
        // Reached only when food is under 25; hiding hungryInfo later also ends the hungryLookAt
        // loop.
        nma.SetDestination(transform.position);
        anim.Play("hungry");
        StartCoroutine("hungryLookAt");
        yield return new WaitUntil(() => eatingAndDrinking.getInstance.foodAmountTriceratops >= 25);
        hungryInfo.SetActive(false);

        StartCoroutine("walk");

    }

    IEnumerator hungryLookAt()
    {
        hungryInfo.SetActive(true);
        while(hungryInfo.activeInHierarchy)
        {
            hungryInfo.transform.LookAt(Camera.main.transform);
            yield return null;
        }
    }

    private void OnTriggerEnter(Collider coll)
    {
        if(coll.name.Contains("owoc"))
        {
            // Duplicates and fruit met during sleep are not queued.
            if (!foodAround.Contains(coll.transform) && !sleeping)
            {
                foodAround.Add(coll.transform);
            }
            if(foodAround.Count > 0 && !goingForFood && !sleeping)
            {
                // The oldest queued fruit is chased; walk can be stopped by name because it was
                // started by name.
                StopCoroutine("walk");
                StartCoroutine("hungryLookAt");
                StartCoroutine("goForFood", foodAround[0]);
            }
        }
    }

    private void OnTriggerExit(Collider coll)
    {
        if (coll.name.Contains("owoc") && foodAround.Contains(coll.transform))
        {
            foodAround.Remove(coll.transform);
        }
    }

    IEnumerator goForFood(Transform item)
    {
        goingForFood = true;
        yield return new WaitForEndOfFrame();
        anim.Play("run");
        if(item != null)
        {
            nma.SetDestination(item.position);
        }
        else
        {
            foodAround.Remove(item);
        }
        
        yield return new WaitUntil(() => nma.pathStatus == NavMeshPathStatus.PathComplete);
        // Waits until the agent is within 0.5 units. The item may be destroyed meanwhile, which
        // the null check below catches.
        yield return new WaitUntil(() => nma.remainingDistance <= 0.5f);
        if(item != null)
        {
            foodAround.Remove(item);
            Destroy(item.gameObject);
            // Each fruit grows the creature by 0.01 per axis, so five fruits take scale 1 to 1.05.
            transform.localScale += Vector3.one * 0.01f;
            tworzenieSwiata.getInstance.foodPanel.SetActive(false);
            tworzenieSwiata.getInstance.StopCoroutine("waitForFoodStatus");
            tworzenieSwiata.getInstance.behaviourOfFood = -1;
            tworzenieSwiata.getInstance.GetComponent<Image>().enabled = true;

                // Food gains 10 and is clamped to 100, so 95 becomes 100.
                eatingAndDrinking.getInstance.foodAmountTriceratops += 10f;
            eatingAndDrinking.getInstance.foodAmountTriceratops = Mathf.Clamp(eatingAndDrinking.getInstance.foodAmountTriceratops, 0, 100);
        }
        else
        {
            foodAround.Remove(item);
        }

        // Exactly 25 resumes walking. Below that the creature stays hungry and goes for the next
        // queued fruit, if there is one.
        if (eatingAndDrinking.getInstance.foodAmountTriceratops >= 25)
        {
            anim.Play("run");
            StartCoroutine("walk");
            hungryInfo.SetActive(false);
            goingForFood = false;
        }
        else if (eatingAndDrinking.getInstance.foodAmountTriceratops <= 25)
        {
            anim.Play("hungry");
            goingForFood = false;

            if (foodAround.Count > 0)
            {
                StartCoroutine("goForFood", foodAround[0]);
            }
        }
    }

   
}
