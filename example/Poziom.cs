// The single-player level as its scene holds it, built from blank placeholders (objects with the
// components, tags, layers, names and children the game's code looks up), and the prefabs the game
// loads from Resources. The host's part only: objects, components and field wiring, no game logic.
// Prefabs the scene refers to (meat, enemies, thrown objects, trees...) are registered under
// "prefabs/<name>", a folder the game never loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the single-player level as a tree of placeholder GameObjects, and registers the
/// placeholders the game loads from Resources. Uruchom resets the host, writes the saved ints, runs
/// Zasoby, registers scenes 0 and 1 (both build through Zbuduj) and loads scene 0. Zbuduj runs
/// Buduj inside Host.Build and only then stores the result in the static Ostatni. Buduj first
/// fetches or builds the scene's prefabs through Prefab, which looks under "prefabs/&lt;name&gt;"
/// before building, so a second build reuses what the first registered. It then builds the player,
/// camera, HUD, game controller, world, family, pet and enemies, wiring their fields together.
/// Button and toggle listeners read fields such as gra, ognisko and postac when they fire, so those
/// fields can be assigned further down the build.
/// </summary>
public class Poziom
{
    /// <summary>The level built last (a scene loaded by the host builds one).</summary>
    public static Poziom Ostatni;

    // the player, the camera
    public GameObject gracz, kameraSmierci, deszcz;
    public mainCharacterCtrl postac;
    public strzelajZbroni strzelanie;
    public Transform bronie, pktWystrzalu, pktRzutu;
    /// <summary>
    /// The four character models under the player, all inactive; modele[0]'s Animator is the one
    /// handed to the game controller.
    /// </summary>
    public GameObject[] modele;
    public Camera kamera;
    // the game controller and the HUD
    public instalujDane gra;
    public GameObject UIGry, strzelanieUI, skok, tabelaWyboruBroni, sklep;
    public Text hp, monety, amunicja, info, cenaAmmo, kupTekst;
    public Button kup;
    public lvlExpCoins poziomGracza;
    public eatingAndDrinking glod;
    // the inventory: tabela holds strona_1, strona_2 and the crafting table; the bottom bar
    public GameObject tabela, dolnaTabela;
    public Transform strona_1, strona_2, wszystkieItemy, wynikCraftingu;
    /// <summary>
    /// The six Toggles of the bottom bar; the same array is handed to tworzenieSwiata as its
    /// toggles.
    /// </summary>
    public Toggle[] sloty;
    public Button inwentarz, stworz;
    public craftingSystem crafting;
    public panelObrotu obrot;
    public tworzenieSwiata tworzenie;
    public GameObject panelJedzenia;
    // the fireplace (jedzenie: the meat button, its panel with zjedz and upusc) and the family
    public fireplaceCtrl ognisko;
    public Button jedzenie, zjedz, upusc;
    public GameObject panelMiesa, infoPanel;
    public wifeAndSonCtrl zona, syn;
    public triceratopsFamilyCtrl pupil;
    // the world
    public GameObject teren, swiat, woda, owoc, drzewo, kwiatek, deska;
    /// <summary>
    /// Only the two stones Buduj places directly; stone pickups made with Znajdzka are not added
    /// here.
    /// </summary>
    public List<GameObject> kamienie = new List<GameObject>();
    public enemyCtrlSingle dinozaur;
    public attackFamilyCtrl dinozaury;
    public skalaCtrl skala;
    public fishCtrl ryba;
    public dayNight dzienNoc;
    public takeArest odpoczynek;
    public spawnPoint spawn;
    public tutorialCtrl tutorial;
    // prefabs the scene refers to
    public GameObject mieso, kamien, dinoPrefab, zombie, wazka, pterodaktyl, jaskiniowiec;

    /// <summary>
    /// Each name becomes an inactive child of the player's "bronie" transform, in this order, so a
    /// weapon's child index is its position here ("dlon" 0, "granat" 14, "bazooka" 15).
    /// </summary>
    static readonly string[] Bronie = { "dlon", "pistolet", "shotgun", "m16", "minigun", "tesla", "topor", "trucizna",
        "miotacz", "noz", "pila", "koktajl", "katana", "c4", "granat", "bazooka" };
    /// <summary>
    /// The subset of Bronie whose weapon object gets an "efekt" child with a ParticleSystem.
    /// </summary>
    static readonly string[] Palne = { "pistolet", "shotgun", "m16", "minigun", "tesla", "miotacz" };
    /// <summary>
    /// Each name gets a table tile, a placed block under "szesciany/" and a pickup under
    /// "szescianyDoZebrania/"; the one containing "nasiona" also gets a roslinaCtrl.
    /// </summary>
    static readonly string[] Bloki = { "c_kamien_klocek", "c_drewno_klocek", "c_nasiona_klocek", "c_zloto_klocek", "c_stol_obrot" };
    /// <summary>
    /// Always used wrapped as "c_kolor_&lt;name&gt;_klocek", for example "zolty" becomes
    /// "c_kolor_zolty_klocek", and then handled exactly like Bloki.
    /// </summary>
    static readonly string[] Kolory = { "zolty", "zielony", "niebieski", "fioletowy", "czerwony", "czarny_z_dodatkiem" };
    /// <summary>
    /// Registered as fruit under "owoce/&lt;name&gt;", tagged "food".
    /// </summary>
    static readonly string[] Owoce = { "1. banan_owoc", "2. gruszka_owoc", "3. jablko_owoc", "4. kiwi_owoc", "5. pomarancz_owoc", "6. sliwka_owoc" };

    /// <summary>Builds the level (inside Host.Build; the scene is awoken when the outermost build
    /// returns). Poziom.Zasoby must be registered for it to run.</summary>
    public static Poziom Zbuduj(bool zTutorialem = true)
    {
        var p = new Poziom();
        // Ostatni is still the previous level (or null) while Buduj runs; it changes only after
        // Host.Build returns.
        Host.Build(() => p.Buduj(zTutorialem));
        return Ostatni = p;
    }

