// Jobs J8–J13 of JOBS.md: the level as Poziom builds it, loaded as scene 0 for a player
// past the tutorial, the frame loop running and input fed as the player gives it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using dane = globalData.dane;
using Object = UnityEngine.Object;

public class SurvivalTests
{
    Poziom p;
    Transform Gracz => p.gracz.transform;
    eatingAndDrinking Glod => eatingAndDrinking.getInstance;

    // A player past the tutorial starts the level with what he has saved.
    void Start(params (string key, int value)[] prefs)
    {
        p = Poziom.Uruchom(prefs.Prepend(("tutorial", 1)).ToArray());
        Host.Run(0.1f);
    }

    // The joystick pushed towards a point (the axes in the player's own frame) until done.
    bool Idz(Vector3 cel, Func<bool> done, float max = 20)
    {
        bool ok = Host.RunUntil(() =>
        {
            var d = cel - Gracz.position;
            d.y = 0;
            d = d.sqrMagnitude < 0.01f ? Vector3.zero : Gracz.InverseTransformDirection(d.normalized);
            Host.SetAxis("Horizontal", d.x);
            Host.SetAxis("Vertical", d.z);
            return done();
        }, max);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
        return ok;
    }

    bool Do(float x, float z, float r = 0.5f) => Idz(new Vector3(x, 0, z), () => Plasko(Gracz.position - new Vector3(x, 0, z)) < r);
    static float Plasko(Vector3 v) => new Vector2(v.x, v.z).magnitude;
    static GameObject Daj(string zasob, float x, float y, float z) => (GameObject)Object.Instantiate(Resources.Load(zasob), new Vector3(x, y, z), Quaternion.identity);

    // The tiles of an inventory page (a slot's holder holds its tile at 0).
    static Transform[] Kafle(Transform strona) => strona.Cast<Transform>().Select(s => s.GetChild(0)).Where(h => h.childCount > 0).Select(h => h.GetChild(0)).ToArray();
    Transform Kafel(string n) => Kafle(p.strona_2).FirstOrDefault(k => k.name == n);
    static string Licznik(Transform kafel) => kafel.GetChild(1).GetComponent<Text>().text;
    string Info => p.infoPanel.activeSelf ? p.infoPanel.transform.GetChild(0).GetComponent<Text>().text : null;

    [Fact]
    public void J8_damage_shows_hp_and_zero_ends_the_game()
    {
        Start();
        dane.hpGracza(-30);
        Assert.Equal("470 HP", p.hp.text);
        Assert.True(p.UIGry.activeSelf);
        Assert.False(p.kameraSmierci.activeSelf);

        dane.hpGracza(-470);
        Assert.Equal("0 HP", p.hp.text);
        Assert.True(p.kameraSmierci.activeSelf);
        Assert.False(p.UIGry.activeSelf);
        Assert.False(p.postac.enabled);
        var stary = p;
        Host.Run(1.9f);
        Assert.Same(stary, Poziom.Ostatni);
        Host.Run(0.2f);
        Assert.Equal(0, Host.SceneIndex);
        Assert.NotSame(stary, Poziom.Ostatni);
        Assert.True(stary.gracz == null);

        // the level starts again with full health
        p = Poziom.Ostatni;
        Host.Run(0.1f);
        Assert.True(p.UIGry.activeSelf);
        Assert.False(p.kameraSmierci.activeSelf);
        dane.hpGracza(-5);
        Assert.Equal("495 HP", p.hp.text);
    }

    [Fact]
    public void J9_pickups_fill_the_tables_and_untouched_ones_go_after_40s()
    {
        Start();
        p.inwentarz.onClick.Invoke();
        Host.Frame();
        Assert.Equal("5", Licznik(Kafel("c_kamien_klocek")));
        Assert.Null(Kafel("item_deska_klocek"));

        // the level's plank: a new tile in the second table
        var deska = p.deska;
        Assert.True(Idz(deska.transform.position, () => deska == null, 5));
        Host.Run(0.1f);
        Assert.Equal(1, PlayerPrefs.GetInt("item_deska_klocek_count"));
        Assert.Equal("1", Licznik(Kafel("item_deska_klocek")));
        Assert.Equal(2, Kafle(p.strona_2).Length);

        // two planks put down on the ground: the near one adds to the tile, the far one is left
        var blisko = Daj("owoce/deska", Gracz.position.x + 3, 1.25f, Gracz.position.z);
        var daleko = Daj("owoce/deska", 40, 1.25f, -40);
        Assert.True(Idz(blisko.transform.position, () => blisko == null, 5));
        Assert.Equal(2, PlayerPrefs.GetInt("item_deska_klocek_count"));
        Assert.Equal("2", Licznik(Kafel("item_deska_klocek")));
        Assert.Equal(2, Kafle(p.strona_2).Length);

        Host.Run(38);
        Assert.True(daleko != null);
        Host.Run(1.5f);
        Assert.True(daleko == null);
        Assert.Equal(2, PlayerPrefs.GetInt("item_deska_klocek_count"));
    }

