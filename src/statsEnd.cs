/*
 * Shows end-of-round totals read from PlayerPrefs in three text fields, then adds kills times
 * kwota to "monety"; for example, 4 kills at kwota 25 adds 100.
 */
using UnityEngine;
using UnityEngine.UI;

public class statsEnd : MonoBehaviour {

    public Text[] txt;

    [Header("--------Kwota Pieniedzy Za Jednego Robota------------")]
    public int kwota;
	// Use this for initialization
	void Start () {

        int k = PlayerPrefs.GetInt("killedEnemies");
        txt[0].text = "ENEMIES KILLED: " + k.ToString();
        txt[2].text = "EXP GAINED: " + PlayerPrefs.GetInt("expGained");
        txt[3].text = "COINS EARNED: " + PlayerPrefs.GetInt("coinsEarned");
        PlayerPrefs.SetInt("monety", PlayerPrefs.GetInt("monety") + k * kwota);
		
	}
	

}
