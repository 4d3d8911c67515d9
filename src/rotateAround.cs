/*
 * Spins the object about its vertical axis at 180 degrees per second. Its BoxCollider is enabled
 * after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rotateAround : MonoBehaviour
{

	void Update ()
	{
		transform.RotateAround( transform.position, Vector3.up, 180 * Time.deltaTime );
	}
	IEnumerator Start()
	{
		yield return new WaitForSeconds(1);
		GetComponent<BoxCollider>().enabled = true;
	}
}