    /// <summary>The game started on a fresh host with the given saved values: the level registered
    /// as scenes 0 and 1 (where the tutorial's end goes) and scene 0 loaded.</summary>
    public static Poziom Uruchom(params (string klucz, int wartosc)[] zapisane)
    {
        Host.Reset();
        // Saved values are written before Zasoby and before the load, so they are in PlayerPrefs
        // by the time scene 0 is built.
        foreach (var (k, v) in zapisane) PlayerPrefs.SetInt(k, v);
        Zasoby();
        Host.RegisterScene(0, "poziom", () => Zbuduj());
        // Both scenes build the same level with the tutorial, since Zbuduj defaults zTutorialem to
        // true.
        Host.RegisterScene(1, "poziom 1", () => Zbuduj());
        Host.LoadScene(0);
        // Returns whatever level the load stored in Ostatni.
        return Ostatni;
    }

    void Buduj(bool zTutorialem)
    {
        // The first build registers "prefabs/Meat"; a later build (scene 1) gets the same
        // registered object back instead of building another.
        mieso = Prefab("Meat", Mieso);
        kamien = Prefab("kamien", () => Kamien(null, default));
        dinoPrefab = Prefab("dinozaur", () => Dino("dinozaur", null, default));
        // The pterodactyl and the caveman share jaskiniowiecPterodaktyl and differ only in its bow
        // flag; the dragonfly uses owadCtrl, which the generic constraint requires to be a
        // jaskiniowiecPterodaktyl.
        pterodaktyl = Prefab("pterodaktyl", () => Najezdzca<jaskiniowiecPterodaktyl>("enemy", false));
        jaskiniowiec = Prefab("jaskiniowiec", () => Najezdzca<jaskiniowiecPterodaktyl>("enemy", true));
        wazka = Prefab("wazka", () => Najezdzca<owadCtrl>("wazka", false));
        // The order of this array matters: Zombie picks entries by index (0 kamienRzucany through
        // 5 rakieta).
        var rzucane = new[] { "kamienRzucany", "granat", "butelka", "strzala", "c4", "rakieta" }.Select(n => Prefab(n, () => Rzucany(n))).ToArray();
        zombie = Prefab("zombie", () => Zombie(rzucane));
        // The ungrown flower prefab, shared by the generator and both family members' gardens.
        var kwiat = Prefab("kwiatek", () => Kwiatek(null, default, false));

        teren = O("teren", null, default, "Grass");
        // A 2000 by 2000 box centred at y -1 with height 2, so its top is at y 0, where the
        // level's objects stand.
        Box(teren, V(2000, 2, 2000), V(0, -1, 0));
        // This renderer is later handed to dayNight as grassMat.
        var trawa = teren.AddComponent<MeshRenderer>();
        // Parent for built blocks, handed to tworzenieSwiata as swiat.
        swiat = O("swiat");

        // the player: models (with the weapon holder), the family models, the weapon rig
        gracz = O("gracz", null, V(0, 1, 0), "Player");
        gracz.AddComponent<CharacterController>();
        gracz.AddComponent<AudioSource>();
        modele = new GameObject[4];
        // The player's children end up as rodzina, postac0 to postac3, bronie, pktWystrzalu,
        // pktRzutu; adding a child earlier in this sequence shifts their indices.
        var rodzina = O("rodzina", gracz.transform);
        for (int i = 0; i < 4; i++)
        {
            modele[i] = O("postac" + i, gracz.transform);
            modele[i].AddComponent<Animator>();
            // Each model gets its own hand "reka" as the weaponsPokemon holder.
            modele[i].AddComponent<weaponsPokemon>().w = O("reka", modele[i].transform, V(0.4f, 1, 0.3f)).transform;
            modele[i].SetActive(false);
            // Four hidden family models under rodzina, one per character model, matched by index.
            O("rodzina" + i, rodzina.transform).SetActive(false);
        }
        bronie = O("bronie", gracz.transform).transform;
        foreach (var n in Bronie)
        {
            var b = O(n, bronie);
            // Only firearms (Palne) get the effect child.
            if (Palne.Contains(n)) O("efekt", b.transform).AddComponent<ParticleSystem>();
            b.SetActive(false);
        }
        // The fire point is 0.6 ahead of the player and the throw point 1.5 ahead, both at height
        // 0.5.
        pktWystrzalu = O("pktWystrzalu", gracz.transform, V(0, 0.5f, 0.6f)).transform;
        pktRzutu = O("pktRzutu", gracz.transform, V(0, 0.5f, 1.5f)).transform;
        postac = gracz.AddComponent<mainCharacterCtrl>();
        postac._speedMovement = 5; postac.rotateSpeed = 3;
        postac.pokemons = modele; postac.family = rodzina.transform; postac.bronie = bronie;
        postac.meat = mieso; postac.enemy = new[] { dinoPrefab };
        strzelanie = gracz.AddComponent<strzelajZbroni>();
        strzelanie.obiektyDoRzucania = rzucane;
        strzelanie.pktWystrzalu = pktWystrzalu;
        // Thrown weapons and rockets share the throw point.
        strzelanie.pktUtworzeniaBroni = strzelanie.pktUtworzeniaRakiety = pktRzutu;

        // the camera rig follows the player; the camera's child 1 is the rain
        var rig = O("kamera", null, V(0, 5, -6));
        var sf = rig.AddComponent<smoothFollow2>();
        sf.target = gracz.transform; sf.distance = 6; sf.height = 4;
        // The rig starts at (0, 5, -6) facing the player; smoothFollow2 keeps it 6 behind and 4
        // above.
        rig.transform.LookAt(gracz.transform);
        var kam = O("Main Camera", O("pivot", rig.transform).transform, default, "MainCamera");
        kamera = kam.AddComponent<Camera>();
        kam.AddComponent<MouseOrbitImproved>();
        // efekty is created before deszcz so that the rain ends up as the camera's child 1.
        O("efekty", kam.transform);
        deszcz = O("deszcz", kam.transform);
        deszcz.AddComponent<ParticleSystem>();
        deszcz.SetActive(false);
        kameraSmierci = O("kameraSmierci", null, V(0, 10, -10));
        kameraSmierci.AddComponent<Camera>();
        // The death camera stays inactive until postac, which holds it as cameraDie, turns it on.
        kameraSmierci.SetActive(false);

        // the game UI (child 8 is the shooting UI, where the tutorial puts it back)
        UIGry = O("UIGry");
        var ui = UIGry.transform;
        hp = Tekst("hp", ui, "500 HP");
        monety = Tekst("monety", ui, "");
        var am = O("amunicja", ui);
        var ammoImg = am.AddComponent<Image>();
        amunicja = Tekst("ilosc", am.transform, "");
        info = Tekst("info", ui, "");
        var lv = O("poziomGracza", ui);
        poziomGracza = lv.AddComponent<lvlExpCoins>();
        poziomGracza.lvl = Tekst("lvl", lv.transform, "");
        poziomGracza.exp = Tekst("exp", lv.transform, "");
        poziomGracza.coins = Tekst("coins", lv.transform, "");
        var gl = O("glod", ui);
        // Eight bars in this order, each with an Animator, "pasek" Image at child 0 and "tekst" at
        // child 1; "ikona" appears three times, so the order, not the name, tells them apart.
        foreach (var n in new[] { "gracz", "woda", "ikona", "zona", "ikona", "syn", "ikona", "triceratops" })
        {
            var c = O(n, gl.transform);
            c.AddComponent<Animator>();
            O("pasek", c.transform).AddComponent<Image>();
            Tekst("tekst", c.transform, "");
        }
        glod = gl.AddComponent<eatingAndDrinking>();
        var krew = O("krew", ui).AddComponent<Animator>();
        // The listener reads postac at click time; it is already set at this point.
        skok = Przycisk("skok", ui, () => postac.podskok()).gameObject;
        // Created after hp, monety, amunicja, info, poziomGracza, glod, krew and skok, which
        // places it at UIGry child 8; adding a UI child above this line moves it.
        strzelanieUI = Przycisk("strzelanie", ui, null).gameObject;
        inwentarz = Przycisk("inwentarz", ui, null);

        // the inventory table: pages of slots whose child 0 is the holder a tile sits in
        tabela = O("tabela", ui);
        // Two pages of 20 slots each; every slot's child 0 is a "holder" with systemDrop.
        strona_1 = Strona("strona_1", tabela.transform, 20);
        strona_2 = Strona("strona_2", tabela.transform, 20);
        var cr = O("crafting", tabela.transform);
        var tc = O("tabela_crafting", cr.transform);
        // Six crafting slots, each holding a child named "null" that carries systemDrop.
        for (int i = 0; i < 6; i++) O("null", O("slot" + i, tc.transform).transform).AddComponent<systemDrop>();
        wynikCraftingu = O("wynik", cr.transform).transform;
        // the create button's recipe panel: child 0 holds slots whose child 0 names an ingredient
        var przepis = O("przepis", cr.transform);
        var skladniki = O("skladniki", przepis.transform);
        // Six ingredient slots whose children are named "1","1","1","1","0","0", the same names
        // Kafel gives the stone and plank tiles.
        foreach (var n in new[] { "1", "1", "1", "1", "0", "0" }) O(n, O("slot", skladniki.transform).transform);
        stworz = Przycisk("stworz", przepis.transform, null);
        stworz.gameObject.AddComponent<createItemNow>();
        crafting = cr.AddComponent<craftingSystem>();
        crafting.itemOutput = wynikCraftingu;
        // Hidden only after all its parts exist; the inventory button's wlaczLubWylaczTabeleBroni
        // shows it again.
        tabela.SetActive(false);
        inwentarz.gameObject.AddComponent<wlaczLubWylaczTabeleBroni>().tabela = tabela;

        // the bottom bar: Toggle slots whose holder has "Checkmark" at 0 and the tile at 1
        dolnaTabela = O("dolnaTabela", ui);
        // The slots sit under maska/wszystkieItemy; this inner transform is what the shooting code
        // and the game controller hold as the bottom table.
        wszystkieItemy = O("wszystkieItemy", O("maska", dolnaTabela.transform).transform).transform;
        strzelanie.lowerTable = wszystkieItemy;
        sloty = new Toggle[6];
        for (int i = 0; i < sloty.Length; i++)
        {
            var s = O("slot" + i, wszystkieItemy);
            // h is declared inside the loop body, so each listener keeps its own slot's holder.
            var h = O("holder", s.transform).transform;
            h.gameObject.AddComponent<systemDrop>();
            O("Checkmark", h).AddComponent<Image>();
            sloty[i] = s.AddComponent<Toggle>();
            // gra is read when the toggle changes; it is assigned further down with the game
            // controller.
            sloty[i].onValueChanged.AddListener(_ => gra.ustawBronZDolnegoInterfejsu(h));
        }

        // the touch area for building, with its food panel (0 eat, 1 leave it for the pet)
        var ts = O("tworzenieSzescianow", ui);
        ts.AddComponent<Image>();
        tworzenie = ts.AddComponent<tworzenieSwiata>();
        tworzenie.toggles = sloty; tworzenie.swiat = swiat.transform;
        // Two empty AudioClip slots (both null).
        tworzenie.aSource = ts.AddComponent<AudioSource>(); tworzenie.aClips = new AudioClip[2];
        panelJedzenia = O("panelJedzenia", ui);
        // Button 0 of the food panel picks choice 0 (eat), button 1 choice 1 (leave it for the
        // pet).
        Przycisk("zjedz", panelJedzenia.transform, () => tworzenie.changeInt(0));
        Przycisk("zostaw", panelJedzenia.transform, () => tworzenie.changeInt(1));
        panelJedzenia.SetActive(false);
        tworzenie.foodPanel = panelJedzenia;

        // the meat button: child 0 its panel (0 eat, 1 drop at the fire), child 1 the count
        jedzenie = Przycisk("jedzenie", ui, () => ognisko.openOrHidePanel());
        panelMiesa = O("panelMiesa", jedzenie.transform);
        zjedz = Przycisk("zjedz", panelMiesa.transform, () => ognisko.eat());
        upusc = Przycisk("upusc", panelMiesa.transform, () => ognisko.dropFood());
        panelMiesa.SetActive(false);
        // Created after panelMiesa, so the count is jedzenie's child 1 and the panel child 0, with
        // the button's initial text "x0".
        var miesoTxt = Tekst("ilosc", jedzenie.transform, "x0");
        infoPanel = O("infoPanel", ui);
        Tekst("tekst", infoPanel.transform, "");
        infoPanel.SetActive(false);
        var po = O("obrotItemu", ui);
        obrot = po.AddComponent<panelObrotu>();
        obrot.obroc = Przycisk("obroc", po.transform, null);
        obrot.zatwierdz = Przycisk("zatwierdz", po.transform, null);
        po.SetActive(false);
        tabelaWyboruBroni = O("tabelaWyboruBroni", ui);
        tabelaWyboruBroni.SetActive(false);
        sklep = O("sklep", ui);
        // Calls gra.kupAmmo when clicked; gra is assigned below.
        kup = Przycisk("kup", sklep.transform, () => gra.kupAmmo());
        kupTekst = Tekst("tekst", kup.transform, "BUY");
        cenaAmmo = Tekst("cena", sklep.transform, "");
        sklep.SetActive(false);
        // The fade animator, handed to the game controller as koniecGry.
        var sciemnianie = O("sciemnianie", ui).AddComponent<Animator>();
        postac.skok = skok; postac.UIGry = UIGry; postac.info = info; postac.cameraDie = kameraSmierci;

        // the game controller
        var gc = O("gameCtrl");
        gra = gc.AddComponent<instalujDane>();
        gra.zrodloDzwieku = gc.AddComponent<AudioSource>();
        gra.wszystkieDzwieki = new AudioClip[14];
        gra.tabelaWyboruBroni = tabelaWyboruBroni; gra.tabelaSklepu = sklep;
        gra.wszystkieBronieGracza = bronie;
        // Takes the Animator of modele[0], added at the top of Buduj.
        gra.animatorGlownejPostaci = modele[0].GetComponent<Animator>();
        gra.postacGlowna = gracz;
        gra.hp = hp; gra.monety = monety; gra.ammoCount = amunicja; gra.ammoImg = ammoImg; gra.ammoSprite = new Sprite[15];
        gra.buyAmmoBtn = kup; gra.buyAmmoTxt = kupTekst; gra.cenaAmmoText = cenaAmmo;
        gra.efektKrwiAnim = krew; gra.koniecGry = sciemnianie;
        gra.tabelaItemow1 = strona_1; gra.tabelaItemow2 = strona_2; gra.tabelaItemowDolna = wszystkieItemy;
        gra.obrotItemu = po;

        // the fireplace: child 0 the meat icon; a kinematic body so that planks dropped in trigger it
        var og = O("ognisko", null, V(-4, 0, -4));
        O("ikonaMiesa", og.transform, V(0, 2, 0)).AddComponent<MeshRenderer>();
        // A trigger box 3 by 2 by 3 resting on the ground (centre y 1), which the kinematic body
        // lets dropped objects fire.
        Box(og, V(3, 2, 3), V(0, 1, 0), true);
        og.AddComponent<Rigidbody>().isKinematic = true;
        ognisko = og.AddComponent<fireplaceCtrl>();
        ognisko.ps = O("ogien", og.transform).AddComponent<ParticleSystem>();
        // Two counters at the same spot, 3 above the fire.
        ognisko.countInfo = new[] { O("licznik1", og.transform, V(0, 3, 0)).AddComponent<TextMesh>(), O("licznik2", og.transform, V(0, 3, 0)).AddComponent<TextMesh>() };
        ognisko.uiMeatCount = miesoTxt; ognisko.meatPanel = panelMiesa; ognisko.infoPanel = infoPanel;

        // the world
        woda = O("woda", null, V(15, 0, -15), "water");
        // A trigger 10 by 10 centred on the water, tagged "water".
        Box(woda, V(10, 1, 10), default, true);
        woda.AddComponent<regenerateFoodOrWater>();
        // The fish sits at the water's centre with its radius 14 trigger reaching past the water's
        // edge.
        ryba = Ryba("ryby", null, V(15, 1.5f, -15)).GetComponent<fishCtrl>();
        var sk = O("skala", null, V(15, 1.5f, 10));
        sk.layer = 14;
        Box(sk, V(2, 2, 2));
        sk.AddComponent<MeshRenderer>();
        sk.AddComponent<AudioSource>();
        skala = sk.AddComponent<skalaCtrl>();
        // The rock hands out the stone prefab built at the top of Buduj.
        skala.kamien = kamien;
        // Drzewa returns the shared tree list, building and registering it first if
        // "prefabs/drzewa" is not yet there.
        drzewo = Drzewo(null, V(-15, 0, 10), Drzewa());
        owoc = Owoc("1. banan_owoc", null, V(-10, 0.5f, -5));
        kwiatek = Kwiatek(null, V(-10, 0, 5), true);
        kamienie.Add(Kamien(null, V(0, 0.5f, 4)));
        kamienie.Add(Kamien(null, V(0, 0.5f, 6)));
        deska = Znajdzka("item_deska_klocek", null, V(0, 0.5f, 9));
        // stones to gather where the tutorial's stones step takes the player
        for (int i = 0; i < 7; i++) Znajdzka("item_kamien_klocek", null, V(-66 + 2 * i, 0.5f, -460));
        var rest = O("odpoczynek", null, V(-25, 0.5f, 0));
        Box(rest, V(2, 1, 2), default, true);
        odpoczynek = rest.AddComponent<takeArest>();
        odpoczynek.restAnim = rest.AddComponent<Animator>();
        spawn = O("spawn", null, V(60, 0, 60)).AddComponent<spawnPoint>();
        // Spawns only zombies, at most 2 at a time.
        spawn.przeciwnicy = new[] { zombie }; spawn.maxIloscJednostek = 2;

        // the family's home: walk points, bed, garden plots, bones to play with
        var dom = O("dom", null, V(-20, 0, -20));
        var punkty = O("punktySpaceru", dom.transform).transform;
        // The points are local to dom at (-20, 0, -20), so in world space they are (-25, 0, -14),
        // (-20, 0, -14) and (-15, 0, -14).
        for (int i = 0; i < 3; i++) O("punkt", punkty, V(i * 5 - 5, 0, 6));
        var lozko = O("lozko", dom.transform, V(-5, 0, -5)).transform;
        var ogrod = O("ogrod", dom.transform, V(5, 0, -5)).transform;
        for (int i = 0; i < 3; i++) O("grzadka", ogrod, V(i * 2, 0, 0));
        var kosci = O("kosci", dom.transform, V(0, 0, -3)).transform;
        for (int i = 0; i < 2; i++)
        {
            // Each bone has a solid box and a Rigidbody with gravity, so it can be knocked about.
            var k = O("kosc", kosci, V(i, 0.15f, 0));
            Box(k, V(0.3f, 0.3f, 0.3f));
            k.AddComponent<Rigidbody>();
        }
        // Wife and son share the same walk points, bed, garden, flower prefab and bones.
        zona = Czlonek("wife", V(-18, 0, -14), punkty, lozko, ogrod, kwiat, kosci);
        syn = Czlonek("son", V(-14, 0, -14), punkty, lozko, ogrod, kwiat, kosci);

        // the pet, by the sleeping place and the water its code walks to: the last child is the
        // hungry sign; a kinematic body so that fruit triggers it
        var pp = O("triceratops", null, V(30, 0, -550), "family");
        pp.AddComponent<NavMeshAgent>();
        // A radius 5 trigger; the kinematic Rigidbody added next lets fruit set it off.
        Kula(pp, 5);
        pp.AddComponent<Rigidbody>().isKinematic = true;
        var model = O("model", pp.transform);
        model.AddComponent<Animator>();
        var powieki = new[] { O("powieka1", model.transform).transform, O("powieka2", model.transform).transform };
        var php = O("hp", O("pasek", model.transform, V(0, 3, 0)).transform).AddComponent<Image>();
        // "glodny" must stay the pet's last child; it comes after "model", so it is child 1.
        O("glodny", pp.transform, V(0, 4, 0)).SetActive(false);
        pupil = pp.AddComponent<triceratopsFamilyCtrl>();
        // The watering place is not parented to the pet: it stays at (29, 0, -572), about 22 units
        // from the pet's start.
        pupil.powieki = powieki; pupil.water = O("wodopoj", null, V(29, 0, -572)).transform; pupil.myHpImg = php;

        // the generator: flowers over a 3 x 2 grid of 20-unit cells beside the player's start
        var gen = O("generator").AddComponent<generator>();
        gen.objects.Add(kwiat);
        gen.selectRange = new generator.rangeValues { max = 1 };
        // A 3 by 2 grid with 4 objects and randomize off, picking from the single flower prefab
        // (selectRange max 1).
        gen.sizeOfGrid = new generator.gridSize { x = 3, z = 2 };
        gen.objectsToCreate = 4;
        gen.randomize = false;

        // the dinosaurs, sent now and then at the wife or the son
        var dz = O("dinozaury");
        // The dinosaur stands 40 ahead on z under the "dinozaury" holder, which later goes to the
        // tutorial as enemies.
        dinozaur = Dino("dinozaur", dz.transform, V(0, 0, 40)).GetComponent<enemyCtrlSingle>();
        dinozaury = dz.AddComponent<attackFamilyCtrl>();
        // Each family member's only collider is the box Czlonek gives it, so
        // GetComponent<Collider> returns that box.
        dinozaury.family = new Collider[] { zona.GetComponent<Collider>(), syn.GetComponent<Collider>() };

        // day and night: the sun, the clouds, the raiders
        var sl = O("slonce", null, V(0, 50, 0));
        sl.AddComponent<AudioSource>();
        var chmury = O("chmury", sl.transform);
        chmury.AddComponent<ParticleSystem>();
        chmury.SetActive(false);
        dzienNoc = sl.AddComponent<dayNight>();
        // Night raiders are the pterodactyl and caveman prefabs, in that order.
        dzienNoc.grassMat = trawa; dzienNoc.clouds = chmury; dzienNoc.caveMan = new[] { pterodaktyl, jaskiniowiec };

        // Without the tutorial, tutorial stays null.
        if (zTutorialem)
        {
            var t = O("tutorial", ui);
            t.AddComponent<Image>();
            tutorial = t.AddComponent<tutorialCtrl>();
            tutorial.strzelanieUI = strzelanieUI.transform; tutorial.tabelaInwentarza = inwentarz.transform;
            tutorial.wholeTable = tabela.transform; tutorial.downTable = dolnaTabela.transform;
            tutorial.club = wynikCraftingu; tutorial.enemies = dz; tutorial.food = jedzenie.transform;
        }
    }

