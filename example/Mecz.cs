// The multiplayer match as its scene holds it, built from blank placeholders, with the lobby's part
// (the room's scores, the players' sides) and the prefabs the game loads from Resources. The host's
// and the lobby's part only: objects, components and field wiring, no game logic. This player is
// spawned with PhotonNetwork.Instantiate as the game's launcher does; player 2's copy and the things
// player 2 put in (pickups, the enemy) arrive owned by player 2, as the service brings them.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using static Poziom;   // its O, V and Tekst

public class Mecz
{
    /// <summary>A player in the match: the player prefab's copy, this client's own or another's.</summary>
    public class Gracz
    {
        public GameObject obiekt;
        public PhotonView widok;
        public mainCharacterCtrlMulti postac;
        public instalujDaneMulti gra;

        public Gracz(GameObject g)
        {
            obiekt = g;
            widok = g.GetComponent<PhotonView>();
            postac = g.GetComponent<mainCharacterCtrlMulti>();
            gra = g.GetComponent<instalujDaneMulti>();
            gra.buyAmmoBtn.onClick.AddListener(gra.kupAmmo);   // the shop's Buy button
        }
    }

    /// <summary>The match built last (a scene loaded by the host builds one).</summary>
    public static Mecz Ostatni;

    public GameObject teren;
    public Camera kamera;
    // this player and player 2's copy on this client; player 2, in the room on the red side
    public Gracz ja, kopia;
    public PhotonPlayer drugi;
    // player 2's pickups: a stone and an axe on the way to the bases, a stone aside
    public PhotonView kamien, topor, obok;
    // the bases: "blue" at z 6, "red" at z 12, each across the way
    public GameObject niebieska, czerwona;
    public enemyCtrl wrog;
    public strzelanieZrobota_multi mech, f16, czolg, wyrzutnia;
    // timed objects of this player: a crate that can change hands (5 s) and smoke (2 s)
    public PhotonView skrzynia, dym;
    // the stats scene's, once it is loaded
    public statsEnd statystyki;
    public Text tytul;