    [Fact]
    public void J10_stones_add_knife_rounds_shown_while_the_knife_is_held()
    {
        Start();
        Assert.Equal(1, PlayerPrefs.GetInt("ammoNoz_m"));
        Assert.Equal("∞", p.amunicja.text);

        // with the hand held the round is saved, the HUD keeps the hand's count
        var k0 = p.kamienie[0];
        Assert.True(Idz(k0.transform.position, () => k0 == null, 5));
        Assert.Equal(2, PlayerPrefs.GetInt("ammoNoz_m"));
        Assert.Equal("∞", p.amunicja.text);

        p.gra.ustawBron("noz");
        Assert.Equal("2", p.amunicja.text);
        var k1 = p.kamienie[1];
        Assert.True(Idz(k1.transform.position, () => k1 == null, 5));
        Assert.Equal(3, PlayerPrefs.GetInt("ammoNoz_m"));
        Assert.Equal("3", p.amunicja.text);
    }

    [Fact]
    public void J11_meat_fruit_water_and_a_plant()
    {
        Start();
        // the meat a killed dinosaur leaves
        var mieso = (GameObject)Object.Instantiate(p.mieso, new Vector3(-3, 1, 0), Quaternion.identity);
        Assert.True(Idz(mieso.transform.position, () => mieso == null, 5));
        Assert.Equal(1, PlayerPrefs.GetInt("foodCount"));
        Assert.Equal("x1", p.ognisko.uiMeatCount.text);

        // a hungry player (the meter as minutes of play leave it) eats the level's banana, then a
        // pear put down near him when nearly full
        Glod.foodAmount = 50;
        var owoc = p.owoc;
        Assert.True(Idz(owoc.transform.position, () => owoc == null, 5));
        Assert.InRange(Glod.foodAmount, 54f, 59f);
        Assert.Equal(1, PlayerPrefs.GetInt("banan"));
        Glod.foodAmount = 97;
        var gruszka = Daj("owoce/2. gruszka_owoc", Gracz.position.x, 0.5f, Gracz.position.z + 3);
        Assert.True(Idz(gruszka.transform.position, () => gruszka == null, 5));
        Assert.InRange(Glod.foodAmount, 99f, 100f);
        Assert.Equal(1, PlayerPrefs.GetInt("gruszka"));

        // the tree shows its split plant
        Assert.True(Do(-15, 9));
        Assert.NotNull(p.drzewo.GetComponentInChildren<roslinaDiv>());
        Assert.False(p.drzewo.GetComponent<MeshRenderer>().enabled);

        // standing in water: 5 a second, up to 100
        Glod.waterAmount = 50;
        Assert.True(Do(-14, 0) && Do(12, -12));
        float w = Glod.waterAmount;
        Host.Run(2);
        Assert.InRange(Glod.waterAmount - w, 9.5f, 10.1f);
        Host.Run(12);
        Assert.InRange(Glod.waterAmount, 99.5f, 100f);
    }

