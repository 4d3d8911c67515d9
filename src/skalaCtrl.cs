/*
 * After 0.6 s, uderz plays a sound and spawns kamien at the hit point. At scale x of 0.4 or more
 * it shrinks by 0.1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class skalaCtrl : MonoBehaviour
{
	public GameObject kamien;

	public IEnumerator uderz(Vector3 hitPoint)
	{
		yield return new WaitForSeconds(0.6f);
		GetComponent<AudioSource>().Play();
		if(transform.localScale.x >= 0.4f)
		{
			Instantiate(kamien,hitPoint,Quaternion.identity);
			transform.localScale -= Vector3.one * 0.1f;
		}
		else
		{
			Instantiate(kamien,hitPoint,Quaternion.identity);
			GetComponent<MeshRenderer>().enabled = false;
			GetComponent<BoxCollider>().enabled = false;
			yield return new WaitForSeconds(60);
			GetComponent<MeshRenderer>().enabled = true;
			GetComponent<BoxCollider>().enabled = true;
			while(transform.localScale.x < 1)
			{
				// Growth is one unit per second of frame time, so from about 0.3 it takes roughly
				// 0.7 s.
				transform.localScale += Vector3.one * Time.deltaTime;
				yield return null;
			}
		}
	}
}
