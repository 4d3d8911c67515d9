/*
 * When the Player-tagged collider enters this trigger, it plays the first shared sound, adds one
 * to the stored "ammoNoz_m" count, refreshes the ammo label and destroys itself.
 */
using UnityEngine;

public class collectStone : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll)
    {
        if (coll.tag == "Player")
        {
            globalData.dane.glowneZrodloDzwieku.PlayOneShot(globalData.dane.wszystkieDzwieki[0]);

            PlayerPrefs.SetInt("ammoNoz_m", PlayerPrefs.GetInt("ammoNoz_m", 0) + 1);

            // The label shows this count only while the current weapon is "noz".
            if (globalData.dane.nazwaAktualnejBroni == "noz")
                globalData.dane.ammoCount.text = PlayerPrefs.GetInt("ammoNoz_m").ToString();

            Destroy(gameObject);
        }
    }
}
