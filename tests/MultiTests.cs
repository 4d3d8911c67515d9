// Multiplayer jobs M1–M8 (shared/JOBS.md) on the Photon stand-in, then faults in the rules they rest on.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Object = UnityEngine.Object;

public class MultiTests
{
    class Gracz { public GameObject g; public mainCharacterCtrlMulti m; public instalujDaneMulti i; }

    [Fact]
    public void M1_first_launch_seeds_coins_and_ammo_and_fills_the_tables()
    {
        Gracz p = null;
        Scene(() => { Tile("item_deska_klocek"); Tile("item_kamien_klocek"); Tile("1,1,1,1,1"); p = Player(1); });
        Host.Run(0.1f);
        Assert.Equal("x1000", p.i.monety.text);
        Assert.Equal(new[] { 20, 80, 7, 98, 100, 10 },
            new[] { "ammoPistolet_m", "ammoPistolet_k", "ammoShotgun_m", "ammoShotgun_k", "ammoBazooka_m", "ammoNoz_m" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(new[] { "item_deska_klocek:500", "item_kamien_klocek:500" }, Tiles(p.i.tabelaItemow2));
        Assert.Equal(new[] { "1,1,1,1,1:500" }, Tiles(p.i.tabelaItemow1));

        // next launch: coins spent, pistol rounds used, the axe used up (key deleted at 0)
        PlayerPrefs.SetInt("monety", 250); PlayerPrefs.SetInt("ammoPistolet_m", 3); PlayerPrefs.DeleteKey("1,1,1,1,1_count");
        Object.DestroyImmediate(p.g);
        Host.Build(() => p = Player(1));
        Host.Run(0.1f);
        Assert.Equal("x250", p.i.monety.text);
        Assert.Equal(3, PlayerPrefs.GetInt("ammoPistolet_m"));
        Assert.Empty(Tiles(p.i.tabelaItemow1));
        Assert.Equal(2, Tiles(p.i.tabelaItemow2).Length);
    }

    [Fact]
    public void M2_the_chosen_weapon_goes_out_and_the_copy_shows_it_alone()
    {
        Gracz me = null, kopia = null;   // this player as another client holds it
        Scene(() => { me = Player(1); kopia = Player(1, x: 5); });
        Host.Frame();
        me.i.ustawBron("pistolet");
        Assert.Equal(new[] { "pistolet" }, Shown(me));
        Assert.Equal("20/80", me.i.ammoCount.text);
        var dane = Send(me);
        Assert.Equal(new object[] { "pistolet" }, dane);
        Receive(kopia, dane);
        Assert.Equal(new[] { "pistolet" }, Shown(kopia));

        me.i.ustawBron("topor");
        Receive(kopia, Send(me));
        Assert.Equal(new[] { "topor" }, Shown(kopia));
        Assert.Equal("∞", me.i.ammoCount.text);

        // the hand: every weapon hidden here, "∞", and the copy shows the hand alone
        me.i.ustawBron("pistolet");
        me.i.ustawBron("dlon");
        Assert.Empty(Shown(me));
        Assert.Equal("∞", me.i.ammoCount.text);
        Receive(kopia, Send(me));
        Assert.Equal(new[] { "dlon" }, Shown(kopia));
    }

    [Fact]
    public void M3_the_shop_sells_ammo_for_coins_and_the_match_ends_in_the_stats_scene()
    {
        Gracz me = null;
        Scene(() => { me = Player(1); Host.RegisterScene(1, "stats", () => Go("statystyki")); });
        Host.Frame();
        var i = me.i;
        i.buyAmmoBtn.onClick.AddListener(i.kupAmmo);   // the shop's Buy button
        PlayerPrefs.SetInt("ammoPistolet_m", 2); PlayerPrefs.SetInt("ammoPistolet_k", 0);
        i.amunicjeDoJakiejBroniChceKupic("pistolet");
        i.sprawdzCzyGraczMaWystarczajacoDuzoMonet(100);
        Assert.Equal(("BUY", true, "x100"), (i.buyText.text, i.buyAmmoBtn.interactable, i.cenaAmmoText.text));
        i.buyAmmoBtn.onClick.Invoke();
        Assert.Equal(("x900", 900), (i.monety.text, PlayerPrefs.GetInt("monety")));
        Assert.Equal("20/80", i.ammoCount.text);
        Assert.Equal(new[] { "pistolet" }, Shown(me));

        i.amunicjeDoJakiejBroniChceKupic("m16");
        i.sprawdzCzyGraczMaWystarczajacoDuzoMonet(1500);
        Assert.Equal(("NO\nCASH", false), (i.buyText.text, i.buyAmmoBtn.interactable));

        i.amunicjeDoJakiejBroniChceKupic("kamien");   // no such ammo: nothing taken
        i.sprawdzCzyGraczMaWystarczajacoDuzoMonet(100);
        i.buyAmmoBtn.onClick.Invoke();
        Assert.Equal(("x900", 900), (i.monety.text, PlayerPrefs.GetInt("monety")));

        i.koniecGryLvl();
        Host.Run(1.9f);
        Assert.NotEqual("stats", Host.SceneName);
        Host.Run(0.2f);
        Assert.Equal("stats", Host.SceneName);
        Assert.NotNull(GameObject.Find("statystyki"));
    }

    [Fact]
    public void M4_a_touched_pickup_goes_to_the_players_tables_and_off_the_network()
    {
        Gracz me = null; PhotonView kamien = null, topor = null, obok = null;
        Scene(() =>
        {
            Tile("item_kamien_klocek"); Tile("1,1,1,1,1");
            me = Player(1);
            kamien = Pickup("item_kamien_klocek", 0, 4);
            topor = Pickup("1,1,1,1,1", 0, 8);
            obok = Pickup("item_kamien_klocek", 6, 0);   // a dinosaur on it, not a player: it stays
            var dino = Go("dinozaur"); dino.transform.position = new Vector3(6, 1, 0); dino.AddComponent<CharacterController>();
        });
        new PhotonPlayer(2);
        PlayerPrefs.SetInt("firstRun", 1); PlayerPrefs.SetInt("item_kamien_klocek_count", 7);   // a returning player
        Host.Run(0.1f);
        Assert.Equal(new[] { "item_kamien_klocek:7" }, Tiles(me.i.tabelaItemow2));

        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => kamien == null && topor == null, 4));
        Assert.Equal((1, 1), (kamien.ownerId, topor.ownerId));
        Assert.Equal(new[] { "item_kamien_klocek:8" }, Tiles(me.i.tabelaItemow2));
        Assert.Equal(new[] { "1,1,1,1,1:1" }, Tiles(me.i.tabelaItemow1));
        Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Photon: Destroy znajdzka_")));
        Assert.True(obok != null && obok.ownerId == 2);
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void M5_a_flag_brought_to_ones_own_base_scores_for_the_side()
    {
        Gracz me = null, kopia = null;
        Scene(() => { Base("blue", 6); Base("red", 12); me = Player(1); kopia = Player(2, x: 4, z: 12); }, kolor: 0);
        new PhotonPlayer(2).SetCustomProperties(new Hashtable { { "kolorFlagi", 0 } });
        var room = PhotonNetwork.room.customProperties;
        Func<Gracz, bool[]> flagi = p => p.m.prawaReka.Cast<Transform>().Select(f => f.gameObject.activeSelf).ToArray();
        me.m.prawaReka.GetChild(1).gameObject.SetActive(true);
        kopia.m.prawaReka.GetChild(1).gameObject.SetActive(true);   // player 2's copy stands in the red base with a flag

        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => me.g.transform.position.z > 8, 3));   // through the blue base: the wrong one
        Assert.Equal((0, 0), ((int)room["red"], (int)room["blue"]));
        Assert.True(Host.RunUntil(() => (int)room["red"] == 1, 3));
        Assert.Equal((0, 0), ((int)room["dlaKogoPkt"], (int)room["blue"]));
        Assert.Equal(new[] { false, false }, flagi(me));
        Assert.Equal(3, me.m.flagaAktywna);
        Assert.True(flagi(kopia)[1]);   // the copy scores on its own client, not here