    /// <summary>Registers what the game loads from Resources (after Host.Reset, before loading).</summary>
    public static void Zasoby() => Host.Build(() =>
    {
        // 16 tiles: the 5 blocks, the 6 colour blocks and 5 items, each tagged with its own name.
        var kafle = Bloki.Concat(Kolory.Select(k => "c_kolor_" + k + "_klocek")).Concat(new[] {
            "item_kamien_klocek", "item_deska_klocek", "item_jajo_klocek", "item_pokemon_klocek", "fish_klocek" });
        foreach (var k in kafle) Host.Register("szescianyDoTabeli/" + k, Kafel(k, true));
        // These five recipe tiles are registered under "items/<key>" and, unlike the ones above,
        // are untagged.
        foreach (var r in new[] { "1,1,1,1,1", "0,0,0,0,1,1", "1,1,1,1,0,0", "0,0,0,0,0,0", "2,2,2,1,0,0" })
            Host.Register("items/" + r, Kafel(r, false));
        foreach (var b in Bloki.Concat(Kolory.Select(k => "c_kolor_" + k + "_klocek")))
        {
            Host.Register("szesciany/" + b, Blok(b));
            // A dropped block's pickup: created with its trigger and zbierzItem off and spinning.
            Host.Register("szescianyDoZebrania/" + b, Znajdzka(b, null, default, true));
        }
        foreach (var o in Owoce) Host.Register("owoce/" + o, Owoc(o, null, default));
        Host.Register("owoce/kamyk", Znajdzka("item_kamien_klocek", null, default));
        Host.Register("owoce/deska", Znajdzka("item_deska_klocek", null, default));
        Host.Register("owoce/item_pokemon_klocek", Znajdzka("item_pokemon_klocek", null, default));
        Host.Register("owoce/fish_null", Ryba("fish_null", null, default));
        // The egg is only a renderer, with no collider.
        var jajo = O("item_jajo_klocek");
        jajo.AddComponent<MeshRenderer>();
        Host.Register("owoce/item_jajo_klocek", jajo);

        var gniazdo = O("gniazdo");
        // The nest gets a radius 3 trigger; its egg child starts hidden.
        Kula(gniazdo, 3);
        gniazdo.AddComponent<gniazdoCtrl>();
        O("jajo", gniazdo.transform).SetActive(false);
        Host.Register("gniazdo", gniazdo);
        Host.Register("enemy 1 3", Dino("enemy 1 3", null, default));
        Host.Register("goldenEgg", O("goldenEgg").AddComponent<Image>().gameObject);
        var rodzina = O("pokemon_family");
        // Four members, each with an Animator, all inactive.
        for (int i = 0; i < 4; i++) O("pokemon" + i, rodzina.transform).AddComponent<Animator>().gameObject.SetActive(false);
        Host.Register("pokemon_family", rodzina);

        // tutorial prompts, each with the step it marks done; the first one's child 1 is the step
        // that case 1 shows, and "3.tree" carries step 4, for which no prompt of its own comes
        var kroki = new (string, int)[] { ("1.Joystick&TouchPad", 0), ("2.buttons", 2), ("3.tree", 3), ("4.cutFaster", 5),
            ("5.CollectAllWoodPlanks", 6), ("7.Bonfire", 8), ("8.DragDropWoodPlanks", 9), ("9.CloseTable", 10),
            ("10.SelectWoodPlanks", 11), ("11.AddPlanksToFirePlace", 12), ("13.Seeds", 13), ("14.Plants", 14),
            ("15.Fruits", 15), ("16.Stones", 16), ("17.Crafting", 18), ("18.Club", 19), ("19.SelectClub", 20),
            ("20.SelectClubTable", 21), ("23.EggsAndDino", 22), ("24.CollectEggs", 23), ("25.CollectMeat", 24),
            ("26.DropFood", 25), ("27.Drop", 25), ("28.Family", 26), ("29.EndOfTutorial", 27) };
        foreach (var (n, k) in kroki)
        {
            var g = Podpowiedz(n, k, null);
            // The first prompt's "tekst" is created first so that the hidden "dalej" prompt (step
            // 1) is its child 1.
            if (k == 0) { O("tekst", g.transform); Podpowiedz("dalej", 1, g.transform).SetActive(false); }
            if (k == 3) Podpowiedz("ciecie", 4, g.transform);
            Host.Register("Tutorial Data/" + n, g);
        }
        Host.Register("Tutorial Data/enemyTut", Dino("enemyTut", null, default));
    });

