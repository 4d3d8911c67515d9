using UnityEngine;

public class getTitle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a UI Text on this object; shows the product name.
		this.transform.GetComponent<UnityEngine.UI.Text>().text = Application.productName;
	}
}
