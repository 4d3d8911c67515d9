/*
 * Holds static game-wide state: UI references, audio, unit limits and counters shared across
 * scripts, plus player health, coin and ammo-purchase logic. hpGracza applies a health change and
 * either ends the game or plays a hurt sound. Coins are kept in monetyWartosc and saved under the
 * PlayerPrefs key "monety". A purchase runs in order: sprawdzCzyMamMonety stores the price and
 * sets the Buy button, and nazwaNabojuDoKupna names the ammo type. kupAmmo then writes the ammo
 * counts, deducts the stored price through odejmijMonety and equips the weapon. The UI and
 * controller references must be assigned before these methods run.
 */
using UnityEngine;
using UnityEngine.UI;


namespace globalData
{
    public class dane
    {
        public static AudioSource glowneZrodloDzwieku;
        public static AudioClip[] wszystkieDzwieki;
        public static string nazwaAktualnejBroni;
        public static Animator animatorGlownejPostaci;
        public static instalujDane gameCtrl;
        public static ParticleSystem efektBroni;
        public static GameObject postacGlowna;

        /// <summary>
        /// Current player health; enemies read it to decide whether to keep attacking.
        /// </summary>
        public static int hpWartosc;
        public static int monetyWartosc;
        public static Text hp;
        public static Text monety;

        public static Animator efektKrwi;
        public static Animator koniecGryAnim;

        public static Button buyAmmoBtn;

        public static Text buyText;
        public static Text cenaAmmoText;
        public static Text ammoCount;

        public static int ilePotrzebujeMonetDoKupna;
        public static string nazwaNabojuDoKupna;

        public static int maxIloscZolnierzy;
        public static int maxIloscZombie;
        public static int maxIloscPolicji;
        public static int maxIloscTerrorystow;
        public static int maxIloscCzolgow;
        public static int maxIloscHelikopterow;
        public static int maxIloscBombowcow;
        public static int maxIloscWyrzutni;

        public static int aktualnaIloscZolnierzy;
        public static int aktualnaIloscZombie;
        public static int aktualnaIloscPolicji;
        public static int aktualnaIloscTerrorystow;
        public static int aktualnaIloscCzolgow;
        public static int aktualnaIloscHelikopterow;
        public static int aktualnaIloscBombowcow;
        public static int aktualnaIloscWyrzutni;

        public static int liczbaPunktow;

        public static poziomy funkcjaPoziomow;

        public static GameObject przeciaganyObiekt;
        public static bool moznaPrzeciagac;
        public static Transform tabelaItemow;
        public static Transform tabelaItemow2;
        public static Transform tabelaItemowDolna;
        public static float ponizejPowierzchni;
        public static GameObject stworzonyItem;
        public static GameObject obrotItemu;
        public static loadDataItemu ldi;

        /// <summary>
        /// wartosc is a signed change, so 50 with -4 gives 46, shown as "46 HP". The blood effect
        /// plays on every call, whatever the sign.
        /// </summary>
        public static void hpGracza(int wartosc)
        {
            hpWartosc = hpWartosc + wartosc;
            efektKrwi.Play("efektKrwiGraczaAnim");
            if (hpWartosc <= 0) // koniec gry
            {
                // At 0 or below, the death camera replaces the game UI, the player script is
                // disabled, and the text shows "0 HP" whatever the exact value.
                mainCharacterCtrl gracz = postacGlowna.GetComponent<mainCharacterCtrl>();
                gracz.cameraDie.SetActive(true);
                gracz.UIGry.SetActive(false);
                gracz.enabled = false;
                // A disabled script keeps its invokes, so the idle regeneration is stopped too.
                gracz.CancelInvoke("regenerateLive");
                hp.text = "0 HP";
                animatorGlownejPostaci.Play("die_anim");
                koniecGryAnim.Play("sciemniaObraz");

                // The level-end handler runs last, after the death UI and animations are set.
                gameCtrl.koniecGryLvl();
            }
            else
            {
                gameCtrl.wlaczDzwiek(9);
                hp.text = hpWartosc.ToString() + " HP";
            }
        }