    // ---- placeholders ----

    static GameObject Podpowiedz(string n, int krok, Transform p)
    {
        var g = O(n, p);
        g.AddComponent<CanvasGroup>();
        // The prompt's step goes into currentProgress; the CanvasGroup added before it is what a
        // fade would change.
        g.AddComponent<tutorial_fade_in_out_ctrl>().currentProgress = krok;
        return g;
    }

    // A table tile named like its key: child 1 the count, child 2 the name crafting reads once a
    // copy in a crafting slot loses children 0 and 1 ("0" planks, "1" stones).
    static GameObject Kafel(string n, bool otagowany)
    {
        // Tagged with its own name only when otagowany is true; the "items/" tiles pass false.
        var k = O(n, null, default, otagowany ? n : null);
        O("ikona", k.transform).AddComponent<Image>();
        var t = Tekst("ilosc", k.transform, "0");
        // Child 2's name: "item_deska_klocek" gives "0", "item_kamien_klocek" gives "1", any other
        // key keeps its own name; child 0 is the icon and child 1 the count.
        O(n == "item_deska_klocek" ? "0" : n == "item_kamien_klocek" ? "1" : n, k.transform);
        k.AddComponent<loadDataItemu>().txt = t;
        k.AddComponent<CanvasGroup>();
        k.AddComponent<przeciagnijItem>();
        return k;
    }

