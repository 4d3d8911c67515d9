/*
 * Plants a random tree 1.25 below this object at zero scale. Every 20 s it grows by a fifth of the
 * prefab's x scale until reaching that scale. Then this placeholder is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class roslinaCtrl : MonoBehaviour
{
	public GameObject[] trees;

	private TextMesh tMesh;

	IEnumerator Start ()
	{
		GameObject go =  Instantiate(trees[Random.Range(0,trees.Length)],new Vector3(transform.position.x,transform.position.y-1.25f,transform.position.z),Quaternion.identity);
		float scaleValue = go.transform.localScale.x /5;
		Vector3 scale = go.transform.localScale;
		go.transform.localScale = Vector3.zero;
		while(go.transform.localScale.x < scale.x)
		{
			yield return new WaitForSeconds(20);
			go.transform.localScale += Vector3.one * scaleValue;
		}
		Destroy(gameObject);
	}

}