    /// <summary>The match on a fresh host with the given saved values, as the lobby starts it: the
    /// room's scores at 0, this player and player 2 on the red side ("kolorFlagi" 0); the match is
    /// scene 0, "stats" scene 1, and scene 0 is loaded.</summary>
    public static Mecz Uruchom(params (string klucz, int wartosc)[] zapisane)
    {
        Host.Reset();
        Host.ProductName = "Wyspa";
        foreach (var (k, v) in zapisane) PlayerPrefs.SetInt(k, v);
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "red", 0 }, { "blue", 0 } });
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "kolorFlagi", 0 } });
        new PhotonPlayer(2).SetCustomProperties(new Hashtable { { "kolorFlagi", 0 } });
        Zasoby();
        Host.RegisterScene(0, "mecz", () => Zbuduj());
        Host.RegisterScene(1, "stats", Statystyki);
        Host.LoadScene(0);
        return Ostatni;
    }

    /// <summary>Builds the match (inside Host.Build; Mecz.Zasoby registered, the room joined).</summary>
    public static Mecz Zbuduj()
    {
        var m = new Mecz();
        Host.Build(m.Buduj);
        return Ostatni = m;
    }

    void Buduj()
    {
        teren = O("teren", null, V(0, -0.5f, 0));
        teren.AddComponent<BoxCollider>().size = V(300, 1, 300);
        kamera = O("kamera", null, V(0, 10, -10), "MainCamera").AddComponent<Camera>();
        drugi = PhotonNetwork.otherPlayers[0];

        ja = new Gracz(PhotonNetwork.Instantiate("gracz", V(0, 1.01f, 0), Quaternion.identity, 0));
        var g = Object.Instantiate(Resources.Load<GameObject>("gracz"), V(4, 1.01f, 12), Quaternion.identity);
        var v = g.GetComponent<PhotonView>();
        v.viewID = drugi.ID * 1000 + 1; v.ownerId = drugi.ID;
        kopia = new Gracz(g);

        kamien = Znajdzka("item_kamien_klocek", 0, 4);
        topor = Znajdzka("1,1,1,1,1", 0, 8);
        obok = Znajdzka("item_kamien_klocek", 6, 0);
        niebieska = Baza("blue", 6);
        czerwona = Baza("red", 12);
        wrog = Wrog(-22, 0);
        mech = Robot("mech", 0, 3, 1);          // three guns, a barrel each
        f16 = Robot("f16", 20, 2, 2);           // the body with its bomb bay, the wing with two barrels
        czolg = Robot("czolg", 40, 1, 1);       // the turret and its barrel
        wyrzutnia = Robot("wyrzutnia", 60, 1, 1);
        skrzynia = Czasowy("skrzynia", 5);
        skrzynia.gameObject.AddComponent<transferOwnershipPhoton>();
        dym = Czasowy("dym", 2);
    }

    /// <summary>Registers what the game loads from Resources (after Host.Reset, before loading).</summary>
    public static void Zasoby() => Host.Build(() =>
    {
        foreach (var k in new[] { "item_deska_klocek", "item_kamien_klocek", "1,1,1,1,1" }) Host.Register("szescianyDoTabeli/" + k, Kafel(k));
        Host.Register("gracz", Postac());
        Prefab("krew"); Prefab("naboj", true); Prefab("FxMachinecunMuzzleFlash"); Prefab("MissilePodMissileMulti"); Prefab("bronie/granat");
    });

    // The "stats" scene: the end screen's texts (1 is not set by statsEnd) and the title.
    static void Statystyki()
    {
        var s = O("statystyki");
        var st = s.AddComponent<statsEnd>();
        st.txt = new[] { "zabici", "-", "exp", "monety" }.Select(n => Tekst(n, s.transform, "")).ToArray();
        st.kwota = 50;
        var t = Tekst("tytul", s.transform, "");
        t.gameObject.AddComponent<getTitle>();
        if (Ostatni != null) { Ostatni.statystyki = st; Ostatni.tytul = t; }
    }

    // ---- placeholders ----

    // The player prefab: its HUD (texts, the shop, the item tables), the weapon rig, the hand with
    // the two flags (hidden) and the model.
    static GameObject Postac()
    {
        var g = O("gracz", null, default, "Player");
        Widok(g, 0);
        g.AddComponent<CharacterController>();
        var m = g.AddComponent<mainCharacterCtrlMulti>();
        m._speedMovement = 5;
        var i = g.AddComponent<instalujDaneMulti>();
        var ui = O("UI", g.transform).transform;
        i.hp = Tekst("hp", ui, "500 HP"); i.monety = Tekst("monety", ui, ""); i.ammoCount = Tekst("ammo", ui, "");
        i.ammoImg = O("ammoImg", ui).AddComponent<Image>();
        i.ammoSprite = Enumerable.Range(0, 15).Select(_ => new Sprite()).ToArray();
        i.buyAmmoBtn = O("kup", ui).AddComponent<Button>();
        i.buyText = Tekst("tekst", i.buyAmmoBtn.transform, "BUY"); i.cenaAmmoText = Tekst("cena", ui, "");
        i.zrodloDzwieku = g.AddComponent<AudioSource>();
        i.tabelaItemow1 = m.tabelaItemow = Tabela(ui, "tabela1");
        i.tabelaItemow2 = m.tabelaItemow2 = Tabela(ui, "tabela2");
        i.tabelaItemow3 = Tabela(ui, "tabela3");
        i.tabelaItemowDolna = m.tabelaItemowDolna = Tabela(ui, "dolna");
        i.wszystkieBronieGracza = O("bronie", g.transform).transform;
        foreach (var b in new[] { "dlon", "pistolet", "topor", "granat" }) O(b, i.wszystkieBronieGracza).SetActive(false);
        m.prawaReka = O("prawaReka", g.transform).transform;
        O("flaga0", m.prawaReka).SetActive(false);
        O("flaga1", m.prawaReka).SetActive(false);
        m.ren = O("model", g.transform).AddComponent<MeshRenderer>();
        return g;
    }

    // An item table: slots whose child 0 holds a tile.
    static Transform Tabela(Transform p, string n)
    {
        var t = O(n, p).transform;
        for (int s = 0; s < 3; s++) O("miejsce", O("slot" + s, t).transform);
        return t;
    }

    // A table tile under Resources/szescianyDoTabeli, tagged like its name, showing its saved count.
    static GameObject Kafel(string tag)
    {
        var k = O(tag, null, default, tag);
        O("ikona", k.transform).AddComponent<Image>();
        k.AddComponent<loadDataItemu>().txt = Tekst("ilosc", k.transform, "0");
        return k;
    }

    static void Prefab(string path, bool cialo = false)
    {
        var g = O(path);
        Widok(g, 0);
        if (cialo) g.AddComponent<Rigidbody>().isKinematic = true;
        Host.Register(path, g);
    }

    // A pickup player 2 put into the match, tagged with what it adds.
    PhotonView Znajdzka(string tag, float x, float z)
    {
        var g = O("znajdzka_" + tag, null, V(x, 1, z), tag);
        g.AddComponent<SphereCollider>().isTrigger = true;
        g.AddComponent<AudioSource>();
        g.AddComponent<zbierzItemMulti>();
        return Widok(g, drugi.ID);
    }

    static GameObject Baza(string strona, float z)
    {
        var b = O(strona, null, V(0, 1, z));
        var c = b.AddComponent<BoxCollider>();
        c.isTrigger = true; c.size = V(12, 4, 1);
        b.AddComponent<dodajPunktMulti>();
        return b;
    }

    // An aggressive enemy of player 2's: child 0 the model (its bar two levels down); the trigger
    // around it is its range.
    enemyCtrl Wrog(float x, float z)
    {
        var g = O("wrog", null, V(x, 1, z));
        Widok(g, drugi.ID);
        var postac = O("postac1", g.transform);
        postac.AddComponent<Animator>(); postac.AddComponent<AudioSource>();
        O("pasek", O("pasekZdrowia", postac.transform).transform);
        g.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        var e = g.AddComponent<enemyCtrl>();
        e.mojeZachowanie = enemyCtrl.zachowanie.agresywny;
        var c = g.AddComponent<SphereCollider>();
        c.isTrigger = true; c.radius = e.zasieg;
        return e;
    }

    // A robot of this player's at z 30: its parts under it, each part holding barrels.
    static strzelanieZrobota_multi Robot(string n, float x, int czesci, int lufy)
    {
        var g = O(n, null, V(x, 0, 30));
        Widok(g, PhotonNetwork.player.ID);
        for (int c = 0; c < czesci; c++)
        {
            var czesc = O("czesc" + c, g.transform, V(c * 2, 1, 0));
            for (int l = 0; l < lufy; l++) O("lufa" + l, czesc.transform, V(0, 1, l + 1));
        }
        var r = g.AddComponent<strzelanieZrobota_multi>();
        r.robot = g.transform;
        return r;
    }

    static PhotonView Czasowy(string n, float sekundy)
    {
        var g = O(n);
        var z = g.AddComponent<zniszcz>();
        z.czasDoZniszczenia = sekundy; z.multi = true;
        return Widok(g, PhotonNetwork.player.ID);
    }

    // ---- helpers ----

    static PhotonView Widok(GameObject g, int wlasciciel)
    {
        var v = g.AddComponent<PhotonView>();
        v.ownerId = wlasciciel;
        return v;
    }
}