    static GameObject Blok(string n)
    {
        var b = O(n, null, default, n);
        Box(b, V(2.5f, 2.5f, 2.5f));
        b.AddComponent<MeshRenderer>();
        // Only the seed block grows plants, taking its tree list from the shared Drzewa list.
        if (n.Contains("nasiona")) b.AddComponent<roslinaCtrl>().trees = Drzewa().trees;
        return b;
    }

    // A pickup tagged with what it adds; a dropped block's pickup spins and takes touches after 1 s.
    static GameObject Znajdzka(string tag, Transform p, Vector3 pos, bool zKlocka = false)
    {
        var z = O(tag, p, pos, tag);
        // The box and zbierzItem are off for a dropped block and on for an ordinary pickup.
        Box(z, V(1, 1, 1), default, true).enabled = !zKlocka;
        z.AddComponent<AudioSource>();
        z.AddComponent<MeshRenderer>();
        z.AddComponent<zbierzItem>().enabled = !zKlocka;
        if (zKlocka) z.AddComponent<rotateAround>();
        return z;
    }

    static GameObject Owoc(string n, Transform p, Vector3 pos)
    {
        var o = O(n, p, pos, "food");
        Box(o, V(1, 1, 1), default, true);
        o.AddComponent<AudioSource>();
        o.AddComponent<MeshRenderer>();
        o.AddComponent<regenerateFoodOrWater>();
        return o;
    }

