using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD with the saved player level, experience and coins. Start is public so that a kill can call
/// it again to refresh the numbers.
/// </summary>
public class lvlExpCoins : MonoBehaviour
{
    public static lvlExpCoins getInstance;
    public Text lvl, exp, coins;

    public void Start()
    {
        getInstance = this;
        lvl.text = "LVL " + PlayerPrefs.GetInt("lvlOfPlayer");
        exp.text = "EXP " + PlayerPrefs.GetInt("exp");
        coins.text = "x" + PlayerPrefs.GetInt("monety");
    }
}
