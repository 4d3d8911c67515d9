/*
 * Handles player contact with food and water triggers. Food named "Meat" adds one to the saved
 * "foodCount" and refreshes the fireplace display. Food named "owoc" adds one to a per-fruit saved
 * counter and 5–9 food, capped at 100. Other food shows a roslinaPodzielona child and hides its
 * own mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class regenerateFoodOrWater : MonoBehaviour
{
	public GameObject roslinaPodzielona;

	private GameObject div;

	private void OnTriggerEnter(Collider coll)
	{
		if(coll.tag == "Player" && transform.tag == "food" )
		{
			if(transform.name.Contains("Meat"))
			{
				Destroy(GetComponent<BoxCollider>());
				GetComponent<AudioSource>().Play();
				PlayerPrefs.SetInt("foodCount", PlayerPrefs.GetInt("foodCount") + 1);
				fireplaceCtrl.getInstance.refreshFoodCount();
				if(!transform.name.Contains("Meat"))
				{
					StartCoroutine("respawn");
				}
				else
				{
					// The 0.5 s delay keeps the sound that just started from being cut off by
					// destruction.
					Invoke("destroyThis",0.5f);
					return;
				}
			}
			else if(transform.name.Contains("owoc"))
			{
				string[] owoceArray = {"banan","gruszka", "jablko" ,"kiwi","pomarancz", "sliwka"};
				// Picks the first listed fruit contained in the name. On no match it is null, and
				// no counter changes.
				string owoc = owoceArray.FirstOrDefault( s => transform.name.Contains(s));
				if(owoc != null)
				{
					PlayerPrefs.SetInt(owoc, PlayerPrefs.GetInt(owoc,0) + 1);
				}
				Destroy(GetComponent<BoxCollider>());
				GetComponent<AudioSource>().Play();
				// The int overload excludes the upper bound, so this adds 5 to 9.
				eatingAndDrinking.getInstance.foodAmount += Random.Range(5,10);
				eatingAndDrinking.getInstance.foodAmount = Mathf.Clamp( eatingAndDrinking.getInstance.foodAmount,0,100);
				Invoke("destroyThis",0.5f);
				return;

			}
			// Only food named neither "Meat" nor "owoc" reaches here. div is created once and
			// re-enabled on later contacts.
			if(div == null)
				div = Instantiate(roslinaPodzielona,transform.position,Quaternion.identity,transform);
			else
				div.SetActive(true);
			

			GetComponent<MeshRenderer>().enabled = false;
		}
	}
	private void destroyThis()
	{
		Destroy(gameObject);
	}

	private void OnTriggerStay(Collider coll)
	{
		if(coll.tag == "Player" && transform.tag == "water" )
		{
			// Water refills at 5 units per second while inside, e.g. 2 s adds 10, clamped to
			// 0–100.
			eatingAndDrinking.getInstance.waterAmount += 5 * Time.deltaTime;
			eatingAndDrinking.getInstance.waterAmount =  Mathf.Clamp(eatingAndDrinking.getInstance.waterAmount,0,100);
		}
	}

	/// <summary>
	/// Disables the SphereCollider for 60 s, then restores it and the mesh.
	/// </summary>
	IEnumerator respawn()
	{
		GetComponent<SphereCollider>().enabled = false;
		yield return new WaitForSeconds(60);
		GetComponent<SphereCollider>().enabled = true;
		GetComponent<MeshRenderer>().enabled = true;
	}

}