        // the next round on the blue side, holding both flags
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "kolorFlagi", 1 } });
        foreach (Transform f in me.m.prawaReka) f.gameObject.SetActive(true);
        Host.SetAxis("Vertical", -1);
        Assert.True(Host.RunUntil(() => (int)room["blue"] == 1, 3));
        Assert.Equal((1, 1), ((int)room["red"], (int)room["dlaKogoPkt"]));
        Assert.Equal(new[] { false, true }, flagi(me));
        Assert.Equal(1, me.m.flagaAktywna);
    }

    [Fact]
    public void M6_an_aggressive_enemy_takes_over_chases_bites_by_rpc_and_dies_of_hits()
    {
        Gracz me = null; enemyCtrl wrog = null;
        Scene(() => { Prefab("krew"); me = Player(1); wrog = Enemy(0, 22, 2); });
        var p2 = new PhotonPlayer(2);
        var pv = wrog.GetComponent<PhotonView>();
        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => pv.ownerId == 1, 5));   // the player is in its range
        Host.SetAxis("Vertical", 0);
        Assert.InRange(me.g.transform.position.z, 11f, 12.5f);
        Assert.True(Host.RunUntil(() => me.m.hpWartosc < 500, 5));
        Assert.InRange(Vector3.Distance(wrog.transform.position, me.g.transform.position), 1f, 2f);
        Assert.InRange(me.m.hpWartosc, 495, 497);
        var bites = new System.Collections.Generic.List<int>(); int hp = me.m.hpWartosc;
        Host.RunUntil(() => { if (me.m.hpWartosc != hp) { bites.Add(hp - me.m.hpWartosc); hp = me.m.hpWartosc; } return false; }, 3);
        Assert.InRange(bites.Count, 4, 7);
        Assert.All(bites, d => Assert.InRange(d, 3, 5));
        Assert.Equal(hp + " HP", me.i.hp.text);
        Assert.Equal(bites.Count + 1, Host.Log.Count(l => l == "Photon: RPC graczDostalOdBota executed on gracz1"));
        Assert.Equal(bites.Count + 1, Host.Log.Count(l => l == "Photon: Instantiate krew"));
        Assert.Contains(Object.FindObjectsOfType<PhotonView>(), v => v.name == "krew(Clone)" && Vector3.Distance(v.transform.position, me.g.transform.position) < 3);

        var pasek = wrog.transform.GetChild(0).GetChild(0).GetChild(0);
        for (int n = 0; n < 9; n++) pv.RPC("atakowany", PhotonNetwork.player);
        pv.RPC("atakowany", p2);   // meant for a player not on this client
        Assert.Equal(10, wrog.hp);
        Assert.Equal(0.1f, pasek.localScale.x, 3);
        Host.Frame();
        Assert.True(wrog != null);
        pv.RPC("atakowany", PhotonNetwork.player);
        Host.Frame();
        Assert.True(wrog == null);
        Assert.Contains("Photon: Destroy wrog", Host.Log);
    }

    [Fact]
    public void M7_robot_weapons_fire_networked_shots_from_their_barrels_until_stopped()
    {
        strzelanieZrobota_multi mech = null, f16 = null, czolg = null, wyrzutnia = null; Transform cel = null;
        Scene(() =>
        {
            Prefab("naboj", true); Prefab("FxMachinecunMuzzleFlash"); Prefab("MissilePodMissileMulti"); Prefab("bronie/granat");
            mech = Robot("mech", 0, 3, 1);          // three guns, a barrel each
            f16 = Robot("f16", 20, 2, 2);           // the body with its bomb bay, the wing with two barrels
            czolg = Robot("czolg", 40, 1, 1);       // the turret and its barrel
            wyrzutnia = Robot("wyrzutnia", 60, 1, 1);
            cel = Go("cel").transform; cel.position = new Vector3(10, 0, 60);
        });
        Host.Frame();
        int Shots(string what) => Host.Log.Count(l => l == "Photon: Instantiate " + what);
        Vector3[] Naboje() => Object.FindObjectsOfType<PhotonView>().Where(v => v.name == "naboj(Clone)").Select(v => v.transform.position).ToArray();

        mech.strzelajZbroni(); Host.Run(0.5f); mech.przestanStrzelac();
        int n = Shots("naboj");
        Assert.InRange(n, 6, 12);
        Assert.Equal(n, Shots("FxMachinecunMuzzleFlash"));
        var lufy = mech.robot.Cast<Transform>().Select(g => g.GetChild(0).position).ToArray();
        Assert.Equal(lufy.OrderBy(v => v.x), Naboje().Distinct().OrderBy(v => v.x));
        Host.Run(1);
        Assert.Equal(n, Shots("naboj"));

        f16.strzelajZf16(); Host.Run(0.5f); f16.przestanStrzelac();
        Assert.InRange(Shots("naboj") - n, 4, 6);
        Assert.All(Naboje(), v => Assert.Contains(v, lufy.Concat(f16.robot.GetChild(1).Cast<Transform>().Select(t => t.position))));
        f16.startRockets(); Host.Run(1.2f); f16.przestanStrzelac(); Host.Run(1);
        Assert.Equal(3, Shots("MissilePodMissileMulti"));
        f16.zrzucBombe(); Host.Run(1); f16.zrzucBombe();   // pressed again too soon
        Assert.Equal(1, Shots("bronie/granat"));
        Host.Run(1.1f); f16.zrzucBombe();
        Assert.Equal(2, Shots("bronie/granat"));

        n = Shots("naboj");
        czolg.strzelajZczolgu(); Host.Run(1.1f); czolg.przestanStrzelac(); Host.Run(1);
        Assert.Equal(3, Shots("naboj") - n);
        wyrzutnia.strzelajZczolgu(); wyrzutnia.przestanStrzelac();   // a launcher's shell falls
        Assert.Equal(new[] { true, true, true, false }, Object.FindObjectsOfType<Rigidbody>().Where(r => r.transform.position.x >= 40).Select(r => r.isKinematic));

        var cztery = mech.robot.Cast<Transform>().Append(czolg.robot.GetChild(0)).Select(g => g.GetChild(0)).ToArray();
        mech.setTarget(true, cel); czolg.setTargetTank(true, cel);
        Assert.All(cztery, l => Assert.InRange(Vector3.Angle(l.forward, cel.position - l.position), 0, 0.5f));
        mech.setTarget(false, null); czolg.setTargetTank(false, null);
        var spocznij = new[] { new Vector3(0, 180, 0), Vector3.zero, Vector3.zero, new Vector3(0, 0, 90) };
        Assert.All(cztery.Zip(spocznij, (l, e) => Quaternion.Angle(l.localRotation, Quaternion.Euler(e))), d => Assert.InRange(d, 0, 0.5f));
    }

    [Fact]
    public void M8_ownership_goes_to_the_requester_and_timed_objects_leave_by_their_owner()
    {
        PhotonView skrzynia = null, dym = null;
        Scene(() => { skrzynia = Timed("skrzynia", 5); skrzynia.gameObject.AddComponent<transferOwnershipPhoton>(); dym = Timed("dym", 2); });
        var p2 = new PhotonPlayer(2);
        Host.Frame();
        Host.OwnershipRequest(skrzynia, p2);
        Assert.Equal(2, skrzynia.ownerId);
        Assert.Contains(Host.Log, l => l.StartsWith("OnOwnershipRequest(): Player #02 requests ownership of: View"));

        Host.Run(1.9f);
        Assert.True(dym != null);
        Host.Run(0.2f);
        Assert.True(dym == null);
        Assert.Contains("Photon: Destroy dym", Host.Log);
        Host.Run(2.7f);
        Assert.True(skrzynia != null);
        Host.Run(0.3f);
        Assert.True(skrzynia == null);   // another's now: only this client's copy goes
        Assert.DoesNotContain(Host.Log, l => l.Contains("Destroy skrzynia"));
    }

    // The match: ground, camera, the lobby's scores and this player's side, then the objects.
    static void Scene(Action build, int kolor = 0)
    {
        Host.Reset();
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { "red", 0 }, { "blue", 0 } });
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "kolorFlagi", kolor } });
        Host.Build(() =>
        {
            var teren = Go("teren"); teren.transform.position = new Vector3(0, -0.5f, 0);
            teren.AddComponent<BoxCollider>().size = new Vector3(300, 1, 300);
            Go("kamera", null, "MainCamera").AddComponent<Camera>();
            build();
        });
    }

    static GameObject Go(string name, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null) g.transform.SetParent(parent, false);
        return g;
    }

    static Text Txt(Transform parent, string name) => Go(name, parent).AddComponent<Text>();
    static PhotonView View(GameObject g, int owner) { var v = g.AddComponent<PhotonView>(); v.ownerId = owner; return v; }

    static Transform Table(Transform parent, string name)
    {
        var t = Go(name, parent).transform;
        for (int s = 0; s < 3; s++) Go("miejsce", Go("slot" + s, t).transform);
        return t;
    }

    static Gracz Player(int owner, float x = 0, float z = 0)
    {
        var p = new Gracz { g = Go("gracz" + owner, null, "Player") };
        p.g.transform.position = new Vector3(x, 1.01f, z);
        View(p.g, owner);
        p.g.AddComponent<CharacterController>();
        p.m = p.g.AddComponent<mainCharacterCtrlMulti>();
        p.m._speedMovement = 5f;
        var i = p.i = p.g.AddComponent<instalujDaneMulti>();
        var ui = Go("UI", p.g.transform).transform;
        i.hp = Txt(ui, "hp"); i.monety = Txt(ui, "monety"); i.buyText = Txt(ui, "buy"); i.cenaAmmoText = Txt(ui, "cena"); i.ammoCount = Txt(ui, "ammo");
        i.buyAmmoBtn = Go("kup", ui).AddComponent<Button>();
        i.ammoImg = Go("ammoImg", ui).AddComponent<Image>();
        i.ammoSprite = Enumerable.Range(0, 15).Select(_ => new Sprite()).ToArray();
        i.zrodloDzwieku = p.g.AddComponent<AudioSource>();
        i.tabelaItemow1 = p.m.tabelaItemow = Table(ui, "tabela1");
        i.tabelaItemow2 = p.m.tabelaItemow2 = Table(ui, "tabela2");
        i.tabelaItemow3 = Table(ui, "tabela3");
        i.tabelaItemowDolna = p.m.tabelaItemowDolna = Table(ui, "dolna");
        i.wszystkieBronieGracza = Go("bronie", p.g.transform).transform;
        foreach (var b in new[] { "dlon", "pistolet", "topor", "granat" }) Go(b, i.wszystkieBronieGracza).SetActive(false);
        p.m.prawaReka = Go("prawaReka", p.g.transform).transform;
        Go("flaga0", p.m.prawaReka).SetActive(false);
        Go("flaga1", p.m.prawaReka).SetActive(false);
        p.m.ren = Go("model", p.g.transform).AddComponent<MeshRenderer>();
        return p;
    }

    // A table tile under Resources/szescianyDoTabeli, showing its saved count.
    static void Tile(string tag)
    {
        var t = Go(tag, null, tag);
        Go("ikona", t.transform).AddComponent<Image>();
        t.AddComponent<loadDataItemu>().txt = Txt(t.transform, "ile");
        Host.Register("szescianyDoTabeli/" + tag, t);
    }

    static void Prefab(string path, bool body = false)
    {
        var g = Go(path);
        View(g, 0);
        if (body) g.AddComponent<Rigidbody>().isKinematic = true;
        Host.Register(path, g);
    }

    // A pickup another player put into the match.
    static PhotonView Pickup(string tag, float x, float z)
    {
        var g = Go("znajdzka_" + tag, null, tag);
        g.transform.position = new Vector3(x, 1, z);
        g.AddComponent<SphereCollider>().isTrigger = true;
        g.AddComponent<AudioSource>();
        g.AddComponent<zbierzItemMulti>();
        return View(g, 2);
    }

    static void Base(string side, float z)
    {
        var b = Go(side);
        b.transform.position = new Vector3(0, 1, z);
        var c = b.AddComponent<BoxCollider>(); c.isTrigger = true; c.size = new Vector3(12, 4, 1);
        b.AddComponent<dodajPunktMulti>();
    }

    static enemyCtrl Enemy(float x, float z, int owner)
    {
        var g = Go("wrog");
        g.transform.position = new Vector3(x, 1, z);
        View(g, owner);
        var postac = Go("postac1", g.transform);
        postac.AddComponent<Animator>(); postac.AddComponent<AudioSource>();
        Go("pasek", Go("pasekZdrowia", postac.transform).transform);
        g.AddComponent<NavMeshAgent>().stoppingDistance = 1.5f;
        var e = g.AddComponent<enemyCtrl>();
        e.mojeZachowanie = enemyCtrl.zachowanie.agresywny;
        var c = g.AddComponent<SphereCollider>(); c.isTrigger = true; c.radius = e.zasieg;
        return e;
    }

    // A robot: its parts under it, each part holding barrels.
    static strzelanieZrobota_multi Robot(string name, float x, int parts, int barrels)
    {
        var g = Go(name);
        g.transform.position = new Vector3(x, 0, 30);
        View(g, 1);
        for (int c = 0; c < parts; c++)
        {
            var part = Go("czesc" + c, g.transform); part.transform.localPosition = new Vector3(c * 2, 1, 0);
            for (int l = 0; l < barrels; l++) Go("lufa" + l, part.transform).transform.localPosition = new Vector3(0, 1, l + 1);
        }
        var r = g.AddComponent<strzelanieZrobota_multi>();
        r.robot = g.transform;
        return r;
    }

    static PhotonView Timed(string name, float seconds)
    {
        var g = Go(name);
        var z = g.AddComponent<zniszcz>(); z.czasDoZniszczenia = seconds; z.multi = true;
        return View(g, 1);
    }

    static string[] Shown(Gracz p) => p.i.wszystkieBronieGracza.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    static string[] Tiles(Transform table) => table.Cast<Transform>().Where(s => s.GetChild(0).childCount > 0)
        .Select(s => s.GetChild(0).GetChild(0)).Select(t => t.tag + ":" + t.GetChild(1).GetComponent<Text>().text).ToArray();

    // The service's part: the owner writes, the copy on another client reads.
    static object[] Send(Gracz p)
    {
        var s = new PhotonStream(true, null);
        p.i.OnPhotonSerializeView(s, new PhotonMessageInfo(PhotonNetwork.player, null));
        return s.ToArray();
    }

    static void Receive(Gracz kopia, object[] data) =>
        kopia.i.OnPhotonSerializeView(new PhotonStream(false, data), new PhotonMessageInfo(PhotonNetwork.player, null));
}
