/*
 * Runs one family member's routine on a NavMesh: wandering or visiting set spots, eating at the
 * fireplace, sleeping in its bed and taking damage. Start launches three coroutines: one joins
 * fireplaceCtrl's family list once that instance exists, one is the idle loop kept in goToPointCo,
 * and one is the sleep timer. The idle loop, meals and waking each restart goToPoint while the
 * member is awake, and goSleep stops the running copy by its stored handle. Son or wife behaviour
 * is chosen by whether the object's name contains "son" or "wife". The hp bar is shown by scaling
 * myHpImg on x by hp/100.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class wifeAndSonCtrl : MonoBehaviour
{
	[HideInInspector]
	public int hp = 100;
	private Animator anim;
	public Transform punktySpaceru;
	private NavMeshAgent nma;
	public Image myHpImg;
	[HideInInspector]
	public bool attentionStarted;
	bool eating;
	[HideInInspector]
	public bool sleeping;
	public Transform myBed;
	public Transform rightHand;
	public Transform garden;
	public GameObject[] gardenObjects;
	public Transform bonesToPlay;
	public GameObject weapons;
	void Start()
	{
		anim = GetComponent<Animator>();
		nma = GetComponent<NavMeshAgent>();
		goToPointCo = goToPoint();
		StartCoroutine(goToPointCo);

		// Polls every frame, since fireplaceCtrl's instance may appear after this Start runs.
		StartCoroutine("waitForFireplaceCtrl");

		StartCoroutine("goSleep");
	}
	IEnumerator waitForFireplaceCtrl()
	{
		while (fireplaceCtrl.getInstance == null)
		{
			yield return null;
		}
		fireplaceCtrl.getInstance.family.Add(this);
	}
	Vector3 lastPosOfBone;
	/// <summary>
	/// Holds the running goToPoint enumerator so goSleep can stop it; every restart reassigns it
	/// before starting.
	/// </summary>
	public IEnumerator goToPointCo;
	IEnumerator goToPoint()
	{
		Transform nullPoint=null;
		nma.stoppingDistance = 0;
		NavMeshPath nmp = new NavMeshPath();
		// Yields 0 to 3. For the son, 0 is the fireplace, 1 is the bones and 2 or 3 is a walk; for
		// the wife, only 0 is the garden; any other name always walks.
		int decision=Random.Range(0,4);
		if (decision == 0 && transform.name.Contains("son"))
		{// sonirl na ognisko
			yield return new WaitUntil(() => fireplaceCtrl.getInstance != null);
			nma.CalculatePath(fireplaceCtrl.getInstance.transform.position, nmp);
		}else if (decision == 1 && transform.name.Contains("son"))
		{//sonirl do kosci
			nma.CalculatePath(bonesToPlay.position, nmp);
		}else if (decision == 0 && transform.name.Contains("wife"))
		{ //wifir zasadzic kwiatki
			// Keeps the last garden slot with no children. With slots A empty, B planted and C
			// empty, C is chosen.
			for (int a = 0; a < garden.childCount; a++)
			{
				if (garden.GetChild(a).childCount == 0)
				{
					nullPoint = garden.GetChild(a);
				}
			}
			if (nullPoint == null)
			{
				nma.CalculatePath(punktySpaceru.GetChild(Random.Range(0, punktySpaceru.childCount)).position, nmp);
				// Setting 1 makes the wife skip the garden branch on arrival and take the short 1
				// to 3 second wait.
				decision = 1;
			}
			else
			{
				nma.CalculatePath(nullPoint.position, nmp);
			}
		}else
		{
			nma.CalculatePath(punktySpaceru.GetChild(Random.Range(0,punktySpaceru.childCount)).position, nmp);
		}
		yield return new WaitUntil(() => nmp.status == NavMeshPathStatus.PathComplete);
		nma.SetPath(nmp);
		anim.SetBool("biegnie", true);
		// Arrival counts at 5 units, although stoppingDistance was set to 0 above.
		yield return new WaitUntil(() => nma.remainingDistance <=5 );
		anim.SetBool("biegnie", false);
		// An empty path stops the agent where it stands.
		nma.SetPath(new NavMeshPath());
		if (decision == 0 && transform.name.Contains("son"))
		{
			weapons.SetActive(false);
			anim.Play("fireplace");
			yield return new WaitForSeconds(Random.Range(10f, 20f));
			weapons.SetActive(true);
		}else if (decision == 1 && transform.name.Contains("son"))
		{
			weapons.SetActive(false);
			anim.Play("fun");
			int r = Random.Range(0, bonesToPlay.childCount);
			Transform bone = bonesToPlay.GetChild(r);
			// Kinematic stops physics from moving the bone while it sits in the hand; its old
			// world position is saved to put it back afterwards.
			bone.GetComponent<Rigidbody>().isKinematic = true;
			lastPosOfBone = bone.position;
			bone.SetParent(rightHand, false);
			bone.localPosition = Vector3.zero;
			yield return new WaitForSeconds(Random.Range(10f, 40f));
			anim.Play("idle");
			bone = rightHand.GetChild(0);
			// After reparenting without keeping the world position, the saved world position is
			// restored.
			bone.SetParent(bonesToPlay, false);
			bone.position = lastPosOfBone;
			bone.GetComponent<Rigidbody>().isKinematic = false;
			weapons.SetActive(true);
		}else if (decision == 0 && transform.name.Contains("wife"))
		{
			weapons.SetActive(false);
			transform.LookAt(nullPoint);
			anim.Play("garden");
			// flowerGrow adds a child to this slot, so the next garden trip picks another empty
			// one.
			StartCoroutine("flowerGrow", nullPoint);
			yield return new WaitForSeconds(Random.Range(10f, 20f));
			weapons.SetActive(true);
		}else
		{
			yield return new WaitForSeconds(Random.Range(1f, 3f));
		}
		// goSleep may have set sleeping during the waits above; the loop restarts only while
		// awake.
		if (!sleeping)
		{
			anim.Play("idle");
			goToPointCo = goToPoint();
			StartCoroutine(goToPointCo);
		}
	}
	IEnumerator flowerGrow(Transform flowerGroup)
	{
		// The random prefab becomes a child of the slot.
		GameObject f=Instantiate(gardenObjects[Random.Range(0, gardenObjects.Length)],Vector3.zero,Quaternion.identity,flowerGroup);
		if (!f.name.Contains("c_kamien_klocek"))
		{
			f.transform.localPosition = Vector3.zero;
			f.transform.localPosition += Vector3.up * 1.25f;
			// Each child of the slot's first child grows by 0.1 every 20 seconds until the first
			// one reaches 1 on x; from 0.5 that is 5 steps, 100 seconds. The collider is turned on
			// only once growth ends.
			while (flowerGroup.GetChild(0).GetChild(0).localScale.x < 1)
			{
				foreach (Transform a in flowerGroup.GetChild(0))
				{
					a.localScale += Vector3.one / 10;
				}
				yield return new WaitForSeconds(20);
			}
			f.GetComponent<BoxCollider>().enabled = true;
		}else
		{
			// The prefab whose name contains "c_kamien_klocek" does not grow: its przyblizSzescian
			// component and its first child's renderer are turned off, and it sits 2.5 units up.
			f.isStatic = false;
			f.GetComponent<przyblizSzescian>().enabled = false;
			f.transform.localPosition = Vector3.zero;
			f.transform.localPosition += Vector3.up * 2.5f;
			f.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
		}
	}
	IEnumerator goForFood()
	{
		// Does nothing while asleep.
		if (!sleeping)
		{
			if (rightHand.childCount > 0 && transform.name.Contains("son"))
			{
				Transform bone = rightHand.GetChild(0);
				bone.SetParent(bonesToPlay, false);
				bone.position = lastPosOfBone;
				bone.GetComponent<Rigidbody>().isKinematic = false;
			}
			// A fireplace, play or garden stop cut short for food never shows the weapons again itself.
			weapons.SetActive(true);
			// goSleep waits until this is false again, so sleep cannot start in the middle of a
			// meal.
			eating = true;

			// Matches the 5-unit arrival check below.
			nma.stoppingDistance = 5;
			NavMeshPath nmp = new NavMeshPath();

			nma.CalculatePath(fireplaceCtrl.getInstance.transform.position, nmp);
			yield return new WaitUntil(() => nmp.status == NavMeshPathStatus.PathComplete);
			nma.SetPath(nmp);
			anim.Play("biegnie");
			anim.SetBool("biegnie", true);
			yield return new WaitUntil(() => nma.remainingDistance <= 5);
			GameObject meat = fireplaceCtrl.getInstance.meats.FindLast(x => x == x);
			// Removing the physics parts lets the meat stay where it is placed in the hand.
			Destroy(meat.GetComponent<Rigidbody>());
			Destroy(meat.GetComponent<MeshCollider>());
			meat.transform.SetParent(rightHand);
			meat.transform.localPosition = new Vector3(0.81f,-0.54f,-0.15f);
			fireplaceCtrl.getInstance.meats.Remove(fireplaceCtrl.getInstance.meats.FindLast(x => x== x));
			anim.SetBool("biegnie", false);
			anim.Play("eating");
			yield return new WaitForSeconds(Random.Range(1f, 3f));
			GetComponent<AudioSource>().Play();
			// The fireplace count drops by one before the fireplace refreshes its display.
			fireplaceCtrl.getInstance.foodCount--;

			fireplaceCtrl.getInstance.refreshFoodInFirePlace();
			if (transform.name.Contains("wife"))
			{
				eatingAndDrinking.getInstance.foodAmountWife = 100;
			}
			else if (transform.name.Contains("son"))
			{
				eatingAndDrinking.getInstance.foodAmountSon = 100;
			}
			Destroy(meat);
			// A meal restores full health.
			hp = 100;
			myHpImg.transform.localScale = new Vector3(hp / 100f, 1, 1);
			eating = false;
			if (!sleeping)
			{
				goToPointCo = goToPoint();
				StartCoroutine(goToPointCo);
			}
		}
	}
	IEnumerator goSleep()
	{
		// Sleep starts 60 to 180 seconds after this coroutine begins.
		yield return new WaitForSeconds(Random.Range(60f, 180f));
		yield return new WaitUntil(() => !eating);
		if (rightHand.childCount > 0 && transform.name.Contains("son"))
		{
			Transform bone = rightHand.GetChild(0);
			bone.SetParent(bonesToPlay, false);
			bone.position = lastPosOfBone;
			bone.GetComponent<Rigidbody>().isKinematic = false;
		}
		StopCoroutine(goToPointCo);
		StopCoroutine(goToPoint());
		// A fireplace, play or garden stop cut short here never shows the weapons again itself.
		weapons.SetActive(true);
		sleeping = true;


		nma.stoppingDistance = 2;
		NavMeshPath nmp = new NavMeshPath();

		nma.CalculatePath(myBed.position, nmp);
		yield return new WaitUntil(() => nmp.status == NavMeshPathStatus.PathComplete);
		nma.SetPath(nmp);
		anim.Play("biegnie");
		anim.SetBool("biegnie", true);
		yield return new WaitUntil(() => nma.remainingDistance <= 2);
		anim.SetBool("biegnie", false);
		// The agent is turned off before the body is parented to the bed and laid flat at -90
		// degrees on x, 1.77 units up.
		nma.enabled = false;
		transform.SetParent(myBed,false);
		transform.localEulerAngles = new Vector3(-90, 180, 0);
		transform.localPosition = Vector3.up* 1.77f;
		StartCoroutine(regenerateHP());
		// Stays in bed 180 to 300 seconds; at 1 hp per 5 seconds that restores about 36 to 60 hp.
		yield return new WaitForSeconds(Random.Range(180f, 300f));
		wakeUp();
	}
	public void wakeUp()
	{
		// goSleep is always started by name, so stopping it by name ends the copy that is running.
		StopCoroutine("goSleep");
		transform.SetParent(null);
		transform.eulerAngles = Vector3.zero;
		nma.enabled = true;
		sleeping = false;
		// A member that wakes up eats first if any food is left, and otherwise goes back to
		// wandering; the sleep timer starts again either way.
		if (fireplaceCtrl.getInstance.foodCount >= 1)
		{
			StartCoroutine("goForFood");
		}
		else
		{
			goToPointCo = goToPoint();
			StartCoroutine(goToPointCo);
		}
		StartCoroutine("goSleep");
	}
	public void myHp()
	{
		// The alert text and flash run once until attention finishes, however many hits come in.
		if (!attentionStarted)
		{
			mainCharacterCtrl.getInstance.info.text = "FAMILY IS UNDER ATTACK!";
			StartCoroutine("attention");
		}
		anim.Play("hitten");
		// Each hit costs 1 hp; hp never falls below 0, so every hit at 0 calls hpGracza again.
		hp = Mathf.Clamp(hp - 1, 0, 100);
		myHpImg.transform.localScale = new Vector3(hp / 100f, 1, 1);
		if (hp <= 0)
		{
			// Passes the negated hpWartosc to globalData.dane.hpGracza.
			globalData.dane.hpGracza(-globalData.dane.hpWartosc);
		}
	}
	IEnumerator regenerateHP()
	{
		// Adds 1 hp at once, then 1 more every 5 seconds, and stops after the wait in which
		// sleeping becomes false.
		while (sleeping)
		{
			hp = Mathf.Clamp(hp + 1, 0, 100);
			myHpImg.transform.localScale = new Vector3(hp / 100f, 1, 1);
			yield return new WaitForSeconds(5);
		}
	}
	IEnumerator attention()
	{
		attentionStarted = true;
		// Uses the second child of the hp bar's parent as the image that flashes.
		Image i=myHpImg.transform.parent.GetChild(1).GetComponent<Image>();
		float t = 0;
		// t rises 5 degrees per frame, so alpha follows a sine wave: it peaks at 1 when t is 90
		// and falls back near 0 around 180, where the loop ends.
		while (Mathf.Sin(t*Mathf.Deg2Rad) >=0)
		{
			t += 5;
			i.color = new Color(i.color.r, i.color.g, i.color.b, Mathf.Sin(t * Mathf.Deg2Rad));
			yield return null;
		}
		mainCharacterCtrl.getInstance.info.text = string.Empty;
		attentionStarted = false;
	}
}