    static GameObject Kamien(Transform p, Vector3 pos)
    {
        var k = O("kamien", p, pos);
        // Kula makes the radius 0.5 sphere a trigger by default.
        Kula(k, 0.5f);
        k.AddComponent<collectStone>();
        return k;
    }

    static GameObject Mieso()
    {
        var m = O("Meat", null, default, "food");
        Box(m, V(1, 1, 1), default, true);
        // Besides the trigger box, the meat has a solid 0.4 sphere (trigger off), kept from
        // falling by a Rigidbody without gravity and a HingeJoint.
        Kula(m, 0.4f, false);
        m.AddComponent<Rigidbody>().useGravity = false;
        m.AddComponent<HingeJoint>();
        m.AddComponent<AudioSource>();
        m.AddComponent<regenerateFoodOrWater>();
        return m;
    }

    static GameObject Rzucany(string n)
    {
        var r = O(n);
        Kula(r, 0.3f);
        // Unlike the kinematic bodies elsewhere, this Rigidbody keeps gravity on.
        r.AddComponent<Rigidbody>();
        r.AddComponent<obiektRzucany>();
        return r;
    }

    // The fish: a trigger around it, wider than the circle it swims; child 0 "fish" the body that
    // is hit and becomes a pickup.
    static GameObject Ryba(string n, Transform p, Vector3 pos)
    {
        var r = O(n, p, pos);
        Kula(r, 14);
        r.AddComponent<AudioSource>();
        var cialo = O("fish", r.transform);
        Box(cialo, V(0.5f, 0.5f, 1));
        cialo.AddComponent<MeshRenderer>();
        cialo.AddComponent<AudioSource>();
        r.AddComponent<fishCtrl>();
        return r;
    }

