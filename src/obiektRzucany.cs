using UnityEngine;

/// <summary>
/// On every thrown object and rocket: hurts the player when an enemy threw it, or the enemy it
/// touches when the player threw it, and is then removed.
/// </summary>
public class obiektRzucany : MonoBehaviour {

	public bool rzucanyPrzezWroga, przezMaszyne;
	public Collider collPrzeciwnika;

	void OnTriggerEnter(Collider coll){
		// The thrower's own collider is ignored.
		if(coll == collPrzeciwnika){
			return;
		}
		if(rzucanyPrzezWroga && coll.tag == "Player"){
			// Integer Random.Range excludes 10, so a hit costs 3 to 9 HP, as an enemy's shot.
			globalData.dane.hpGracza(-Random.Range(3,10));
			Destroy(gameObject);
		}else if(!rzucanyPrzezWroga && coll.tag == "przeciwnik"){
			coll.GetComponent<przeciwnikCtrl>().dostalZBroniRzucanej();
			Destroy(gameObject);
		}
	}
}
