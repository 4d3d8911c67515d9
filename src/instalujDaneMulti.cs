/*
 * Sets up the multiplayer HUD and inventory from PlayerPrefs and switches which weapon is visible.
 * Start seeds coins and ammo on a first launch. It then loads item prefabs from Resources and
 * places each one that still has a saved count into the first empty slot of one of two tables.
 * ustawBron hides every child of wszystkieBronieGracza, shows the named one and refreshes the ammo
 * label. That same name is sent through Photon so remote copies show the same weapon. A purchase
 * takes three calls: the shop passes a weapon name and a price, then kupAmmo refills the stock,
 * subtracts the price and runs ustawBron again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class instalujDaneMulti : MonoBehaviour
{
    /// <summary>
    /// Holds the name of a child of wszystkieBronieGracza. ustawBron sets it locally and
    /// OnPhotonSerializeView sends or overwrites it, so it must match a child's name exactly.
    /// </summary>
    public string nazwaWybranejBroni;

    public AudioSource zrodloDzwieku;

    /// <summary>
    /// wlaczDzwiek indexes this array directly, so callers pass a position in it.
    /// </summary>
    public AudioClip[] wszystkieDzwieki;

    public GameObject tabelaWyboruBroni;
    public GameObject tabelaSklepu;


    public Transform wszystkieBronieGracza;
    public Animator animatorGlownejPostaci;
    public GameObject postacGlowna;

    public GameObject chat;
    public Text hp;
    public Text monety;
    public Button buyAmmoBtn;
    public Text buyAmmoTxt;
    public Text buyText;

    public Text cenaAmmoText;
    public Text ammoCount;
    public Image ammoImg;
    /// <summary>
    /// ustawBron indexes this from 0 to 14, one sprite per weapon in the order of its branches.
    /// dlon and any name without a branch keep whatever sprite was shown before.
    /// </summary>
    public Sprite[] ammoSprite;

    public Animator efektKrwiAnim;
    public Animator koniecGry;

    public Transform tabelaItemow1, tabelaItemow2, tabelaItemow3, tabelaItemowDolna;

    /// <summary>
    /// This list is public, so the prefabs loaded in Start are appended after any entries set in
    /// the Inspector.
    /// </summary>
    public List<GameObject> itemy = new List<GameObject>();
    /// <summary>
    /// Set by amunicjeDoJakiejBroniChceKupic and read by kupAmmo to pick which keys to refill.
    /// </summary>
    private string nazwaNabojuDoKupna;
    /// <summary>
    /// Holds the price last passed to sprawdzCzyGraczMaWystarczajacoDuzoMonet; odejmijMonety
    /// subtracts exactly this value.
    /// </summary>
    private int ilePotrzebujeMonetDoKupna;
    private GameObject[] zaladowaneItemy;

    //ustawienia ile może na mapie pojawić sie obiektów
    [Header("Ustawienia ile max postaci może pojawić się na planszy w jednym czasie.")]
    public int maxIloscMCSkins = 5;
    public int maxIloscCzolgow = 5;
    public int maxIloscHelikopterow = 5;
    public int maxIloscBombowcow = 5;
    public int maxIloscWyrzutni = 5;

    [Header("Liczba pkt potrzebna do ukończenia tego poziomu")]
    public int liczbaPkt = 10;

    [Header("Gdy gracz osiągnie wartość pozycji Y poniżej tej wartości, to nastąpi koniec gry.")]
    public float ponizejPowierchni = -10f;

    void Start()
    {
        // A missing coins key counts as a first launch: coins start at 1000, and every weapon's
        // ammo keys get the same values kupAmmo writes on a purchase.
        if (PlayerPrefs.HasKey("monety"))
        {
            globalData.dane.monetyWartosc = PlayerPrefs.GetInt("monety");
            monety.text = "x" + globalData.dane.monetyWartosc.ToString();
        }
        else
        {
            PlayerPrefs.SetInt("monety", 1000);
            globalData.dane.monetyWartosc = PlayerPrefs.GetInt("monety");
            monety.text = "x" + globalData.dane.monetyWartosc.ToString();

            // ustawBron shows weapons that have both an _m and a _k key as m/k, here 20/80; the
            // remaining weapons have a single _m value.
            PlayerPrefs.SetInt("ammoPistolet_m", 20);
            PlayerPrefs.SetInt("ammoPistolet_k", 80);

            PlayerPrefs.SetInt("ammoShotgun_m", 7);
            PlayerPrefs.SetInt("ammoShotgun_k", 98);

            PlayerPrefs.SetInt("ammoM16_m", 30);
            PlayerPrefs.SetInt("ammoM16_k", 90);

            PlayerPrefs.SetInt("ammoMinigun_m", 100);
            PlayerPrefs.SetInt("ammoMinigun_k", 100);

            PlayerPrefs.SetInt("ammoTesla_m", 100);
            PlayerPrefs.SetInt("ammoTrucizna_m", 100);
            PlayerPrefs.SetInt("ammoMiotacz_m", 10);
            PlayerPrefs.SetInt("ammoNoz_m", 10);
            PlayerPrefs.SetInt("ammoKoktajl_m", 100);
            PlayerPrefs.SetInt("ammoC4_m", 100);
            PlayerPrefs.SetInt("ammoGranat_m", 100);
            PlayerPrefs.SetInt("ammoBazooka_m", 100);
        }

        //itemy, które gracz "widzi"
        zaladowaneItemy = Resources.LoadAll<GameObject>("szescianyDoTabeli");
        itemy.AddRange(zaladowaneItemy);

        // firstRun is separate from the coins key, so each loaded item gets a count of 500 exactly
        // once, even when coins were already saved.
        if (!PlayerPrefs.HasKey("firstRun"))
        {
            foreach (GameObject item in itemy)
            {
                PlayerPrefs.SetInt(item.name + "_count", 500);
            }
            PlayerPrefs.SetInt("firstRun", 1);
        }

        // Only items whose count key still exists are instantiated. loadDataItemu deletes a key
        // once its count reaches zero.
        for (int j = 0; j < itemy.Count; j++)
        {
            if (PlayerPrefs.HasKey(itemy[j].name + "_count"))
            {
                GameObject item = Instantiate(itemy[j], Vector3.zero, Quaternion.identity);
                // Items with a tag containing klocek go to tabelaItemow2 and all others to
                // tabelaItemow1. In each row, the first child is the slot holder. The first holder
                // with no children takes the item at its origin at double scale. If every slot is
                // full, the instance stays unparented at the world origin.
                if (item.tag.Contains("klocek"))
                {
                    for (int r = 0; r < tabelaItemow2.childCount; r++)
                    {
                        if (tabelaItemow2.GetChild(r).GetChild(0).childCount == 0)
                        {
                            item.transform.SetParent(tabelaItemow2.GetChild(r).GetChild(0));
                            item.transform.localPosition = Vector3.zero;
                            item.transform.localScale = new Vector3(2f, 2f);
                            break;
                        }
                    }
                }
                else
                {
                    for (int r = 0; r < tabelaItemow1.childCount; r++)
                    {
                        if (tabelaItemow1.GetChild(r).GetChild(0).childCount == 0)
                        {
                            item.transform.SetParent(tabelaItemow1.GetChild(r).GetChild(0));
                            item.transform.localPosition = Vector3.zero;
                            item.transform.localScale = new Vector3(2f, 2f);
                            break;
                        }
                    }
                }
            }
        }
    }

    //wysyła nazwę wybranej broni
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Photon calls this on both ends: the owner writes the current weapon name, and each
        // remote copy reads it into the same field.
        if (stream.isWriting)
        {
            stream.Serialize(ref nazwaWybranejBroni);
        }
        else
        {
            // After reading, the remote copy repeats only the visibility step of ustawBron,
            // leaving the HUD alone. It hides all weapons, then looks up the received name among
            // the direct children and shows that one.
            stream.Serialize(ref nazwaWybranejBroni);

            //chowamy wszystkie bronie
            foreach (Transform w in wszystkieBronieGracza)
            {
                w.gameObject.SetActive(false);
            }

            //wyszukujemy broń, której mamy używać
            GameObject bron = wszystkieBronieGracza.Find(nazwaWybranejBroni).gameObject;
            bron.SetActive(true);
        }
    }

    //włącza dzwięki (kroki, uderzenie itd.)
    public void wlaczDzwiek(int cyfra)
    {
        // Plays at full volume on top of anything already playing on this source; zatrzymajDzwiek
        // stops all of it at once.
        zrodloDzwieku.PlayOneShot(wszystkieDzwieki[cyfra], 1f);
    }

    //wyłącza tabelę wyboru broni
    public void wylaczTabeleWyboruBroni()
    {
        // Invoke hides the table 0.15 s later and finds its target by string name, so renaming
        // wylaczTabeleWyboruBroni2 stops this from working.
        Invoke("wylaczTabeleWyboruBroni2", 0.15f);
    }

    private void wylaczTabeleWyboruBroni2()
    {
        tabelaWyboruBroni.SetActive(false);
        chat.SetActive(true);
    }

    //zatrzymuje dzwięk
    public void zatrzymajDzwiek()
    {
        zrodloDzwieku.Stop();
    }

    //ustawia daną broń, a każda inna jest schowana
    public void ustawBron(string bron)      //sa metody dla przycisków, stąd void (public)
    {
        //chowamy wszystkie bronie
        foreach (Transform w in wszystkieBronieGracza)
        {
            w.gameObject.SetActive(false);
        }
        // The value set here is what the Photon stream sends to other players on its next write.
        nazwaWybranejBroni = bron;		//ważne

        // The bare hand shows an infinity sign and is shown like any other weapon.
        if (bron == "dlon")
        {
            ammoCount.text = "∞";
        }
        else if (bron == "pistolet")
        {
            // Each branch pairs a fixed sprite index with the PlayerPrefs keys for that weapon.
            // For example, m16 with 30 and 90 saved shows 30/90.
            ammoImg.sprite = ammoSprite[0];
            ammoCount.text = PlayerPrefs.GetInt("ammoPistolet_m").ToString() + "/" + PlayerPrefs.GetInt("ammoPistolet_k").ToString();
        }
        else if (bron == "shotgun")
        {
            ammoImg.sprite = ammoSprite[1];
            ammoCount.text = PlayerPrefs.GetInt("ammoShotgun_m").ToString() + "/" + PlayerPrefs.GetInt("ammoShotgun_k").ToString();
        }
        else if (bron == "m16")
        {
            ammoImg.sprite = ammoSprite[2];
            ammoCount.text = PlayerPrefs.GetInt("ammoM16_m").ToString() + "/" + PlayerPrefs.GetInt("ammoM16_k").ToString();

        }
        else if (bron == "minigun")
        {
            ammoImg.sprite = ammoSprite[3];
            ammoCount.text = PlayerPrefs.GetInt("ammoMinigun_m").ToString() + "/" + PlayerPrefs.GetInt("ammoMinigun_k").ToString();

        }
        else if (bron == "tesla")
        {
            ammoImg.sprite = ammoSprite[4];
            ammoCount.text = PlayerPrefs.GetInt("ammoTesla_m").ToString();

        }
        else if (bron == "topor")
        {
            // topor, pila and katana show an infinity sign like dlon, but unlike dlon each also
            // sets its own sprite.
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[5];
        }
        else if (bron == "trucizna")
        {
            ammoImg.sprite = ammoSprite[6];
            ammoCount.text = PlayerPrefs.GetInt("ammoTrucizna_m").ToString();
        }
        else if (bron == "miotacz")
        {
            ammoImg.sprite = ammoSprite[7];
            ammoCount.text = PlayerPrefs.GetInt("ammoMiotacz_m").ToString();
        }
        else if (bron == "noz")
        {
            ammoImg.sprite = ammoSprite[8];
            ammoCount.text = PlayerPrefs.GetInt("ammoNoz_m").ToString();
        }
        else if (bron == "pila")
        {
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[9];
        }
        else if (bron == "koktajl")
        {
            ammoImg.sprite = ammoSprite[10];
            ammoCount.text = PlayerPrefs.GetInt("ammoKoktajl_m").ToString();
        }
        else if (bron == "katana")
        {
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[11];
        }
        else if (bron == "c4")
        {
            ammoImg.sprite = ammoSprite[12];
            ammoCount.text = PlayerPrefs.GetInt("ammoC4_m").ToString();
        }
        else if (bron == "granat")
        {
            ammoImg.sprite = ammoSprite[13];
            ammoCount.text = PlayerPrefs.GetInt("ammoGranat_m").ToString();
        }
        else if (bron == "bazooka")
        {
            ammoImg.sprite = ammoSprite[14];
            ammoCount.text = PlayerPrefs.GetInt("ammoBazooka_m").ToString();
        }

        //wyszukujemy broń, której mamy używać
        GameObject wybranaBron = wszystkieBronieGracza.Find(bron).gameObject;
        wybranaBron.SetActive(true);
        // If the weapon has children, the first one's ParticleSystem is stored in
        // globalData.dane.efektBroni. A weapon with no children sets it to null, so the previous
        // weapon's effect is not kept.
        if (wybranaBron.transform.childCount != 0)
        {
            globalData.dane.efektBroni = wybranaBron.transform.GetChild(0).GetComponent<ParticleSystem>();
        }
        else
        {
            globalData.dane.efektBroni = null;
        }
    }

    /// <summary>
    /// Stores the price for odejmijMonety and shows it. The buy button is enabled only if the saved
    /// coins cover the price: with 80 coins and a price of 100 it is disabled and reads NO CASH,
    /// while exactly 100 coins allows BUY.
    /// </summary>
    public void sprawdzCzyGraczMaWystarczajacoDuzoMonet(int monety)
    {
        ilePotrzebujeMonetDoKupna = monety;
        cenaAmmoText.text = "x" + monety.ToString();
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

    public void amunicjeDoJakiejBroniChceKupic(string nazwa)
    {
        nazwaNabojuDoKupna = nazwa;
    }

    /// <summary>
    /// Refills rather than adds: the chosen weapon's keys are overwritten with the starting values
    /// from Start, so buying pistolet ammo with 5/10 left gives 20/80. A name with no branch
    /// returns before any coins are taken. Otherwise the stored price is subtracted, and ustawBron
    /// refreshes the HUD and makes the purchased weapon the active one.
    /// </summary>
    public void kupAmmo()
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
            PlayerPrefs.SetInt("ammoTrucizna_m", 100);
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
            PlayerPrefs.SetInt("ammoKoktajl_m", 100);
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
            return;
        }

        odejmijMonety();
        ustawBron(nazwaNabojuDoKupna);
    }

    /// <summary>
    /// Waits 2 s, then resetujLvl loads the stats scene; Invoke finds resetujLvl by its string
    /// name.
    /// </summary>
    public void koniecGryLvl()
    {
        Invoke("resetujLvl", 2f);
    }

    public void resetujLvl()
    {
        SceneManager.LoadScene("stats");
    }

    private void odejmijMonety()
    {
        // Works from the coins saved in PlayerPrefs: 1000 coins minus a price of 300 saves 700 and
        // shows x700. Only PlayerPrefs and the label change here, not
        // globalData.dane.monetyWartosc.
        int aktualneMonety = PlayerPrefs.GetInt("monety");
        aktualneMonety -= ilePotrzebujeMonetDoKupna;
        PlayerPrefs.SetInt("monety", aktualneMonety);
        monety.text = "x" + aktualneMonety.ToString();
    }



}