    // A flower: its children grow while the wife gardens; its collider comes on once grown.
    static GameObject Kwiatek(Transform p, Vector3 pos, bool urosniety)
    {
        var k = O("kwiatek", p, pos, "kwiatek");
        // An ungrown flower has its collider off and its stem and petals scaled to zero; a grown
        // one has both at full size.
        Box(k, V(1, 2, 1), V(0, 1, 0)).enabled = urosniety;
        foreach (var n in new[] { "lodyga", "platki" }) O(n, k.transform).transform.localScale = urosniety ? Vector3.one : Vector3.zero;
        return k;
    }

    // A tree, tagged "food" so that touching it shows its split plant.
    static GameObject Drzewo(Transform p, Vector3 pos, itemsToCreate drzewa)
    {
        var d = O("drzewo", p, pos, "food");
        Box(d, V(4, 2, 4), V(0, 1, 0), true);
        d.AddComponent<MeshRenderer>();
        // The split plant prefab is built once and then reused from "prefabs/roslina_div".
        d.AddComponent<regenerateFoodOrWater>().roslinaPodzielona = Prefab("roslina_div", () =>
        {
            var r = O("roslina_div", null, default, "roslina_div");
            Box(r, V(1, 2, 1), V(0, 1, 0));
            r.AddComponent<roslinaDiv>();
            foreach (var x in new[] { -1.5f, 1.5f })
            {
                var s = Znajdzka("item_deska_klocek", r.transform, V(x, 0.5f, 0));
                // Its two plank pickups sit 1.5 to each side, inactive and with zbierzItem off.
                s.GetComponent<zbierzItem>().enabled = false;
                s.SetActive(false);
            }
            return r;
        });
        d.AddComponent<recreateTree>().trees = drzewa;
        return d;
    }

    static itemsToCreate Drzewa()
    {
        var d = Resources.Load<itemsToCreate>("prefabs/drzewa");
        if (d != null) return d;
        var g = O("drzewa");
        d = g.AddComponent<itemsToCreate>();
        // The list is registered before its tree prefab is built, and the lambda passes d instead
        // of calling Drzewa, so building the tree does not recurse; the tree's recreateTree.trees
        // then points at the list that holds it.
        Host.Register("prefabs/drzewa", g);
        d.trees = new[] { Prefab("drzewo", () => Drzewo(null, default, d)) };
        return d;
    }

    // A dinosaur: child (int)mojaPostac is the model tagged "enemy" that shots hit, its bar two
    // levels down; the trigger around it is its range.
    static GameObject Dino(string n, Transform p, Vector3 pos)
    {
        var d = O(n, p, pos);
        // A radius 10 trigger sphere on the root serves as its range.
        Kula(d, 10);
        var nma = d.AddComponent<NavMeshAgent>();
        nma.speed = 5; nma.stoppingDistance = 3;
        // Created as the first child, so with no other children before it, it is child 0.
        var m = O("model", d.transform, default, "enemy");
        m.AddComponent<Animator>();
        m.AddComponent<AudioSource>();
        Box(m, V(2, 2, 4), V(0, 1, 0));
        m.AddComponent<SkinnedMeshRenderer>();
        O("pasek", O("tloPaska", m.transform, V(0, 3, 0)).transform);
        var e = d.AddComponent<enemyCtrlSingle>();
        e.mojeZachowanie = enemyCtrlSingle.zachowanie.agresywny;
        return d;
    }

    // A raider (caveman, pterodactyl) or the dragonfly: child 0 the body that is hit, with a
    // kinematic body and the animator below it; the hand holds the stone it throws.
    static GameObject Najezdzca<T>(string tagCiala, bool luk) where T : jaskiniowiecPterodaktyl
    {
        var g = O("najezdzca");
        g.AddComponent<NavMeshAgent>();
        var cialo = O("cialo", g.transform, default, tagCiala);
        Box(cialo, V(1, 2, 1), V(0, 1, 0));
        var rb = cialo.AddComponent<Rigidbody>();
        // The body is kinematic and ignores gravity, so only the NavMeshAgent on the root moves
        // it.
        rb.useGravity = false; rb.isKinematic = true;
        var j = g.AddComponent<T>();
        j.smr = cialo.AddComponent<SkinnedMeshRenderer>();
        j.anim = O("szkielet", cialo.transform).AddComponent<Animator>();
        j.hand = O("reka", cialo.transform, V(0.5f, 1.5f, 0.5f)).transform;
        O("kamien", j.hand).AddComponent<MeshRenderer>();
        j.bow = luk;
        return g;
    }

