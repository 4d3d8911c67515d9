/*
 * Shows the first child while a Player-tagged collider is inside this trigger, hides it on exit.
 */
using UnityEngine;

public class gniazdoCtrl : MonoBehaviour {

	void OnTriggerEnter(Collider coll){
		if(coll.tag == "Player"){
			transform.GetChild(0).gameObject.SetActive(true);
		}
	}

		
	void OnTriggerExit(Collider coll){
		if(coll.tag == "Player"){
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
