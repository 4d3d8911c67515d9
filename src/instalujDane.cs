/*
 * Sets up each level scene: on Start it copies the inspector's scene references and limits into
 * the shared globalData.dane object, resets the per-level counters and seeds PlayerPrefs with
 * starting coins, ammo and blocks when the keys are missing. Start then loads item prefabs from
 * Resources, equips the bare hand and runs a coroutine that rebuilds the item grid from the saved
 * "_count" keys. UI buttons call the public methods to pick weapons, play sounds and forward coin
 * and ammo purchases to globalData.dane. The weapon choice is kept in
 * globalData.dane.nazwaAktualnejBroni and shown through the ammo text and sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class instalujDane : MonoBehaviour {
    
    public AudioSource zrodloDzwieku;

    public AudioClip[] wszystkieDzwieki;
    /// <summary>
    /// Inspector entries are kept, and Start appends the prefabs loaded from Resources, so the grid
    /// is built from both.
    /// </summary>
    public List<GameObject> itemy = new List<GameObject>();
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

    public GameObject tabelaWyboruBroni;
    public GameObject tabelaSklepu;
     public Transform wszystkieBronieGracza;

    public Animator animatorGlownejPostaci;
    public GameObject postacGlowna;
    
    public Text hp;
    public Text monety;
    public Button buyAmmoBtn;
    public Text buyAmmoTxt;
    public Text cenaAmmoText;
    public Text ammoCount;
    public Image ammoImg;
    public Sprite[] ammoSprite;

    public Animator efektKrwiAnim;
    public Animator koniecGry;

    /// <summary>
    /// Assigned in Start, not Awake, so it stays null for any script that reads it before this
    /// Start has run.
    /// </summary>
    public static instalujDane getInstance;
    
    public Transform tabelaItemow1; 
    public Transform tabelaItemow2; 
    public Transform tabelaItemow3;
    public Transform tabelaItemowDolna; 
    public GameObject obrotItemu;
    /// <summary>
    /// Scratch array reused for each Resources.LoadAll call before its contents are appended to
    /// itemy.
    /// </summary>
    private GameObject[] zaladowaneItemy;

    private void Start()
    {   
        getInstance = this;
        //ograniczenie maksymalnej ilości klatek do 60 fps
        Application.targetFrameRate = 60; 
        // The weapon name is cleared here, and ustawBron at the end of Start sets it to "dlon".
        globalData.dane.nazwaAktualnejBroni = null;
        globalData.dane.hpWartosc = 500;
        globalData.dane.animatorGlownejPostaci = animatorGlownejPostaci;
        globalData.dane.glowneZrodloDzwieku = zrodloDzwieku;
        globalData.dane.postacGlowna = postacGlowna;
        globalData.dane.hp = hp;
        globalData.dane.monety = monety;
        globalData.dane.gameCtrl = this;
        globalData.dane.buyAmmoBtn = buyAmmoBtn;
        globalData.dane.buyText = buyAmmoTxt;
        globalData.dane.cenaAmmoText = cenaAmmoText;
        globalData.dane.ammoCount = ammoCount;
        globalData.dane.efektKrwi = efektKrwiAnim;
        globalData.dane.koniecGryAnim = koniecGry;
        globalData.dane.tabelaItemow = tabelaItemow1;
        globalData.dane.tabelaItemow2 = tabelaItemow2;
        globalData.dane.tabelaItemowDolna = tabelaItemowDolna;
        globalData.dane.obrotItemu = obrotItemu;
        globalData.dane.funkcjaPoziomow = new globalData.poziomy();
        globalData.dane.liczbaPunktow = 0;

        globalData.dane.maxIloscZombie = maxIloscMCSkins;
        globalData.dane.maxIloscCzolgow = maxIloscCzolgow;
        globalData.dane.maxIloscHelikopterow = maxIloscHelikopterow;
        globalData.dane.maxIloscBombowcow = maxIloscBombowcow;
        globalData.dane.maxIloscWyrzutni = maxIloscWyrzutni;

        globalData.dane.aktualnaIloscZolnierzy = 0;
        globalData.dane.aktualnaIloscZombie = 0;
        globalData.dane.aktualnaIloscPolicji = 0;
        globalData.dane.aktualnaIloscTerrorystow = 0;
        globalData.dane.aktualnaIloscCzolgow = 0;
        globalData.dane.aktualnaIloscHelikopterow = 0;
        globalData.dane.aktualnaIloscBombowcow = 0;
        globalData.dane.aktualnaIloscWyrzutni = 0;

        globalData.dane.ponizejPowierzchni = ponizejPowierchni;
        globalData.dane.wszystkieDzwieki = wszystkieDzwieki;

        // The "monety" key marks whether the save has been seeded: when it is missing, 1000 coins
        // and the starting ammo are written, with "_m" keys for the magazine and "_k" keys for the
        // reserve shown by ustawBron.
        if(PlayerPrefs.HasKey("monety")){
            globalData.dane.monetyWartosc = PlayerPrefs.GetInt("monety");
            globalData.dane.monety.text = "x" + globalData.dane.monetyWartosc.ToString();
        } else {
            PlayerPrefs.SetInt("monety", 1000);
            globalData.dane.monetyWartosc = PlayerPrefs.GetInt("monety");
            globalData.dane.monety.text = "x" + globalData.dane.monetyWartosc.ToString();

            //ammo 
            PlayerPrefs.SetInt("ammoPistolet_m", 20);
            PlayerPrefs.SetInt("ammoPistolet_k", 80);
            PlayerPrefs.SetInt("ammoShotgun_m", 7);
            PlayerPrefs.SetInt("ammoShotgun_k", 98);
            PlayerPrefs.SetInt("ammoM16_m", 30);
            PlayerPrefs.SetInt("ammoM16_k", 90);
            PlayerPrefs.SetInt("ammoMinigun_m", 100);
            PlayerPrefs.SetInt("ammoMinigun_k", 100);
            PlayerPrefs.SetInt("ammoTesla_m", 100);

            PlayerPrefs.SetInt("0,0,0,0_count", 0);
            PlayerPrefs.SetInt("ammoMiotacz_m", 10);

            PlayerPrefs.SetInt("ammoNoz_m", 1);

            PlayerPrefs.SetInt("ammoKoktajl_m", 100);

            PlayerPrefs.SetInt("ammoC4_m", 100);
            PlayerPrefs.SetInt("ammoGranat_m", 100);
            PlayerPrefs.SetInt("ammoBazooka_m", 100);
        }

        // Folder order fixes list order, so table blocks come before "items" prefabs, and that
        // order decides which grid slot each one fills.
        zaladowaneItemy = Resources.LoadAll<GameObject>("szescianyDoTabeli");
        itemy.AddRange(zaladowaneItemy);
        zaladowaneItemy = Resources.LoadAll<GameObject>("items");
        itemy.AddRange(zaladowaneItemy);


        // Runs independently of the coin check above: it sets level 1 and removes any "_count" key
        // for every loaded item, since each is written as 0 and then deleted because it equals 0,
        // before granting 5 "c_kamien_klocek" blocks.
        if(!PlayerPrefs.HasKey("firstRun"))
        {
            PlayerPrefs.SetInt("lvl", 1);

            foreach(var item in itemy){
                PlayerPrefs.SetInt(item.name + "_count", 0);
                if(PlayerPrefs.GetInt(item.name + "_count") == 0)
                {
                    PlayerPrefs.DeleteKey(item.name + "_count");
                }
            }
            //startowe bloki podczas pierwszego uruchomienia
            PlayerPrefs.SetInt("c_kamien_klocek_count", 5);
            //firstRun true
            PlayerPrefs.SetInt("firstRun", 1);
        }

        // Equips the hand before the grid is built, so the ammo text starts as "∞".
        ustawBron("dlon");

        StartCoroutine("zaktualizujItemy");
    }
    /// <summary>
    /// Clears the old item objects from both tables, waits for the end of the frame, then puts one
    /// instance of each item with a "_count" key into the first empty slot of tabelaItemow2, so
    /// calling it again redraws the grid from the saved state.
    /// </summary>
    public IEnumerator zaktualizujItemy()
    {   
        //usuwanie stworzonych wcześniej itemów z tabel
        for(var a = 0; a < tabelaItemow2.childCount; a++){
             // In tabelaItemow2 each slot holds the item as the first child of its first child, so
             // an occupied slot has that child removed.
             if(tabelaItemow2.GetChild(a).GetChild(0).childCount >= 1){
                 Destroy(tabelaItemow2.GetChild(a).GetChild(0).GetChild(0).gameObject);
             }
        }
        for(var a = 0; a < tabelaItemowDolna.childCount; a++){
             // In the bottom bar the item sits at child index 1 of the slot's first child, so it
             // is removed only when more than one child exists.
             if(tabelaItemowDolna.GetChild(a).GetChild(0).childCount > 1){
                 Destroy(tabelaItemowDolna.GetChild(a).GetChild(0).GetChild(1).gameObject);
             }
        }
        
        // Destroy only takes effect at the end of the frame; without this wait the childCount == 0
        // check below would still see the old items and skip those slots.
        yield return new WaitForEndOfFrame();
        //tworzenie itemów w tabeli
        for(var i = 0; i < itemy.Count; i++){
            if(PlayerPrefs.HasKey(itemy[i].name + "_count"))
            {
                GameObject stworzonyItem = Instantiate(itemy[i], Vector3.zero, Quaternion.identity);

                for(int a = 0; a < tabelaItemow2.childCount; a++){
                    if(tabelaItemow2.GetChild(a).GetChild(0).childCount == 0){
                        //rodzic
                        stworzonyItem.transform.SetParent(tabelaItemow2.GetChild(a).GetChild(0));
                        //pozycja
                        stworzonyItem.transform.localPosition = Vector3.zero;
                        //rozmiar
                        stworzonyItem.transform.localScale = new Vector3 (2,2);
                        //nazwa
                            if(stworzonyItem.name.Contains("(Clone)")){
                                // Strips the 7-character "(Clone)" suffix so the name matches the
                                // prefab name, e.g. "c_kamien_klocek(Clone)" becomes
                                // "c_kamien_klocek", which is what the "_count" keys and the name
                                // switch in ustawBronZDolnegoInterfejsu compare against.
                                stworzonyItem.name = stworzonyItem.name.Remove(stworzonyItem.name.Length - 7, 7);
                            }
                        break;
                    }
                }
            }
        }


    }
    public void wlaczDzwiek(int cyfra)
    {
        // The index must be within wszystkieDzwieki; PlayOneShot lets the clip overlap sounds
        // already playing on the same source.
        zrodloDzwieku.PlayOneShot(wszystkieDzwieki[cyfra], 1.0f);
    }

    public void wylaczTabeleWyboruBroni(){
        // Hides the table after a 0.15 s delay; Invoke finds the target by its name string, so
        // renaming wylaczTabeleWyboruBroni2 breaks the call without a compile error.
        Invoke("wylaczTabeleWyboruBroni2", 0.15f);
    }

    void wylaczTabeleWyboruBroni2(){
        tabelaWyboruBroni.SetActive(false);
    }
    //wyłączenie dzwięku
    public void zatrzymajDzwiek()
    {
        zrodloDzwieku.Stop();
    }
    

    /// <summary>
    /// t is a bottom-bar slot whose child 1 is the placed item, the same index that
    /// zaktualizujItemy clears; the item's name picks the weapon, and an unknown name or an empty
    /// slot falls back to the hand.
    /// </summary>
    public void ustawBronZDolnegoInterfejsu(Transform t){
        if(t.childCount > 1){
            switch(t.GetChild(1).name){
                case "1,1,1,1,1":
                    ustawBron("topor");
                    break;
                case "0,0,0,0,1,1":
                    ustawBron("trucizna");
                    break;
                case "item_kamien_klocek":
                    ustawBron("noz");
                    break;
                case "1,1,1,1,0,0":
                    ustawBron("pila");
                    break;
                case "0,0,0,0,0,0":
                    ustawBron("katana");
                    break;
                case "2,2,2,1,0,0":
                    ustawBron("koktajl");
                    break;
                default:
                    ustawBron("dlon");
                    break;
            }
        } else {
            ustawBron("dlon");
        }
       
    }
  //ustawienie broni bohatera
    public void ustawBron(string bron)
    {

        // Turns off every weapon object first, so after this method at most the chosen one is
        // active.
        foreach(Transform bro in wszystkieBronieGracza)
        {
            bro.gameObject.SetActive(false);
        }
        
        globalData.dane.nazwaAktualnejBroni = bron;

        // The hand returns here, before the lookup below, so no weapon child named "dlon" is
        // needed and efektBroni keeps its earlier value.
        if(bron == "dlon"){
            ammoCount.text = "∞";
            return;
        } else if(bron == "pistolet"){//ammo
            ammoImg.sprite = ammoSprite[0];
            // Shown as magazine/reserve, e.g. "20/80" for a freshly seeded pistol.
            ammoCount.text = PlayerPrefs.GetInt("ammoPistolet_m").ToString() + "/" + PlayerPrefs.GetInt("ammoPistolet_k").ToString();
        } else if(bron == "shotgun"){
            ammoImg.sprite = ammoSprite[1];
            ammoCount.text = PlayerPrefs.GetInt("ammoShotgun_m").ToString() + "/" + PlayerPrefs.GetInt("ammoShotgun_k").ToString();
        } else if(bron == "m16"){
            ammoImg.sprite = ammoSprite[2];
            ammoCount.text = PlayerPrefs.GetInt("ammoM16_m").ToString() + "/" + PlayerPrefs.GetInt("ammoM16_k").ToString();
        } else if(bron == "minigun"){
            ammoImg.sprite = ammoSprite[3];
            ammoCount.text = PlayerPrefs.GetInt("ammoMinigun_m").ToString() + "/" + PlayerPrefs.GetInt("ammoMinigun_k").ToString();
        } else if(bron == "tesla"){
            ammoImg.sprite = ammoSprite[4];
            // Weapons with only an "_m" key show a single number.
            ammoCount.text = PlayerPrefs.GetInt("ammoTesla_m").ToString();
        } else if(bron == "topor"){
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[5];
        } else if(bron == "trucizna"){
            ammoImg.sprite = ammoSprite[6];
            ammoCount.text = PlayerPrefs.GetInt("0,0,0,0_count").ToString();
        } else if(bron == "miotacz"){
            ammoImg.sprite = ammoSprite[7];
            ammoCount.text = PlayerPrefs.GetInt("ammoMiotacz_m").ToString();
        } else if(bron == "noz"){
            ammoImg.sprite = ammoSprite[8];
            ammoCount.text = PlayerPrefs.GetInt("ammoNoz_m").ToString();
        } else if(bron == "pila"){
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[9];
        } else if(bron == "koktajl"){
            ammoImg.sprite = ammoSprite[10];
            // Shows the crafted cocktails, the count its throws spend.
            ammoCount.text = PlayerPrefs.GetInt("2,2,2,1,0,0_count").ToString();
        } else if(bron == "katana"){
            ammoCount.text = "∞";
            ammoImg.sprite = ammoSprite[11];
        } else if(bron == "c4"){
            ammoImg.sprite = ammoSprite[12];
            ammoCount.text = PlayerPrefs.GetInt("ammoC4_m").ToString();
        } else if(bron == "granat"){
            ammoImg.sprite = ammoSprite[13];
            ammoCount.text = PlayerPrefs.GetInt("ammoGranat_m").ToString();
        } else if(bron == "bazooka"){
            ammoImg.sprite = ammoSprite[14];
            ammoCount.text = PlayerPrefs.GetInt("ammoBazooka_m").ToString();
        }

        // Find searches only direct children of wszystkieBronieGracza, so every weapon name
        // reaching this line needs a child with exactly that name, or .gameObject throws a
        // NullReferenceException; a name missing from the chain above leaves the ammo display
        // unchanged but still gets here.
        GameObject wybranaBron = wszystkieBronieGracza.Find(bron).gameObject;

        wybranaBron.SetActive(true);

        if(wybranaBron.transform.childCount != 0){
            // The weapon's effect is the ParticleSystem on its first child; when that child has no
            // such component, GetComponent yields null.
            globalData.dane.efektBroni = wybranaBron.transform.GetChild(0).GetComponent<ParticleSystem>();
        } else {
            globalData.dane.efektBroni = null;
        }
    }

    public void sprawdzCzyGraczMaWystarczajacoDuzoMonet(int monety)
    {
        // Passes the price straight to globalData.dane.sprawdzCzyMamMonety; this method does no
        // checking itself.
        globalData.dane.sprawdzCzyMamMonety(monety);
    }

    public void amunicjeDoJakiejBroniChceKupic(string nazwa)
    {
        // Only records which ammo is chosen, on the shared data; nothing is bought here.
        globalData.dane.nazwaNabojuDoKupna = nazwa;
    }

    public void kupAmmo(){
        // Forwards to globalData.dane.kupAmmo with no argument, so the purchase depends on
        // whatever ammo name was last stored by amunicjeDoJakiejBroniChceKupic.
        globalData.dane.kupAmmo();
    }

    public void koniecGryLvl()
    {
        // The 2-second delay lets the end-of-game animation play before the reload; like the table
        // above, it is invoked by name.
        Invoke("resetujLvl", 2.0f);
    }

    public void resetujLvl(){
        // Loads build index 0, not the active scene, so this returns to the first scene in the
        // build list; Start then runs again and resets the counters.
        SceneManager.LoadScene(0); //zresetowanie poziomu
    }
}