    // A human enemy for the spawn point; named "zombie", the kind whose limit instalujDane sets.
    static GameObject Zombie(GameObject[] rzucane)
    {
        var z = O("zombie", null, default, "przeciwnik");
        Box(z, V(1, 2, 1), V(0, 1, 0));
        var p = z.AddComponent<przeciwnikCtrl>();
        // The radius 6 trigger is kept in sphere; the solid box above is the body.
        p.sphere = Kula(z, 6);
        p.rb = z.AddComponent<Rigidbody>();
        p.rb.isKinematic = true; p.rb.useGravity = false;
        p.nma = z.AddComponent<NavMeshAgent>();
        p.mojeAudio = z.AddComponent<AudioSource>();
        var model = O("model", z.transform);
        p.mojAnimator = model.AddComponent<Animator>();
        p.mr = model.AddComponent<SkinnedMeshRenderer>();
        p.mojeBronie = O("bronie", z.transform).transform;
        foreach (var n in new[] { "pistolet", "shotgun", "m16", "granat", "koktajl", "c4", "topor" })
        {
            var b = O(n, p.mojeBronie);
            O("efekt", b.transform).AddComponent<ParticleSystem>();
            b.SetActive(false);
        }
        // Shooting and throwing share one point 1.5 up and 0.6 ahead.
        p.mojPunktWystrzalu = p.mojPunktWyrzutu = O("pktWystrzalu", z.transform, V(0, 1.5f, 0.6f)).transform;
        p.mojeRzucaneBronie = new[] { rzucane[1], rzucane[2], rzucane[4], rzucane[0], rzucane[3] };
        p.rakieta = rzucane[5];
        // Blood, burning and poison all share one "efekt" prefab, whose zniszcz removes it after
        // czasDoZniszczenia 1.
        p.efektKrwi = p.efektPodpalenia = p.efektTrucizny = Prefab("efekt", () => { var e = O("efekt"); e.AddComponent<zniszcz>().czasDoZniszczenia = 1; return e; });
        p.zloteKlocki = Prefab("zloteKlocki", () => Znajdzka("c_zloto_klocek", null, default));
        p.tarcza = O("tarcza", z.transform);
        p.tarcza.SetActive(false);
        // Spawned zombies start neutral.
        p.mojeZachownie = przeciwnikCtrl.zachowniePrzeciwnika.Neutralny;
        return z;
    }

    wifeAndSonCtrl Czlonek(string n, Vector3 pos, Transform punkty, Transform lozko, Transform ogrod, GameObject kwiat, Transform kosci)
    {
        var g = O(n, null, pos, "family");
        Box(g, V(1, 2, 1), V(0, 1, 0));
        g.AddComponent<Animator>();
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<AudioSource>();
        var pasek = O("pasek", g.transform, V(0, 2.5f, 0)).transform;
        var w = g.AddComponent<wifeAndSonCtrl>();
        // The bar holds "hp" at child 0 and "alarm" at child 1.
        w.myHpImg = O("hp", pasek).AddComponent<Image>();
        O("alarm", pasek).AddComponent<Image>();
        w.punktySpaceru = punkty; w.myBed = lozko; w.garden = ogrod; w.gardenObjects = new[] { kwiat }; w.bonesToPlay = kosci;
        w.rightHand = O("prawaReka", g.transform, V(0.5f, 1, 0)).transform;
        w.weapons = O("bronie", g.transform);
        return w;
    }

    static Transform Strona(string n, Transform p, int sloty)
    {
        var s = O(n, p).transform;
        // Every slot's child 0 is a "holder" with systemDrop, matching the bottom bar's slots.
        for (int i = 0; i < sloty; i++) O("holder", O("slot" + i, s).transform).AddComponent<systemDrop>();
        return s;
    }

    // ---- helpers ----

    static GameObject Prefab(string n, Func<GameObject> zbuduj)
    {
        var g = Resources.Load<GameObject>("prefabs/" + n);
        // zbuduj runs only when nothing is found under "prefabs/<n>", and its result is registered
        // there for later calls.
        if (g == null) Host.Register("prefabs/" + n, g = zbuduj());
        return g;
    }

    internal static GameObject O(string n, Transform p = null, Vector3 pos = default, string tag = null)
    {
        var g = new GameObject(n);
        if (tag != null) g.tag = tag;
        // worldPositionStays false, then pos is set as the local position, so pos is relative to
        // the parent; with no parent it is the world position.
        if (p != null) g.transform.SetParent(p, false);
        g.transform.localPosition = pos;
        return g;
    }

    internal static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    static BoxCollider Box(GameObject g, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        // With the defaults the box is centred on the object and solid.
        var b = g.AddComponent<BoxCollider>();
        b.size = size; b.center = center; b.isTrigger = trigger;
        return b;
    }

    static SphereCollider Kula(GameObject g, float r, bool trigger = true)
    {
        var s = g.AddComponent<SphereCollider>();
        // Unlike Box, a sphere is a trigger unless false is passed.
        s.radius = r; s.isTrigger = trigger;
        return s;
    }

    internal static Text Tekst(string n, Transform p, string t)
    {
        var x = O(n, p).AddComponent<Text>();
        x.text = t;
        return x;
    }

    static Button Przycisk(string n, Transform p, UnityAction klik)
    {
        var b = O(n, p).AddComponent<Button>();
        // A null klik leaves the button without a listener, as for "strzelanie" and "inwentarz".
        if (klik != null) b.onClick.AddListener(klik);
        return b;
    }
}
