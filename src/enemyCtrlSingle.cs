/*
 * Runs a single-player enemy that paces, chases and attacks the player or family members, and
 * rewards the player on its death. Start may place a nest at its position, caches components from
 * the child picked by mojaPostac, and finds the skinned mesh on that child or its first child with
 * one. It then chases or paces according to behaviour. The chase and return coroutines are held in
 * idzZaGraczemCo and reachPosCo so they can be stopped by reference, and each restart creates a
 * fresh enumerator. atakowany applies damage: it flashes the mesh red and updates the health bar.
 * On death it grants experience, counts golden eggs, drops meat and schedules a respawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class enemyCtrlSingle : Photon.PunBehaviour {

	public enum rodzajPrzeciwnika {postac1, postac2, postac3, postac4, postac5}
	public rodzajPrzeciwnika mojaPostac;
	[System.Serializable]
	public enum zachowanie {bardzoAgresywny, agresywny, neutralny, pasywny, tchorzliwy}
	public zachowanie mojeZachowanie;

	SphereCollider sc;
	NavMeshAgent nma;
	public int zasieg = 10;
	Transform player;
	public int hp = 100;
	Vector3 initPos;
	/// <summary>
	/// When true, Start places a "gniazdo" prefab at the spawn point.
	/// </summary>
	public bool createEgg = true;

	public Animator anim;

	SphereCollider scAttack;

	AudioSource aSource;

	ThirdPersonController tpr;

	Transform pasek;
	SkinnedMeshRenderer smr;
	triceratopsFamilyCtrl tfctrl;
	wifeAndSonCtrl wsctrl;

	GameObject uiInfoBehaviour;

	// Use this for initialization
	void Start () {
		if(createEgg)
		{
			Instantiate(Resources.Load<GameObject>("gniazdo"), transform.position, Quaternion.identity);
		}
		sc = transform.GetComponent<SphereCollider>();
		nma = transform.GetComponent<NavMeshAgent>();
		pasek = transform.GetChild((int)mojaPostac).GetChild(0).GetChild(0);
		anim = transform.GetChild((int)mojaPostac).GetComponent<Animator>();
		aSource = transform.GetChild((int)mojaPostac).GetComponent<AudioSource>();
		// Created here so both fields hold an enumerator before OnTriggerEnter, OnTriggerExit or
		// atakowany pass them to StopCoroutine.
		idzZaGraczemCo = idzZaGraczem();
		reachPosCo = reachPos();

		// The skinned mesh is taken from the character child itself or, failing that, from its
		// first direct child that has one; changeTex tints it.
		if(transform.GetChild((int)mojaPostac).GetComponent<SkinnedMeshRenderer>()==null)
		{
			for(int i=0;i<transform.GetChild((int)mojaPostac).childCount;i++)
			{
				if(transform.GetChild((int)mojaPostac).GetChild(i).GetComponent<SkinnedMeshRenderer>()!=null)
				{
					smr = transform.GetChild((int)mojaPostac).GetChild(i).GetComponent<SkinnedMeshRenderer>();
					break;
				}
			}
		}else{
			smr = transform.GetChild((int)mojaPostac).GetComponent<SkinnedMeshRenderer>();
		}
		player = GameObject.FindGameObjectWithTag("Player").transform;
		initPos = transform.position;
		switch(mojeZachowanie)
		{
			case zachowanie.bardzoAgresywny:
				StartCoroutine(idzZaGraczemCo);
				anim.Play("run");
			break;
			case zachowanie.agresywny:
				StartCoroutine("spaceruj");
			break;
			case zachowanie.neutralny:
			break;
			case zachowanie.pasywny:
			break;
			case zachowanie.tchorzliwy:
			break;
		}
	}

	/// <summary>
	/// Paces forward at 5 units per second, turns 180 degrees, paces back, then restarts. The timer
	/// of 5 drops each frame by deltaTime divided by a new random factor of 0.5 to 2. So one leg
	/// lasts between about 2.5 seconds (factor always 0.5) and 10 seconds (factor always 2).
	/// </summary>
	IEnumerator spaceruj()
	{
		float timeclock = 5;
		while(timeclock>0)
		{
			// Translate moves along the enemy's local forward axis, not through the agent's path.
			transform.Translate(Vector3.forward*5*Time.deltaTime);
			timeclock-=(Time.deltaTime/Random.Range(0.5f,2f));
			yield return null;
		}
		transform.RotateAround(transform.position,Vector3.up,180);
		timeclock = 5;
		while(timeclock>0)
		{
			transform.Translate(Vector3.forward*5*Time.deltaTime);
			timeclock-=(Time.deltaTime/Random.Range(0.5f,2f));
			yield return null;
		}
		// Restarted by name, so StopCoroutine("spaceruj") can end the pacing loop.
		StartCoroutine("spaceruj");
	}

	IEnumerator idzZaGraczem()
	{
		StopCoroutine("spaceruj");
		anim.SetBool("attack",false);
		nma.SetDestination(player.position);
		if(transform.GetChild((int)mojaPostac).GetComponent<Animator>()!=null){
			transform.GetChild((int)mojaPostac).GetComponent<Animator>().SetBool("biegnie",true);
		}
		yield return new WaitUntil(() => nma.hasPath);
		while(nma.remainingDistance > nma.stoppingDistance)
		{
			nma.SetDestination(player.position);
			yield return null;
		}

		transform.LookAt(player);
		anim.SetBool("attack",true);
		yield return new WaitForSeconds(.5f);
		// The blow lands only if the target is still within 20 units after the half-second windup.
		if(Vector3.Distance(transform.position,player.position)<=20)
		{
			if(player.tag == "Player")
			{
				// While a tutorialCtrl instance exists, the player takes no damage. Otherwise the
				// change is -5, -4 or -3, because the int Random.Range excludes its upper bound.
				if(tutorialCtrl.getInstance==null)
				{
					globalData.dane.hpGracza(Random.Range(-5,-2));
				}
			}else if(player.tag == "family")
			{
				tfctrl = player.GetComponent<triceratopsFamilyCtrl>();
				wsctrl = player.GetComponent<wifeAndSonCtrl>();
				// A family target may carry wifeAndSonCtrl or triceratopsFamilyCtrl;
				// wifeAndSonCtrl is used when present.
				if(wsctrl != null) wsctrl.myHp(); else tfctrl.myHp();
			}
		}
		// Each strike ends with either a new enumerator for the next approach or a return home. A
		// target with another tag gets neither, and the coroutine simply ends.
		if(player.tag == "Player")
		{
			if(globalData.dane.hpWartosc>0)
			{
				idzZaGraczemCo = idzZaGraczem();
				StartCoroutine(idzZaGraczemCo);
			}else{
				nma.SetDestination(initPos);
				reachPosCo = reachPos();
				StartCoroutine(reachPosCo);
			}
		}else if(player.tag == "family")
		{
			tfctrl = player.GetComponent<triceratopsFamilyCtrl>();
			wsctrl = player.GetComponent<wifeAndSonCtrl>();
			// Family targets are pursued only while awake with hp above 0.
			if(wsctrl != null ? wsctrl.hp>0 && !wsctrl.sleeping : tfctrl.hp>0 && !tfctrl.sleeping)
			{
				idzZaGraczemCo = idzZaGraczem();
				StartCoroutine(idzZaGraczemCo);
			}else{
				nma.SetDestination(initPos);
				reachPosCo = reachPos();
				StartCoroutine(reachPosCo);
				anim.SetBool("attack",false);
			}
		}
	}
	IEnumerator idzZaGraczemCo;
	IEnumerator reachPosCo;

	public void OnTriggerEnter(Collider coll)
	{
		if(coll.tag=="Player" || coll.tag == "family")
		{
			if(mojeZachowanie == zachowanie.agresywny)
			{
				// A sleeping triceratopsFamilyCtrl member is ignored, so no chase starts.
				if(coll.GetComponent<triceratopsFamilyCtrl>()!=null)
				{
					if(coll.GetComponent<triceratopsFamilyCtrl>().sleeping)
					{
						return;
					}
				}
				player = coll.transform;
				// Both the return and any running chase are stopped first, so only one chase runs
				// against the new target.
				StopCoroutine(reachPosCo);
				StopCoroutine(idzZaGraczemCo);
				idzZaGraczemCo = idzZaGraczem();
				StartCoroutine(idzZaGraczemCo);
				anim.Play("run");
			}
		}
	}

	private void OnTriggerExit(Collider coll)
	{
		if(coll.tag=="Player" || coll.tag == "family")
		{
			if(mojeZachowanie == zachowanie.agresywny)
			{
				StopCoroutine(idzZaGraczemCo);
				nma.SetDestination(initPos);
				reachPosCo = reachPos();
				StartCoroutine(reachPosCo);
				anim.SetBool("attack",false);
				anim.Play("run");
			}
		}
	}

	/// <summary>
	/// amount is subtracted from hp, and the bar scale is hp/100; for example, 30 from 100 gives
	/// 0.7.
	/// </summary>
	public void atakowany(int amount)
	{
		aSource.PlayOneShot(aSource.clip);
		StopCoroutine(idzZaGraczemCo);
		if(mojeZachowanie == zachowanie.tchorzliwy)
		{
			nma.SetDestination(new Vector3(transform.position.x+Random.Range(-100f,100f),transform.position.y,transform.position.z+Random.Range(-20f,20f)));
			StopCoroutine(reachPosCo);
			reachPosCo = reachPos();
			StartCoroutine(reachPosCo);
			anim.Play("run");
		}
		hp-=amount;
		pasek.localScale = new Vector3(hp/100f,1,1);
		if(hp<=0)
		{
			// The golden-egg counter counts kills. Starting from 0, kills one to four raise it to
			// 4. The fifth kill resets it to 0 and spawns a reward item at the player and a golden
			// egg in the game UI.
			if(PlayerPrefs.GetInt("goldenEgg",0)>=4)
			{
				PlayerPrefs.SetInt("goldenEgg",0);
				Instantiate(Resources.Load<GameObject>("owoce/item_pokemon_klocek"),mainCharacterCtrl.getInstance.transform.position,Quaternion.identity);
				// Parented under the game UI, then centred at local position zero.
				GameObject ge = Instantiate(Resources.Load<GameObject>("goldenEgg"),Vector3.zero, Quaternion.identity,mainCharacterCtrl.getInstance.UIGry.transform);
				ge.transform.localPosition = Vector3.zero;
			}else{
				PlayerPrefs.SetInt("goldenEgg",PlayerPrefs.GetInt("goldenEgg",0)+1);
			}
			if(mojaPostac == rodzajPrzeciwnika.postac4)
			{
				// Only postac4 gains a Rigidbody on death, which puts that model under physics.
				transform.GetChild((int)mojaPostac).gameObject.AddComponent<Rigidbody>();
			}
			// Setting the destination to the current position holds the agent in place for the
			// death animation.
			nma.SetDestination(transform.position);
			Instantiate(mainCharacterCtrl.getInstance.meat,transform.position+Vector3.up,Quaternion.identity);
			anim.Play("die");
			transform.GetChild((int)mojaPostac).tag = "Untagged";
			sc.enabled = false;
			StopAllCoroutines();
			CancelInvoke("wlaczAnimacjeIdle");
			// Started after StopAllCoroutines, so respawn is not cancelled with the rest.
			StartCoroutine("respawn");
			// Five to fourteen experience points go to both expGained and exp. Reaching 100 adds
			// one level and sets exp to 0; for example, 95 plus 10 gives one level and exp 0.
			int exp = Random.Range(5,15);
			PlayerPrefs.SetInt("expGained",PlayerPrefs.GetInt("expGained")+exp);
			PlayerPrefs.SetInt("exp",PlayerPrefs.GetInt("exp")+exp);
			if(PlayerPrefs.GetInt("exp")>=100)
			{
				PlayerPrefs.SetInt("lvlOfPlayer",PlayerPrefs.GetInt("lvlOfPlayer")+1);
				PlayerPrefs.SetInt("exp",0);
			}
			PlayerPrefs.SetInt("killedEnemies",PlayerPrefs.GetInt("killedEnemies")+1);
			lvlExpCoins.getInstance.Start();

		}else{
			StartCoroutine(changeTex());
			if(mojeZachowanie!=zachowanie.pasywny && mojeZachowanie !=zachowanie.tchorzliwy)
			{
				idzZaGraczemCo = idzZaGraczem();
				StartCoroutine(idzZaGraczemCo);
			}else if(mojeZachowanie == zachowanie.pasywny){
				Invoke("wlaczAnimacjeIdle",1f);
			}else if(mojeZachowanie == zachowanie.tchorzliwy){
				Invoke("wlaczAnimacjeRun",1f);
			}
		}

		Vector3 nasz = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x+Random.Range(0,5),transform.position.y+Random.Range(2,10),transform.position.z+Random.Range(0,5)));
	}

	/// <summary>
	/// Switches to the legacy diffuse shader and sets the colour to pure red. Green and blue then
	/// rise by 2 per second until green reaches 1, about half a second, before Mobile/Diffuse is
	/// restored.
	/// </summary>
	IEnumerator changeTex()
	{
		smr.material.shader = Shader.Find("Legacy Shaders/Diffuse");
		smr.material.color = Color.red;
		while(smr.material.color.g<1f)
		{
			smr.material.color = new Color (smr.material.color.r,Mathf.Clamp01(smr.material.color.g+Time.deltaTime*2),Mathf.Clamp01(smr.material.color.b+Time.deltaTime*2),1);
			yield return null;
		}
		smr.material.shader = Shader.Find("Mobile/Diffuse");

	}

	/// <summary>
	/// After 2 seconds, hides the model and disables its BoxCollider. After 120 more seconds, it
	/// spawns a random prefab from the player's enemy array at initPos and destroys this object.
	/// </summary>
	IEnumerator respawn()
	{
		yield return new WaitForSeconds(2);
		transform.GetChild((int)mojaPostac).gameObject.SetActive(false);

		transform.GetChild((int)mojaPostac).GetComponent<BoxCollider>().enabled = false;
		yield return new WaitForSeconds(120);
		// Under the same parent, so that attackFamilyCtrl still finds it among its children.
		Instantiate(mainCharacterCtrl.getInstance.enemy[Random.Range(0,mainCharacterCtrl.getInstance.enemy.Length)], initPos, Quaternion.identity, transform.parent);
		Destroy(this.gameObject);
	}

	void destroy()
	{
		Destroy(this.gameObject);
	}

	void wlaczAnimacjeIdle()
	{
	}

	void wlaczAnimacjeRun()
	{
	}

	IEnumerator reachPos()
	{
	yield return new WaitForSeconds(0.5f);
		yield return new WaitUntil(() => nma.hasPath);
		yield return new WaitUntil(() => nma.velocity.sqrMagnitude==0);
		if(transform.GetChild((int)mojaPostac).GetComponent<Animator>())
		{
			transform.GetChild((int)mojaPostac).GetComponent<Animator>().SetBool("biegnie",false);
		}
		// Pacing resumes regardless of mojeZachowanie, so a tchorzliwy enemy also paces after
		// fleeing.
		yield return new WaitForSeconds(2);
		StartCoroutine("spaceruj");
	}
}