    [Fact]
    public void J12_meters_drain_warn_and_an_empty_one_ends_the_game()
    {
        Start();
        Object.Destroy(p.dinozaury.gameObject);   // the meters alone: no dinosaur bites meanwhile
        var teksty = p.glod.transform;
        Host.Run(20, 0.1f);
        Assert.InRange(Glod.foodAmount, 90f, 97.6f);
        Assert.InRange(Glod.waterAmount, 96f, 98.1f);
        Assert.Equal($"FOOD {Mathf.Round(Glod.foodAmount)}/100", teksty.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.Equal($"WATER {Mathf.Round(Glod.waterAmount)}/100", teksty.GetChild(1).GetChild(1).GetComponent<Text>().text);
        Assert.Equal("", p.info.text);

        // minutes without food (the meters set, the rates untouched): the player, then the wife
        // starve; the later message wins
        Glod.foodAmount = 26;
        Assert.True(Host.RunUntil(() => p.info.text == "YOU ARE STARVING", 20, 0.1f));
        Assert.True(teksty.GetChild(0).GetComponent<Animator>().enabled);
        Glod.foodAmountWife = 26;
        Assert.True(Host.RunUntil(() => p.info.text == "YOUR FAMILY ARE STARVING", 20, 0.1f));

        Glod.waterAmount = 16;
        Assert.True(Host.RunUntil(() => p.info.text == "LOW WATER AMOUNT", 20, 0.1f));
        Assert.Equal(500, dane.hpWartosc);

        // the pet's meter runs out
        Glod.foodAmountTriceratops = 0.5f;
        Assert.True(Host.RunUntil(() => p.kameraSmierci.activeSelf, 10, 0.1f));
        Assert.False(p.UIGry.activeSelf);
        Host.Run(2.1f);
        Assert.NotSame(p, Poziom.Ostatni);
    }

    [Fact]
    public void J13_fireplace_burns_down_takes_planks_feeds_and_calls_the_family()
    {
        Start(("firstRun", 1), ("foodCount", 4), ("item_deska_klocek_count", 1));
        var o = p.ognisko;
        Assert.Equal("x4", o.uiMeatCount.text);
        Host.Run(10);
        Assert.InRange(o.flameValue, 79f, 81f);
        Assert.InRange(o.ps.main.startSize.constant, 2.37f, 2.43f);

        // a plank dragged to the bottom bar, selected and put down at the fire
        p.inwentarz.onClick.Invoke();
        Host.Frame();
        Host.Drag(Kafel("item_deska_klocek").gameObject, p.sloty[0].transform.GetChild(0).gameObject);
        p.inwentarz.onClick.Invoke();
        p.sloty[0].isOn = true;
        float f = o.flameValue;
        var ekran = p.kamera.WorldToScreenPoint(o.transform.position);
        Host.PointerDown(p.tworzenie.gameObject);
        Host.MouseDown(ekran);
        Host.Frame();
        Host.MouseUp(ekran);
        Host.PointerUp(p.tworzenie.gameObject);
        Host.Run(0.2f);
        Assert.InRange(o.flameValue - f, 9f, 10f);
        Assert.False(PlayerPrefs.HasKey("item_deska_klocek_count"));
        Assert.DoesNotContain(Object.FindObjectsOfType<zbierzItem>(), z => Plasko(z.transform.position - o.transform.position) < 3);

        // a hurt, hungry player eats: the food meter full, HP +100 up to 500
        dane.hpGracza(-150);
        Glod.foodAmount = 40;
        p.jedzenie.onClick.Invoke();
        Assert.True(p.panelMiesa.activeSelf);
        p.zjedz.onClick.Invoke();
        Assert.Equal(100f, Glod.foodAmount);
        Assert.Equal("450 HP", p.hp.text);
        Assert.Equal("x3", o.uiMeatCount.text);
        p.zjedz.onClick.Invoke();
        Assert.Equal("500 HP", p.hp.text);
        Assert.Equal("x2", o.uiMeatCount.text);

        // too far to drop food, then two portions at the fire call the family
        Assert.True(Do(8, 8));
        p.upusc.onClick.Invoke();
        Assert.Equal("You are too far of the fireplace. Get closer to feed family.", Info);
        Assert.Equal("x2", o.uiMeatCount.text);
        Assert.True(Do(-1, -1));
        p.upusc.onClick.Invoke();
        Assert.Null(Info);
        Assert.Equal("1/2", o.countInfo[0].text);
        Assert.Equal("x1", o.uiMeatCount.text);
        Assert.Single(o.meats);
        p.upusc.onClick.Invoke();
        Assert.All(o.countInfo, t => Assert.Equal("2/2", t.text));
        p.upusc.onClick.Invoke();
        Assert.Equal("Fireplace is full.", Info);
        p.zjedz.onClick.Invoke();
        Assert.Equal("You have nothing to eat. Consider hunting or collecting frutis.", Info);
        Assert.Equal("x0", o.uiMeatCount.text);

        Glod.foodAmountWife = Glod.foodAmountSon = 50;
        Assert.True(Host.RunUntil(() => o.foodCount == 0, 30));
        Assert.Equal("0/2", o.countInfo[0].text);
        Assert.Empty(o.meats);
        Assert.InRange(Glod.foodAmountWife, 99f, 100f);
        Assert.InRange(Glod.foodAmountSon, 99f, 100f);
    }

    // Death must stop mainCharacterCtrl's idle regeneration (an invoke goes on while the script is
    // disabled), so a player who dies standing still stays at "0 HP" until the level reloads.
    [Fact]
    public void Dying_while_standing_still_stays_at_0_HP_until_the_reload()
    {
        Start();
        Host.Run(6);
        Glod.foodAmount = 0.2f;
        Assert.True(Host.RunUntil(() => p.kameraSmierci.activeSelf, 5));
        Host.Run(1.5f);
        Assert.Same(p, Poziom.Ostatni);
        Assert.Equal(0, dane.hpWartosc);
        Assert.Equal("0 HP", p.hp.text);
    }
}
