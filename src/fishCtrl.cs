/*
 * Shows and moves a child fish mesh while an object tagged "Player" is inside this trigger, and
 * hides it again when that object leaves. The fish swims in a circle. atakowany takes health from
 * it and plays a sound. A hit that leaves health above zero flashes the mesh red. A fatal hit
 * flips the fish over and makes it a trigger tagged "fish_klocek" with zbierzItem added. Start
 * must run first, because it sets the renderer that changeTex uses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class fishCtrl : MonoBehaviour {

	private MeshRenderer smr;
	Vector3 startPos;
	bool live=true;
	[HideInInspector] public int hp=100;
	// Use this for initialization
	void Start () {
		startPos=transform.position;
		transform.GetChild(0).gameObject.SetActive(false);
		smr=transform.GetChild(0).GetComponent<MeshRenderer>();

	}

	/// <summary>
	/// Each entry restores health, tag, collider and pose, so a fish left dead is revived.
	/// </summary>
	void OnTriggerEnter(Collider coll)
	{
		if (coll.tag=="Player")
		{
			transform.GetChild(0).tag="enemy";
			hp=100;
			transform.GetChild(0).GetComponent<BoxCollider>().isTrigger=false;
			transform.position=startPos;
			transform.localEulerAngles=Vector3.zero;
			transform.GetChild(0).localEulerAngles=new Vector3(90f,0f,90f);
			StartCoroutine("play");
			transform.GetChild(0).gameObject.SetActive(true);
		}
	}
	void OnTriggerExit(Collider coll)
	{
		if (coll.tag=="Player")
		{
			// Stops play, die and changeTex together, then removes the zbierzItem that die may
			// have added.
			StopAllCoroutines();
			Destroy(transform.GetChild(0).GetComponent<zbierzItem>());
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
	IEnumerator play()
	{
		// promien is the forward speed. With a turn of 45 degrees (about 0.785 rad) per second,
		// the circle's radius is about 1.27 times promien, so 2 gives about 2.5 units.
		float promien=Random.Range(2f,5f);
		Vector3 lOrR=Random.Range(0,2)==0?Vector3.up:-Vector3.up;
		while(live)
		{
			transform.position+=transform.forward*promien*Time.deltaTime;
			transform.RotateAround(transform.position, lOrR, 45f *  Time.deltaTime);
			yield return null;
		}
	}
	public void atakowany(int amount)
	{
		hp-=amount;
		GetComponent<AudioSource>().Play();
		if (hp <= 0)
		{
			StopCoroutine("play");
			StartCoroutine("die");
		}
		else
		StartCoroutine(changeTex());
	}
	IEnumerator die()
	{
		transform.GetChild(0).GetComponent<BoxCollider>().isTrigger=true;
		transform.GetChild(0).tag="fish_klocek";
		transform.GetChild(0).gameObject.AddComponent<zbierzItem>();
		float rotated=0f;
		// At 45 degrees per second the flip takes about four seconds, and the last frame may
		// overshoot 180.
		while (rotated<180f)
		{
			float step=45f *  Time.deltaTime;
			transform.RotateAround(transform.position, transform.forward, step);
			rotated+=step;
			yield return null;
		}
	}
	IEnumerator changeTex()
	{
		 smr.material.shader = Shader.Find ("Legacy Shaders/Diffuse");
         smr.material.color = Color.red;
		// Green and blue each rise by 2 per second, so red fades back to white in about half a
		// second.
		while (smr.material.color.g<1f)
		{
			smr.material.color = new Color(smr.material.color.r, Mathf.Clamp01(smr.material.color.g + Time.deltaTime * 2f), Mathf.Clamp01(smr.material.color.b + Time.deltaTime * 2f),1f);
		yield return null;
		}
		smr.material.shader = Shader.Find ("Mobile/Diffuse");
		yield break;
	}
}
