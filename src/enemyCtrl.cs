/*
 * Drives a networked enemy that chases and strikes players over Photon. Start caches components
 * from the child picked by mojaPostac. The bardzoAgresywny behaviour starts the chase at once, and
 * agresywny starts it from the trigger sphere. The chase coroutine steers a NavMeshAgent toward
 * the target and, in stopping distance, sends a hit RPC to that player's owner and spawns a
 * networked blood effect. It restarts itself until the player's hp is gone, then reachPos clears
 * the run animation once the agent settles at home. atakowany is an RPC that takes 10 hp and
 * reacts by behaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Photon;

public class enemyCtrl : PunBehaviour {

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

	public Animator anim;

	SphereCollider scAttack;

	AudioSource aSource;

	ThirdPersonController tpr;

	public PhotonView pv;

	Transform pasek;

	GameObject uiInfoBehaviour;

	// Use this for initialization
	void Start () {
		pv = this.transform.GetComponent<PhotonView>();
		sc = this.transform.GetComponent<SphereCollider>();
		nma = this.transform.GetComponent<NavMeshAgent>();
		// The int value of mojaPostac is used as a child index, so the enum order must match the
		// order of the character children. pasek is that child's first grandchild, and its x scale
		// shows hp.
		pasek = this.transform.GetChild((int)mojaPostac).GetChild(0).GetChild(0);
		anim = this.transform.GetChild((int)mojaPostac).GetComponent<Animator>();
		aSource = this.transform.GetChild((int)mojaPostac).GetComponent<AudioSource>();
		// The first object tagged Player is the starting target; OnTriggerEnter replaces it with
		// whichever player enters the sphere.
		player = GameObject.FindGameObjectWithTag("Player").transform;
		// The spawn point is the return target whenever a chase ends.
		initPos = transform.position;
		switch(mojeZachowanie)
		{
			case zachowanie.bardzoAgresywny:
				StartCoroutine("idzZaGraczem");
			break;
			case zachowanie.agresywny:
			break;
			case zachowanie.neutralny:
			break;
			case zachowanie.pasywny:
			break;
			case zachowanie.tchorzliwy:
			break;
		}
	}

	IEnumerator idzZaGraczem()
	{
		nma.SetDestination(player.position);
		mainCharacterCtrlMulti mchctrl = player.GetComponent<mainCharacterCtrlMulti>();

		if(transform.GetChild((int)mojaPostac).GetComponent<Animator>()!=null){
			transform.GetChild((int)mojaPostac).GetComponent<Animator>().SetBool("biegnie",true);
		}
		// Waits for a computed path so remainingDistance describes the route to the target before
		// the loop tests it.
		yield return new WaitUntil(() => nma.hasPath);
		while(nma.remainingDistance > nma.stoppingDistance)
		{
			// The destination follows the player only while the player's ren object is active;
			// once it is inactive, the enemy heads home and this coroutine ends without striking.
			if(mchctrl.ren.gameObject.activeInHierarchy){
				nma.SetDestination(player.position);
			}else{
				nma.SetDestination(initPos);
				yield break;
			}
			yield return null;
		}

		transform.LookAt(player);

		PhotonView pvOfPlayer = player.GetComponent<PhotonView>();
		// The hit runs on the client that owns the player's PhotonView.
		pvOfPlayer.RPC("graczDostalOdBota", pvOfPlayer.photonView.owner);
		PhotonNetwork.Instantiate("krew", new Vector3(player.position.x,player.position.y+1.5f,player.position.z)+player.transform.forward, Quaternion.identity, 0);
		yield return new WaitForSeconds(0.5f);
		// After the half-second pause, a target with hp above 0 gets a fresh approach and strike;
		// otherwise the enemy walks back to initPos.
		if(player.GetComponent<mainCharacterCtrlMulti>().hpWartosc>0)
		{
			StartCoroutine("idzZaGraczem");
		}else
		{
            nma.SetDestination(initPos);
            StartCoroutine("reachPos");
		}
	}

	void OnTriggerEnter(Collider coll)
	{
		if(coll.tag=="Player" && mojeZachowanie == zachowanie.agresywny)
		{
		    // The local client takes ownership of this enemy before it drives the chase.
		    if (pv.owner != PhotonNetwork.player)
            {
                pv.TransferOwnership(PhotonNetwork.player);
            }
            player = coll.transform;
			// Stopping reachPos keeps a pending return from clearing the run flag during the new
			// chase.
			StopCoroutine("reachPos");
			StartCoroutine("idzZaGraczem");
		}
	}

	void OnTriggerExit(Collider coll)
	{
		if(coll.tag=="Player" && mojeZachowanie == zachowanie.agresywny)
		{
			// Stopping by name works only because idzZaGraczem is always started by name.
			StopCoroutine("idzZaGraczem");
			nma.SetDestination(initPos);
			StartCoroutine("reachPos");
		}
	}

	[PunRPC]
	public void atakowany()
	{
		aSource.PlayOneShot(aSource.clip);
		StopCoroutine("idzZaGraczem");
		hp-=10;
		// 100 hp is taken as full, e.g. hp 70 gives scale 0.7.
		pasek.localScale = new Vector3(hp/100f,1,1);
		if(mojeZachowanie == zachowanie.tchorzliwy)
		{
			// Flee point: the same height, within ±100 units on x and ±20 on z of the current
			// position.
			nma.SetDestination(new Vector3(transform.position.x+Random.Range(-100f,100f),transform.position.y,transform.position.z+Random.Range(-20f,20f)));
			// Stopping before starting leaves a single reachPos running.
			StopCoroutine("reachPos");
			StartCoroutine("reachPos");
		}
		if(hp<=0)
		{
			PhotonNetwork.Destroy(this.gameObject);
			transform.GetChild((int)mojaPostac).tag = "Untagged";
			sc.enabled = false;
			StopAllCoroutines();
			CancelInvoke("wlaczAnimacjeIdle");
		}else{
			// Every behaviour except pasywny and tchorzliwy resumes chasing after a hit, neutralny
			// included.
			if(mojeZachowanie!=zachowanie.pasywny && mojeZachowanie !=zachowanie.tchorzliwy)
			{
				StartCoroutine("idzZaGraczem");
			}else if(mojeZachowanie == zachowanie.pasywny){
				Invoke("wlaczAnimacjeIdle",1f);
			}else if(mojeZachowanie == zachowanie.tchorzliwy){
				Invoke("wlaczAnimacjeRun",1f);
			}
		}

		Vector3 nasz = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x+Random.Range(0,5),transform.position.y+Random.Range(2,10),transform.position.z+Random.Range(0,5)));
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
        // The delay lets the agent start moving, so the zero-velocity test below does not pass at
        // once.
        yield return new WaitForSeconds(0.5f);
		yield return new WaitUntil(() => nma.hasPath);
		yield return new WaitUntil(() => nma.velocity.sqrMagnitude==0);
		if(transform.GetChild((int)mojaPostac).GetComponent<Animator>())
		{
			transform.GetChild((int)mojaPostac).GetComponent<Animator>().SetBool("biegnie",false);
		}
	}
}
