using UnityEngine;

namespace globalData
{
    /// <summary>
    /// Counts kills towards the level's point target; instalujDane.Start creates it and zeroes the
    /// count.
    /// </summary>
    public class poziomy
    {
        public void dodajPunkt()
        {
            dane.liczbaPunktow++;
            // Only the kill that reaches the target ends the level, so later kills during the
            // 2 s before the reload do not raise "lvl" again.
            if (dane.liczbaPunktow == dane.gameCtrl.liczbaPkt)
            {
                PlayerPrefs.SetInt("lvl", PlayerPrefs.GetInt("lvl") + 1);
                dane.gameCtrl.koniecGryLvl();
            }
        }
    }
}
