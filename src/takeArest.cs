/*
 * When a Player-tagged collider enters, plays the rest animation, sets globalData.dane.hpWartosc
 * to 500 and refreshes its label.
 */
using UnityEngine;

public class takeArest : MonoBehaviour {

    public Animator restAnim;
    private void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            restAnim.enabled = true;
            restAnim.Play("restAnim");
            globalData.dane.hpWartosc = 500;
            globalData.dane.hp.text = globalData.dane.hpWartosc.ToString() + " HP";

        }
    }
}