        /// <summary>
        /// Adds to the in-memory count and saves the total at once, so later price checks read the
        /// new value.
        /// </summary>
        public static void kolekcjaMonet(int wartosc)
        {
            monetyWartosc += wartosc;
            monety.text = "x" + monetyWartosc.ToString();
            PlayerPrefs.SetInt("monety", monetyWartosc);
        }

        /// <summary>
        /// Stores the price for odejmijMonety and enables Buy only when the saved coin count
        /// covers it.
        /// </summary>
        public static void sprawdzCzyMamMonety(int monety)
        {
            ilePotrzebujeMonetDoKupna = monety;
            cenaAmmoText.text = "x" + monety.ToString();

            // An exact match allows the purchase; for example, 50 coins covers a price of 50.
            if (PlayerPrefs.GetInt("monety") < monety)
            {
                buyAmmoBtn.interactable = false;
                buyText.text = "NO\nCASH";
            }
            else
            {
                buyAmmoBtn.interactable = true;
                buyText.text = "BUY";
            }
        }

        /// <summary>
        /// Each recognised name sets its ammo counts to fixed values instead of adding to them.
        /// </summary>
        public static void kupAmmo()
        {
            if (nazwaNabojuDoKupna == "pistolet")
            {
                PlayerPrefs.SetInt("ammoPistolet_m", 20);
                PlayerPrefs.SetInt("ammoPistolet_k", 80);
            }
            else if (nazwaNabojuDoKupna == "shotgun")
            {
                PlayerPrefs.SetInt("ammoShotgun_m", 7);
                PlayerPrefs.SetInt("ammoShotgun_k", 98);
            }
            else if (nazwaNabojuDoKupna == "m16")
            {
                PlayerPrefs.SetInt("ammoM16_m", 30);
                PlayerPrefs.SetInt("ammoM16_k", 90);
            }
            else if (nazwaNabojuDoKupna == "minigun")
            {
                PlayerPrefs.SetInt("ammoMinigun_m", 100);
                PlayerPrefs.SetInt("ammoMinigun_k", 100);
            }
            else if (nazwaNabojuDoKupna == "tesla")
            {
                PlayerPrefs.SetInt("ammoTesla_m", 100);
            }
            else if (nazwaNabojuDoKupna == "trucizna")
            {
                PlayerPrefs.SetInt("0,0,0,0_count", 5);
            }
            else if (nazwaNabojuDoKupna == "miotacz")
            {
                PlayerPrefs.SetInt("ammoMiotacz_m", 10);
            }
            else if (nazwaNabojuDoKupna == "noz")
            {
                PlayerPrefs.SetInt("ammoNoz_m", 10);
            }
            else if (nazwaNabojuDoKupna == "koktajl")
            {
                PlayerPrefs.SetInt("2,2,2,1,0,0_count", 100);
            }
            else if (nazwaNabojuDoKupna == "c4")
            {
                PlayerPrefs.SetInt("ammoC4_m", 100);
            }
            else if (nazwaNabojuDoKupna == "granat")
            {
                PlayerPrefs.SetInt("ammoGranat_m", 100);
            }
            else if (nazwaNabojuDoKupna == "bazooka")
            {
                PlayerPrefs.SetInt("ammoBazooka_m", 100);
            }
            else
            {
                // An unknown name returns before any coins are taken or a weapon is set.
                return;
            }
            // The price deducted is the one stored by the last sprawdzCzyMamMonety call.
            odejmijMonety();
            gameCtrl.ustawBron(nazwaNabojuDoKupna);
        }

        public static void odejmijMonety()
        {
            // Works from the saved value rather than monetyWartosc; for example, 120 saved with a
            // price of 50 leaves 70, which is saved and shown as "x70".
            int monetyOdejmij = PlayerPrefs.GetInt("monety") - ilePotrzebujeMonetDoKupna;
            PlayerPrefs.SetInt("monety", monetyOdejmij);
            monety.text = "x" + monetyOdejmij.ToString();
        }
    }
}
