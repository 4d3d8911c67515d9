// Jobs J1–J7 of JOBS.md (level start, weapon choice, ammo shop, firearms, melee, throwing, moving),
// each played on the example's level through the frame loop, and the faults found under them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    Poziom p;
    static Text Txt(Transform t) => t.GetChild(1).GetComponent<Text>();
    Vector3 Gracz => p.gracz.transform.position;

    // Launches the level with the saved data a player would have ("tutorial" done).
    void Graj(params (string k, int v)[] prefs)
    {
        p = Poziom.Uruchom(prefs.Prepend(("tutorial", 1)).ToArray());
        Host.Run(0.1f);
    }

    // A tile of the inventory's second page (open the inventory to have them start).
    Transform Kafel(string n) => Enumerable.Range(0, p.strona_2.childCount).Select(i => p.strona_2.GetChild(i).GetChild(0))
        .Where(h => h.childCount > 0).Select(h => h.GetChild(0)).FirstOrDefault(t => t.name == n);

    string[] Aktywne() => p.bronie.Cast<Transform>().Where(b => b.gameObject.activeSelf).Select(b => b.name).ToArray();

    // The joystick pushed towards a point until the player is within odl of it; then the touch pad
    // turns the player to face it.
    void Idz(Func<Vector3> cel, float odl)
    {
        Host.RunUntil(() =>
        {
            var d = cel() - Gracz; d.y = 0;
            if (d.magnitude < odl) return true;
            var l = p.gracz.transform.InverseTransformDirection(d.normalized);
            Host.SetAxis("Horizontal", l.x); Host.SetAxis("Vertical", l.z);
            return false;
        }, 60);
        Host.SetAxis("Horizontal", 0); Host.SetAxis("Vertical", 0);
        Host.Frame();
        Celuj(cel());
    }

    void Celuj(Vector3 cel)
    {
        var d = cel - Gracz; d.y = 0;
        p.gracz.transform.rotation = Quaternion.LookRotation(d);
    }

    // The shoot button: pressed (one frame runs), then held and released.
    void Wcisnij(string bron)
    {
        p.gra.ustawBron(bron);
        p.strzelanie.strzelaj();
        Host.Frame();
    }
    void Pusc(float trzymaj = 1.2f)
    {
        Host.Run(trzymaj);
        p.strzelanie.przestanStrzelac();
        Host.Run(0.3f);
    }

    // The human enemies the spawn point sends (the first one after 10 s) and their hp.
    przeciwnikCtrl Zombie() { Host.RunUntil(() => Zdrowia().Any(), 15, 0.05f); return UnityEngine.Object.FindObjectOfType<przeciwnikCtrl>(); }
    static int[] Zdrowia() => UnityEngine.Object.FindObjectsOfType<przeciwnikCtrl>().Select(z => z.mojeZdrowie).ToArray();
    static int Rzucone(string n) => UnityEngine.Object.FindObjectsOfType<obiektRzucany>().Count(r => r.name == n);

    [Fact]
    public void J1_first_launch_seeds_coins_ammo_and_stone_blocks_next_launch_keeps_coins()
    {
        Graj();
        Assert.Equal("x1000", p.monety.text);
        Assert.Equal((20, 80, 7, 98, 1), (PlayerPrefs.GetInt("ammoPistolet_m"), PlayerPrefs.GetInt("ammoPistolet_k"),
            PlayerPrefs.GetInt("ammoShotgun_m"), PlayerPrefs.GetInt("ammoShotgun_k"), PlayerPrefs.GetInt("ammoNoz_m")));
        Assert.Equal("∞", p.amunicja.text);
        Assert.Equal("dlon", globalData.dane.nazwaAktualnejBroni);
        Assert.Empty(Aktywne());
        p.inwentarz.onClick.Invoke();
        Host.Frame();
        var kafel = Kafel("c_kamien_klocek");
        Assert.Same(kafel, p.strona_2.GetChild(0).GetChild(0).GetChild(0));
        Assert.Equal("5", Txt(kafel).text);
        Assert.Single(Enumerable.Range(0, p.strona_2.childCount), i => p.strona_2.GetChild(i).GetChild(0).childCount > 0);

        // coins spent and stones used by the next launch: nothing is seeded again
        PlayerPrefs.SetInt("monety", 640);
        PlayerPrefs.SetInt("ammoPistolet_m", 3);
        PlayerPrefs.SetInt("c_kamien_klocek_count", 2);
        Host.LoadScene(0);
        p = Poziom.Ostatni;
        Host.Run(0.1f);
        p.inwentarz.onClick.Invoke();
        Host.Frame();
        Assert.Equal(("x640", "x640"), (p.monety.text, p.poziomGracza.coins.text));
        Assert.Equal(3, PlayerPrefs.GetInt("ammoPistolet_m"));
        Assert.Equal("2", Txt(Kafel("c_kamien_klocek")).text);
    }

    [Fact]
    public void J2_bottom_bar_slots_choose_axe_knife_or_hand()
    {
        Graj(("firstRun", 1), ("monety", 1000), ("1,1,1,1,1_count", 1), ("item_kamien_klocek_count", 4), ("ammoNoz_m", 4));
        p.inwentarz.onClick.Invoke();
        Host.Frame();
        var holder = Enumerable.Range(0, 3).Select(i => p.sloty[i].transform.GetChild(0)).ToArray();
        Host.Drag(Kafel("1,1,1,1,1").gameObject, holder[0].gameObject);
        Host.Drag(Kafel("item_kamien_klocek").gameObject, holder[1].gameObject);
        Host.Frame();
        Assert.Equal("1,1,1,1,1", holder[0].GetChild(1).name);

        p.sloty[0].isOn = true;
        Assert.Equal(new[] { "topor" }, Aktywne());
        Assert.Equal("∞", p.amunicja.text);
        p.sloty[1].isOn = true;
        Assert.Equal(new[] { "noz" }, Aktywne());
        Assert.Equal("4", p.amunicja.text);
        // an empty slot gives the hand
        p.sloty[2].isOn = true;
        Assert.Empty(Aktywne());
        Assert.Equal("dlon", globalData.dane.nazwaAktualnejBroni);
        Assert.Equal("∞", p.amunicja.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J3_buying_pistol_ammo_takes_the_price_and_refuses_what_it_cannot()
    {
        Graj(("monety", 1000), ("ammoPistolet_m", 5), ("ammoPistolet_k", 0));
        p.gra.sprawdzCzyGraczMaWystarczajacoDuzoMonet(100);
        p.gra.amunicjeDoJakiejBroniChceKupic("pistolet");
        Assert.Equal(("BUY", true, "x100"), (p.kupTekst.text, p.kup.interactable, p.cenaAmmo.text));
        p.kup.onClick.Invoke();
        Assert.Equal("x900", p.monety.text);
        Assert.Equal(900, PlayerPrefs.GetInt("monety"));
        Assert.Equal("20/80", p.amunicja.text);
        Assert.Equal(new[] { "pistolet" }, Aktywne());

        // a price over the coins
        p.gra.sprawdzCzyGraczMaWystarczajacoDuzoMonet(1000);
        Assert.Equal(("NO\nCASH", false), (p.kupTekst.text, p.kup.interactable));
        // a name the shop does not sell takes nothing
        p.gra.sprawdzCzyGraczMaWystarczajacoDuzoMonet(100);
        p.gra.amunicjeDoJakiejBroniChceKupic("luk");
        p.kup.onClick.Invoke();
        Assert.Equal(900, PlayerPrefs.GetInt("monety"));
        Assert.Equal("x900", p.monety.text);
        // the cocktail's rounds are its crafted count, the count it shows and throws
        p.gra.sprawdzCzyGraczMaWystarczajacoDuzoMonet(35);
        p.gra.amunicjeDoJakiejBroniChceKupic("koktajl");
        p.kup.onClick.Invoke();
        Assert.Equal(("x865", "100", 100), (p.monety.text, p.amunicja.text, PlayerPrefs.GetInt("2,2,2,1,0,0_count")));
    }

    [Fact]
    public void J4_pistol_spends_rounds_reloads_hits_the_dinosaur_and_stops()
    {
        Graj(("monety", 1000), ("ammoPistolet_m", 2), ("ammoPistolet_k", 80));
        var d = p.dinozaur;
        Celuj(d.transform.position);
        Wcisnij("pistolet");
        Assert.Equal("2/80", p.amunicja.text);
        Host.Run(0.1f);
        Assert.Equal("1/80", p.amunicja.text);
        Assert.Equal(95, d.hp);
        Host.Run(0.8f);
        Assert.Equal("0/80", p.amunicja.text);
        Assert.Equal(90, d.hp);
        // the empty magazine reloads from the reserve and the firing stops
        Host.Run(0.8f);
        Assert.Equal("20/60", p.amunicja.text);
        Host.Run(2);
        Assert.Equal("20/60", p.amunicja.text);
        Assert.Equal(90, d.hp);

        // firing again; a second press while firing adds no ticks
        Celuj(d.transform.GetChild(0).position);
        p.strzelanie.strzelaj();
        p.strzelanie.strzelaj();
        Host.Run(0.1f);
        Assert.Equal("19/60", p.amunicja.text);
        Assert.Equal(85, d.hp);
        p.strzelanie.przestanStrzelac();
        Host.Run(2);
        Assert.Equal("19/60", p.amunicja.text);
        // a reserve smaller than the magazine reloads what is left
        PlayerPrefs.SetInt("ammoPistolet_m", 0); PlayerPrefs.SetInt("ammoPistolet_k", 5);
        Wcisnij("pistolet");
        Host.Run(0.2f);
        Assert.Equal(("5/0", 5, 0), (p.amunicja.text, PlayerPrefs.GetInt("ammoPistolet_m"), PlayerPrefs.GetInt("ammoPistolet_k")));
    }

    [Fact]
    public void J5_melee_swings_hurt_dinosaur_rock_plants_flowers_raiders_fish_and_enemy()
    {
        Graj();
        var d = p.dinozaur;
        Transform model = d.transform.GetChild(0);
        // out of reach the hand hits nothing
        Celuj(model.position);
        Wcisnij("dlon");
        Assert.Equal(100, d.hp);
        Pusc();
        Idz(() => model.position, 8);
        Host.RunUntil(() => Vector3.Distance(model.position, Gracz) < 4, 10);
        foreach (var (bron, ile) in new[] { ("dlon", 9), ("topor", 17), ("katana", 13), ("pila", 25) })
        {
            int hp = d.hp;
            if (bron == "pila")
            {
                // the saw in front of the dinosaur turned (pitched) as it looks at its target: the blow lands
                // on its body, whose wider bounds hold the point the blow starts from
                d.transform.rotation = Quaternion.Euler(341, 118, 0);
                var przod = d.transform.forward; przod.y = 0;
                var tu = model.TransformPoint(0, 1, 0) + przod.normalized * 2.9f;
                p.gracz.transform.position = new Vector3(tu.x, Gracz.y, tu.z);
            }
            Celuj(model.position);
            Wcisnij(bron);
            Assert.Equal(hp - ile, d.hp);
            Pusc();
        }

        // flowers are laid flat
        Idz(() => p.kwiatek.transform.position, 3);
        Wcisnij("dlon");
        Assert.All(p.kwiatek.transform.Cast<Transform>(), t => Assert.Equal((90f, 0.1f), (t.eulerAngles.x, t.localPosition.y)));
        Pusc();
        // the split plant shown by the tree
        Idz(() => p.drzewo.transform.position, 2);
        var div = p.drzewo.GetComponentInChildren<roslinaDiv>();
        Wcisnij("topor");
        Assert.Equal(100 - 17, div.hp);
        Pusc();
        // the rock gives a stone and shrinks
        Idz(() => p.skala.transform.position, 3);
        Wcisnij("topor");
        Host.Run(0.65f);
        Assert.NotNull(GameObject.Find("kamien(Clone)"));
        Assert.Equal(0.9f, p.skala.transform.localScale.x, 3);
        Pusc(0.5f);

        // a pterodactyl and a dragonfly flash red
        foreach (var prefab in new[] { p.pterodaktyl, p.wazka })
        {
            var j = UnityEngine.Object.Instantiate(prefab, Gracz + Vector3.left * 4 + Vector3.down, Quaternion.identity).GetComponent<jaskiniowiecPterodaktyl>();
            Host.Frame();
            Celuj(j.transform.position);
            Wcisnij("katana");
            Assert.True(j.smr.material.color.g < 0.5f);
            Pusc();
            UnityEngine.Object.Destroy(j.gameObject);
        }

        // a human enemy loses hp once the axe's swing lands
        var z = Zombie();
        Idz(() => z.transform.position, 3);
        Wcisnij("topor");
        Assert.All(Zdrowia(), h => Assert.Equal(100, h));
        Host.Run(0.7f);
        Assert.Contains(100 - z.topor, Zdrowia());
        Pusc(0.4f);

        // the fish shows while the player is in the water and is hit (the level's fish swims below the
        // line of fire until Poziom raises it)
        Idz(() => p.ryba.transform.position, 4);
        var ryba = p.ryba.transform.GetChild(0);
        Assert.True(ryba.gameObject.activeSelf);
        Celuj(ryba.position);
        Wcisnij("pila");
        Assert.Equal(75, p.ryba.hp);
    }

    [Fact]
    public void J6_throwing_spends_stones_grenades_rockets_and_hurts_the_enemy()
    {
        Graj(("firstRun", 1), ("monety", 1000), ("item_kamien_klocek_count", 3), ("ammoNoz_m", 3), ("ammoGranat_m", 100), ("ammoBazooka_m", 100));
        p.inwentarz.onClick.Invoke();
        Host.Frame();
        p.inwentarz.onClick.Invoke();
        var kafel = Kafel("item_kamien_klocek");
        Assert.Equal("3", Txt(kafel).text);
        Wcisnij("noz");
        Assert.Equal("3", p.amunicja.text);
        Host.Run(0.5f);
        Assert.True(GameObject.Find("kamienRzucany(Clone)").GetComponent<Rigidbody>().velocity.z > 20);
        Assert.Equal(("2", 2, "2"), (p.amunicja.text, PlayerPrefs.GetInt("item_kamien_klocek_count"), Txt(kafel).text));
        Pusc();

        foreach (var (bron, nazwa) in new[] { ("granat", "granat(Clone)"), ("bazooka", "rakieta(Clone)") })
        {
            Wcisnij(bron);
            Assert.Equal("100", p.amunicja.text);
            Host.Run(0.5f);
            Assert.Equal("99", p.amunicja.text);
            Assert.True(GameObject.Find(nazwa).GetComponent<Rigidbody>().velocity.z > 10);
            Pusc();
        }

        // a stone thrown at a human enemy hurts it and is gone
        var z = Zombie();
        Idz(() => z.transform.position, 5);
        int n = Rzucone("kamienRzucany(Clone)");
        Wcisnij("noz");
        Host.Run(0.6f);
        Assert.Contains(100 - z.noz, Zdrowia());
        Assert.Equal(n, Rzucone("kamienRzucany(Clone)"));
        Pusc();
        // the last stone, thrown away, takes the stone tile with it
        Celuj(Gracz - z.transform.position + Gracz);
        Wcisnij("noz");
        Pusc();
        Assert.Equal(0, PlayerPrefs.GetInt("item_kamien_klocek_count"));
        Assert.Null(Kafel("item_kamien_klocek"));

        // no stones, no arrows
        Wcisnij("noz");
        Host.Run(0.5f);
        Assert.Equal("YOU NEED MORE STONES TO THROW", p.info.text);
        Pusc(2);
        Assert.Equal("", p.info.text);
        Wcisnij("trucizna");
        Host.Run(0.5f);
        Assert.Equal("YOU NEED MORE ARROWS TO SHOOT", p.info.text);
    }

    [Fact]
    public void J7_joystick_moves_jump_jetpack_regeneration_and_falling_off()
    {
        Graj();
        Assert.Equal(1f, Gracz.y, 1);
        // 5 units a second, on the ground, away from the dinosaur's walk
        Host.SetAxis("Horizontal", -1);
        Host.Run(3);
        Host.SetAxis("Horizontal", 0);
        Assert.Equal((-15f, 0f, 1f), ((float)Math.Round(Gracz.x), (float)Math.Round(Gracz.z), (float)Math.Round(Gracz.y)));

        // a jump from the ground lifts; pressed again while falling it does nothing
        p.skok.GetComponent<Button>().onClick.Invoke();
        Host.Run(0.3f);
        Assert.True(Gracz.y > 2);
        Host.RunUntil(() => !p.gracz.GetComponent<CharacterController>().isGrounded, 2);
        float y = Gracz.y;
        p.skok.GetComponent<Button>().onClick.Invoke();
        Host.Run(0.1f);
        Assert.True(Gracz.y < y);
        Host.Run(2);
        Assert.Equal(1f, Gracz.y, 1);

        // the jetpack flies and hides the jump button; off again, the player lands
        p.postac.jetpack();
        Host.Run(3);
        Assert.False(p.skok.activeSelf);
        Assert.True(Gracz.y > 5);
        p.postac.jetpack();
        Host.Run(4);
        Assert.True(p.skok.activeSelf);
        Assert.Equal(1f, Gracz.y, 1);

        // hurt (a bite, as the dinosaurs deal it), then standing still 5 s regains 1 HP per 0.5 s, up to 500
        globalData.dane.hpGracza(-10);
        Assert.Equal("490 HP", p.hp.text);
        Host.SetAxis("Horizontal", 1);
        Host.Frame();
        Host.SetAxis("Horizontal", 0);
        Host.Run(4.5f);
        Assert.Equal(490, globalData.dane.hpWartosc);
        Host.Run(2.6f);
        Assert.InRange(globalData.dane.hpWartosc, 494, 496);
        Host.Run(5);
        Assert.Equal("500 HP", p.hp.text);

        // falling below the surface ends the game
        p.gracz.transform.position = new Vector3(0, -11, 0);
        Host.Run(0.1f);
        Assert.False(p.UIGry.activeSelf);
        Assert.True(p.kameraSmierci.activeSelf);
        Host.Run(2);
        Assert.NotSame(p, Poziom.Ostatni);
    }

    // ---- faults in the rules these jobs rest on ----

    // With nothing to throw, rzutObiektu's shared launch must push nothing: no exception before any
    // throw, and the object thrown last is not pushed again.
    [Fact]
    public void Throwing_with_nothing_to_throw_launches_nothing_and_logs_no_error()
    {
        Graj(("firstRun", 1), ("monety", 1000), ("item_kamien_klocek_count", 1), ("ammoNoz_m", 1));
        // no arrows, nothing thrown yet
        Wcisnij("trucizna");
        Host.Run(0.5f);
        Assert.Equal("YOU NEED MORE ARROWS TO SHOOT", p.info.text);
        Assert.Empty(Host.Errors);
        Pusc();
        // the last stone flies; a throw with no stones left leaves it alone
        Wcisnij("noz");
        Pusc();
        var kamien = GameObject.Find("kamienRzucany(Clone)").GetComponent<Rigidbody>();
        float v = kamien.velocity.z;
        Wcisnij("noz");
        Host.Run(0.5f);
        Assert.Equal("YOU NEED MORE STONES TO THROW", p.info.text);
        Assert.Equal(v, kamien.velocity.z);
    }

    // The cocktail shows the crafted "2,2,2,1,0,0_count", the count its throws spend.
    [Fact]
    public void The_cocktail_shows_the_count_its_throws_spend()
    {
        Graj(("firstRun", 1), ("monety", 1000), ("ammoKoktajl_m", 100), ("2,2,2,1,0,0_count", 2));
        Wcisnij("koktajl");
        Assert.Equal("2", p.amunicja.text);
        Pusc();
        Assert.Equal(1, PlayerPrefs.GetInt("2,2,2,1,0,0_count"));
        Assert.Equal("1", p.amunicja.text);
    }
}
