// Jobs J22–J28: building, inventory drag and drop, crafting, the tutorial, day and night, the small
// parts and the saved account data, played on the level as Poziom builds it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using O = UnityEngine.Object;

public class BuildTests
{
    /// <summary>
    /// Frame step in seconds for the walking and tutorial loops; at 0.05 s, the 20-step sidestep in
    /// Idz lasts one second of game time.
    /// </summary>
    const float DT = 0.05f;
    /// <summary>
    /// Level of the current test, set by Graj or by the test itself and read by every helper below.
    /// </summary>
    Poziom p;

    // A returning player (tutorial done, coins saved) holding the given items.
    void Graj(params (string, int)[] itemy)
    {
        // Host.Reset comes first so that prefs and objects from an earlier test do not carry over.
        Host.Reset();
        foreach (var (k, v) in new[] { ("tutorial", 1), ("firstRun", 1), ("monety", 1000) }) PlayerPrefs.SetInt(k, v);
        // Each count is stored under the item name plus "_count", so ("c_kamien_klocek", 5) writes
        // c_kamien_klocek_count = 5, the key that Stan reads back.
        foreach (var (k, v) in itemy) PlayerPrefs.SetInt(k + "_count", v);
        // The prefs are written before Zasoby and Zbuduj, so the level is built with these counts;
        // Zbuduj gets false here, while the tutorial tests build with its default.
        Poziom.Zasoby();
        p = Poziom.Zbuduj(false);
        // A fifth of a second lets the new level's start-up code run before the test acts.
        Host.Run(0.2f);
    }
    /// <summary>
    /// Takes each direct child of t (a slot) and returns that slot's first child, the holder that
    /// tiles are parented to; a table of 16 slots gives 16 holders in sibling order.
    /// </summary>
    static Transform[] H(Transform t) => t.Cast<Transform>().Select(s => s.GetChild(0)).ToArray();
    /// <summary>
    /// The crafting slots hang under the first child of the crafting object.
    /// </summary>
    Transform[] Sloty => H(p.crafting.transform.GetChild(0));
    /// <summary>
    /// Searches the tiles of page 2, then page 1, then the bar, holder by holder, and returns the
    /// first one named n, or null; if two tiles share a name, the one on page 2 wins.
    /// </summary>
    Transform Kafel(string n) => H(p.strona_2).Concat(H(p.strona_1)).Concat(H(p.wszystkieItemy))
        .SelectMany(h => h.Cast<Transform>()).FirstOrDefault(t => t.name == n);
    /// <summary>
    /// A tile's count label is the Text on its second child, which the tests compare with the
    /// stored count.
    /// </summary>
    static string Ile(Transform kafel) => kafel.GetChild(1).GetComponent<Text>().text;
    /// <summary>
    /// A missing key reads as 0 here, which J24 relies on for an item not yet crafted.
    /// </summary>
    static int Stan(string n) => PlayerPrefs.GetInt(n + "_count");
    /// <summary>
    /// Positions match within 0.05 units, which leaves room for float error in placed blocks.
    /// </summary>
    static void Blisko(Vector3 a, Vector3 b) => Assert.True(Vector3.Distance(a, b) < 0.05f, $"{a} != {b}");
    /// <summary>
    /// The frame after the drop lets the drop handlers reparent the tile before the test looks at
    /// it.
    /// </summary>
    void Drag(Transform kafel, Transform cel) { Host.Drag(kafel.gameObject, cel.gameObject); Host.Frame(); }
    void Drag(string n, Transform cel) => Drag(Kafel(n), cel);
    /// <summary>
    /// onClick.Invoke on its own ignores interactable and visibility, so both are asserted first; a
    /// hidden or disabled button then fails the test instead of acting.
    /// </summary>
    void Klik(Button b) { Assert.True(b.interactable && b.gameObject.activeInHierarchy); b.onClick.Invoke(); Host.Frame(); }
    /// <summary>
    /// Each char puts one tile into the next crafting slot, counting from od: '0' puts a plank tile
    /// and any other char a stone tile, so Wloz("111", 2) fills slots 2, 3 and 4 with stones.
    /// </summary>
    void Wloz(string kody, int od = 0) { foreach (var c in kody) Drag(c == '0' ? "item_deska_klocek" : "item_kamien_klocek", Sloty[od++]); }
    /// <summary>
    /// The Toggle fires onValueChanged only on a change, so every toggle is turned off first and
    /// the chosen one always goes from off to on; -1 leaves no slot selected.
    /// </summary>
    void Wybierz(int i) { foreach (var t in p.sloty) t.isOn = false; if (i >= 0) p.sloty[i].isOn = true; }
    // A touch on the building area over a world point; held for a long press.
    void Tap(Vector3 w, float hold = 0)
    {
        var s = Camera.main.WorldToScreenPoint(w);
        // The pointer goes down on the building area's object while the mouse sits at the world
        // point projected by the main camera.
        Host.PointerDown(p.tworzenie.gameObject); Host.MouseDown(s); Host.Frame();
        // The default hold of 0 makes a short tap, while J22 holds for 0.6 s to make a long press.
        if (hold > 0) Host.Run(hold);
        Host.MouseUp(s); Host.Frame(); Host.Frame();
    }
    // The joystick pushed towards a point, the player turned to face it; blocked, it steps aside.
    void Idz(Func<Vector3> cel, Func<bool> done, float max)
    {
        // bylo is the player's position at the previous step, and bok counts the steps left in a
        // sidestep.
        var bylo = Vector3.zero; int bok = 0;
        Host.RunUntil(() =>
        {
            // Only the horizontal gap counts, so the target's height cannot keep the walk going.
            var d = cel() - p.gracz.transform.position; d.y = 0;
            // Stopping within 0.2 units also keeps LookRotation below from ever getting a zero
            // vector.
            if (done() || d.magnitude < 0.2f) return true;
            // Moving less than 0.001 units since the last step counts as blocked and starts 20
            // steps of Horizontal 1 with Vertical 0; this check is skipped while a sidestep is
            // running.
            if (bok > 0) bok--; else if (Vector3.Distance(bylo, p.gracz.transform.position) < 1e-3f) bok = 20;
            bylo = p.gracz.transform.position;
            // The facing is set directly on every step, so Vertical 1 walks straight at the
            // target.
            p.gracz.transform.rotation = Quaternion.LookRotation(d);
            Host.SetAxis("Vertical", bok > 0 ? 0 : 1); Host.SetAxis("Horizontal", bok > 0 ? 1 : 0);
            return false;
        }, max, DT);
        // The axes are zeroed afterwards, so the player stops whether the walk ended by done, by
        // arriving or by running out of time.
        Host.SetAxis("Vertical", 0); Host.SetAxis("Horizontal", 0);
    }
    void Zbierz(string tag)
    {
        // The pickups are listed and sorted by distance once, before any walking, so the order
        // stays fixed; each walk ends when its pickup is destroyed (a destroyed Unity object
        // compares equal to null) or after 200 s.
        foreach (var z in O.FindObjectsOfType<zbierzItem>().Where(z => z.tag == tag && z.isActiveAndEnabled)
            .OrderBy(z => Vector3.Distance(z.transform.position, p.gracz.transform.position)).ToList())
            Idz(() => z.transform.position, () => z == null, 200);
    }

    [Fact]
    public void J22_building_places_turns_removes_and_plants_blocks()
    {
        // Each item is later dragged into the bar holder of the same index, so Wybierz(i) selects
        // nazwy[i].
        var nazwy = new[] { "c_kamien_klocek", "c_drewno_klocek", "c_stol_obrot", "c_kolor_czerwony_klocek", "item_jajo_klocek", "fish_klocek" };
        // Counts pair by index: 5 of c_kamien_klocek, 3 of c_drewno_klocek, 2 tables, 2 colour
        // blocks, 1 egg and 1 fish.
        Graj(nazwy.Select((n, i) => (n, new[] { 5, 3, 2, 2, 1, 1 }[i])).ToArray());
        Klik(p.inwentarz);
        for (int i = 0; i < 6; i++) Drag(nazwy[i], H(p.wszystkieItemy)[i]);
        Klik(p.inwentarz);
        var swiat = p.swiat.transform;
        // Each new object is the world's last child, so Ostatni gives the latest one placed.
        Transform Ostatni() => swiat.GetChild(swiat.childCount - 1);

        Wybierz(0); Tap(new Vector3(2, 0, 6));
        var kamien = Ostatni();
        // A tap on the ground at (2, 0, 6) centres the block at height 1.25, half the 2.5 step
        // used for stacking below.
        Blisko(new Vector3(2, 1.25f, 6), kamien.position);
        // One block is spent: the count goes from 5 to 4, both in prefs and on the tile's label.
        Assert.Equal(4, Stan("c_kamien_klocek")); Assert.Equal("4", Ile(Kafel("c_kamien_klocek")));
        // A tap 1.25 above the stone's centre hits its top face, so the new block sits 2.5 higher.
        Wybierz(1); Tap(kamien.position + Vector3.up * 1.25f);
        var drewno = Ostatni();
        Assert.Equal("c_drewno_klocek(Clone)", drewno.name);
        Blisko(kamien.position + Vector3.up * 2.5f, drewno.position);
        // The wooden block count goes from 3 to 2.
        Assert.Equal(2, Stan("c_drewno_klocek"));
        // a stone against the wooden block is refused, against the stone block it goes beside it
        Wybierz(0); Tap(drewno.position - Vector3.forward * 1.25f);
        // The refused tap adds nothing: the world still has two children and the count stays at 4.
        Assert.Equal(2, swiat.childCount); Assert.Equal(4, Stan("c_kamien_klocek"));
        Tap(kamien.position - Vector3.forward * 1.25f);
        var obok = Ostatni();
        Blisko(kamien.position - Vector3.forward * 2.5f, obok.position);
        // The stone count goes from 4 to 3.
        Assert.Equal(3, Stan("c_kamien_klocek"));
        // a colour block against a block goes beside it as a block
        Wybierz(3); Tap(obok.position - Vector3.right * 1.25f);
        var kolor = Ostatni();
        Assert.Equal("c_kolor_czerwony_klocek(Clone)", kolor.name);
        Blisko(obok.position - Vector3.right * 2.5f, Ostatni().position);

        // the table opens the rotation panel; taps wait for it; it is spent on confirm
        Wybierz(2); Tap(new Vector3(-3, 0, 6));
        var stol = Ostatni();
        // The count still reads 2 while the panel is open, because nothing is spent when the table
        // is placed.
        Assert.True(p.obrot.gameObject.activeSelf); Assert.Equal(2, Stan("c_stol_obrot"));
        // A tap while the panel is open places nothing, so the table is still the last child.
        Tap(new Vector3(-3, 0, 10));
        Assert.Same(stol, Ostatni());
        Klik(p.obrot.obroc);
        // One press turns it 90° about y, checked to one decimal.
        Assert.Equal(90, stol.eulerAngles.y, 1);
        Klik(p.obrot.zatwierdz);
        // Confirming closes the panel and spends the table: the count goes from 2 to 1.
        Assert.False(p.obrot.gameObject.activeSelf); Assert.Equal(1, Stan("c_stol_obrot"));

        // a long press removes the wooden block and drops its pickup; a stone block stays
        Wybierz(-1);
        var gdzie = drewno.position;
        // A 0.6 s press on the wooden block's front face, 1.25 in front of its centre.
        Tap(gdzie - Vector3.forward * 1.25f, 0.6f);
        Assert.True(drewno == null);
        // Single requires exactly one pickup with that name.
        var z = O.FindObjectsOfType<zbierzItem>().Single(x => x.name == "c_drewno_klocek(Clone)");
        Assert.True(z.enabled); Blisko(gdzie, z.transform.position);
        // a short tap right after it is no long press
        Tap(kolor.position + Vector3.up * 1.25f);
        Host.Run(0.6f);
        Assert.True(kolor != null);
        // A long press on the stone block leaves it in place.
        Tap(obok.position + Vector3.up * 1.25f, 0.6f);
        Assert.True(obok != null);
        Host.Run(0.5f);

        // fruit and egg blocks plant a fruit and an egg, left where they are
        var zjedz = p.panelJedzenia.transform.GetChild(0).GetComponent<Button>();
        var zostaw = p.panelJedzenia.transform.GetChild(1).GetComponent<Button>();
        // Slot 3 holds one colour block after the earlier placement (2 to 1); on bare ground it
        // plants "1. banan_owoc(Clone)" and opens the food panel.
        Wybierz(3); Tap(new Vector3(-6, 0, 6));
        var owoc = Ostatni();
        Assert.Equal("1. banan_owoc(Clone)", owoc.name); Assert.True(p.panelJedzenia.activeSelf);
        Klik(zostaw); Host.Frame();
        Assert.False(p.panelJedzenia.activeSelf); Assert.True(owoc != null);
        // That placement spent the last colour block, and at 0 the key is deleted instead of kept.
        Assert.False(PlayerPrefs.HasKey("c_kolor_czerwony_klocek_count"));
        Wybierz(4); Tap(new Vector3(-9, 0, 6));
        Assert.NotNull(Ostatni().GetComponent<createDino>());
        Klik(zostaw); Host.Frame();
        // a hurt and hungry player eats a fish: food +5..9, HP +20
        globalData.dane.hpGracza(-100);
        eatingAndDrinking.getInstance.foodAmount = 50;
        Wybierz(5); Tap(new Vector3(-12, 0, 6));
        var ryba = Ostatni();
        Assert.Equal("fish_null(Clone)", ryba.name);
        int hp = globalData.dane.hpWartosc;
        Klik(zjedz); Host.Frame();
        // The HP gain must be 20; up to 21 is accepted.
        Assert.InRange(globalData.dane.hpWartosc - hp, 20, 21);
        Assert.Equal(globalData.dane.hpWartosc + " HP", p.hp.text);
        // Food starts at 50; the lower bound of 54.9 allows float error on a gain of 5.
        Assert.InRange(eatingAndDrinking.getInstance.foodAmount, 54.9f, 59);
        Assert.True(ryba == null);
        // Nothing may be logged as an error during the whole test.
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J23_tiles_move_between_pages_bar_and_crafting_table()
    {
        Graj(("item_deska_klocek", 3), ("item_kamien_klocek", 6));
        Klik(p.inwentarz);
        // z is the tile's starting holder.
        var d = Kafel("item_deska_klocek"); var z = d.parent;
        Drag(d, H(p.strona_1)[0]);
        // Dropped on page 1's first holder, the tile stays in z.
        Assert.Same(z, d.parent);
        Drag(d, H(p.wszystkieItemy)[0]);
        // In a bar holder the tile becomes the holder's second child, after one that was already
        // there.
        Assert.Same(H(p.wszystkieItemy)[0], d.parent); Assert.Equal(1, d.GetSiblingIndex());
        Drag(d, H(p.strona_2)[9]);
        // Moving tiles spends nothing: there are still 3 planks.
        Assert.Same(H(p.strona_2)[9], d.parent); Assert.Equal(3, Stan("item_deska_klocek"));

        var k = Kafel("item_kamien_klocek");
        // Two stones go into slots 0 and 1, so the count goes from 6 to 4 in prefs and on the
        // label.
        Wloz("11");
        Assert.Equal(4, Stan("item_kamien_klocek")); Assert.Equal("4", Ile(k));
        Host.Run(0.2f);
        // After 0.2 s, the copy in slot 0 has a first child named "1", the same code Wloz uses for
        // a stone.
        Assert.Equal("1", Sloty[0].GetChild(0).GetChild(0).name);
        // a copy dragged back onto a tile of its kind adds to its count
        Drag(Sloty[0].GetChild(0), k.parent);
        // The count is back to 5 and slot 0 is empty.
        Assert.Equal(5, Stan("item_kamien_klocek")); Assert.Equal("5", Ile(k));
        Assert.Equal(0, Sloty[0].childCount);
        // five stones make the axe: dragged to the inventory it is added and the slots cleared
        Wloz("1"); Wloz("111", 2);
        Host.Run(0.2f);
        Assert.Equal("1,1,1,1,1", p.wynikCraftingu.GetChild(0).name);
        Drag(p.wynikCraftingu.GetChild(0), H(p.strona_2)[12]);
        Host.Frame();
        // The crafted item gets its own count key, "1,1,1,1,1_count", and a tile with that name.
        Assert.Equal(1, Stan("1,1,1,1,1")); Assert.NotNull(Kafel("1,1,1,1,1"));
        Assert.All(Sloty, s => Assert.Equal(0, s.childCount));
        // The stones in the slots are spent, not refunded, so the stone count stays at 1.
        Assert.Equal(0, p.wynikCraftingu.childCount); Assert.Equal(1, Stan("item_kamien_klocek"));
        // the last stone spent in a slot and dragged back to the page comes as a tile of its own name:
        // in the bar it is the knife
        Wloz("1"); Host.Run(0.2f);
        Assert.Null(Kafel("item_kamien_klocek"));
        Drag(Sloty[0].GetChild(0), H(p.strona_2)[15]); Host.Frame();
        // The tile that came back goes into the bar like any other tile.
        Drag("item_kamien_klocek", H(p.wszystkieItemy)[1]);
        Wybierz(1);
        Assert.Equal(new[] { "noz" }, p.bronie.Cast<Transform>().Where(b => b.gameObject.activeSelf).Select(b => b.name));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J24_crafting_matches_a_recipe_in_any_order()
    {
        Graj(("item_deska_klocek", 13), ("item_kamien_klocek", 6));
        Klik(p.inwentarz);
        // A stone and two planks in slots 0 to 2 match no recipe, so there is no result.
        Wloz("100"); Host.Run(0.2f);
        Assert.Equal(0, p.wynikCraftingu.childCount);
        // Slots 3 to 5 complete four planks and two stones; the result is named "0,0,0,0,1,1"
        // although the slots hold 1,0,0,0,1,0 in order.
        Wloz("010", 3); Host.Run(0.2f);
        Assert.Equal("0,0,0,0,1,1", p.wynikCraftingu.GetChild(0).name);
        p.crafting.clearAllSlots(); Host.Frame();
        Assert.All(Sloty, s => Assert.Equal(0, s.childCount));

        // create spends its recipe panel's 2 planks and 4 stones once and adds the item; with too few, nothing
        PlayerPrefs.SetInt("item_kamien_klocek_count", 3);
        int deski = Stan("item_deska_klocek");
        Klik(p.stworz); Host.Run(0.2f);
        // With only 3 stones, nothing changes.
        Assert.Equal((deski, 3, 0), (Stan("item_deska_klocek"), Stan("item_kamien_klocek"), Stan("1,1,1,1,0,0")));
        PlayerPrefs.SetInt("item_kamien_klocek_count", 4);
        Klik(p.stworz); Host.Run(0.2f);
        // With 4 stones, planks drop by 2 and one "1,1,1,1,0,0" is added.
        Assert.Equal((deski - 2, 1), (Stan("item_deska_klocek"), Stan("1,1,1,1,0,0")));
        // The stones go from 4 to 0, so the key is deleted, and the new item gets a tile.
        Assert.False(PlayerPrefs.HasKey("item_kamien_klocek_count")); Assert.NotNull(Kafel("1,1,1,1,0,0"));
    }

    // Waits for a prompt of the tutorial, lets it fade in and taps it away.
    void Podp(string n, Action przed = null)
    {
        // Waits up to 30 s of game time, in DT steps, for an active object whose name starts with
        // n; on failure the message gives n.
        Assert.True(Host.RunUntil(() => Znajdz(p.tutorial.transform, n) != null, 30, DT), n);
        Host.Run(1.1f, DT);
        // przed runs while the prompt is still showing, before the tap that dismisses it.
        przed?.Invoke();
        // A press and a release at the screen origin, one frame each.
        Host.MouseDown(Vector3.zero); Host.Frame(DT); Host.MouseUp(Vector3.zero); Host.Frame(DT);
    }
    /// <summary>
    /// Searches depth-first in child order: a child whose name starts with n and is active in the
    /// hierarchy is returned before anything below it; otherwise its subtree is searched, and null
    /// comes back if nothing matches.
    /// </summary>
    static Transform Znajdz(Transform t, string n) => t.Cast<Transform>()
        .Select(c => c.name.StartsWith(n) && c.gameObject.activeInHierarchy ? c : Znajdz(c, n)).FirstOrDefault(c => c != null);

    [Fact]
    public void J25_tutorial_is_played_from_its_first_prompt_to_scene_1()
    {
        // No Graj here, so the tutorial, firstRun and monety prefs are absent, as for a first-time
        // player.
        Host.Reset();
        Poziom.Zasoby();
        // Scenes 0 and 1 build the level with Zbuduj's default, and scene 2 is a menu with the
        // tutorial toggle.
        Host.RegisterScene(0, "poziom", () => Poziom.Zbuduj());
        Host.RegisterScene(1, "poziom 1", () => Poziom.Zbuduj());
        Host.RegisterScene(2, "menu", () => new GameObject("tutorial").AddComponent<Toggle>().gameObject.AddComponent<showTutorial>());
        Host.LoadScene(2); Host.Frame();
        // In the menu the toggle is on and the tutorial pref is 0.
        Assert.True(O.FindObjectOfType<Toggle>().isOn); Assert.Equal(0, PlayerPrefs.GetInt("tutorial"));
        Host.LoadScene(0);
        // LoadScene ran Zbuduj, and Ostatni is the level it built.
        p = Poziom.Ostatni;
        // The prompts must appear in this order, each one tapped away before the next.
        foreach (var n in new[] { "1.Joystick", "dalej", "2.buttons", "3.tree", "4.cutFaster", "5.CollectAll" }) Podp(n);

        // five planks: the one lying about, then split plants of the tree chopped by hand
        Zbierz("item_deska_klocek");
        // Each round fells the tree once; the loop ends at five planks or after 300 s of game
        // time.
        while (Stan("item_deska_klocek") < 5 && Time.time < 300)
        {
            Assert.Null(Znajdz(p.tutorial.transform, "7.Bonfire"));
            // The tree's position is read once per round; the player stands 2.4 in front of it on
            // -z and faces +z.
            var t = O.FindObjectOfType<recreateTree>().transform.position;
            Idz(() => t - Vector3.forward * 2.4f, () => false, 200);
            var r = O.FindObjectOfType<roslinaDiv>();
            p.gracz.transform.rotation = Quaternion.identity;
            p.strzelanie.strzelaj();
            // Hits continue until the roslinaDiv's hp reaches 0 or 20 s pass.
            Host.RunUntil(() => r.hp <= 0, 20, DT);
            p.strzelanie.przestanStrzelac();
            // Then the player walks to six points at x ±1.5 with z offsets of -2.4, 0 and -2.4, 5
            // s each, sweeping the ground beside the tree.
            foreach (var x in new[] { -1.5f, 1.5f })
                foreach (var dz in new[] { -2.4f, 0, -2.4f }) Idz(() => t + new Vector3(x, 0, dz), () => false, 5);
        }
        Podp("7.Bonfire");
        Klik(p.inwentarz);
        // Opening the inventory must bring the drag prompt within 5 s.
        Assert.True(Host.RunUntil(() => Znajdz(p.tutorial.transform, "8.DragDrop") != null, 5, DT));
        // A plank goes into bar holder 0, so slot 0 selects planks.
        Drag("item_deska_klocek", H(p.wszystkieItemy)[0]);
        Assert.True(Host.RunUntil(() => Znajdz(p.tutorial.transform, "9.CloseTable") != null, 5, DT));
        Host.Run(1.1f, DT);
        Klik(p.inwentarz);
        Assert.True(Host.RunUntil(() => Znajdz(p.tutorial.transform, "10.Select") != null, 5, DT));
        Host.Run(1.1f, DT);
        // Selecting slot 0 must bring the prompt about adding planks.
        p.sloty[0].isOn = true;
        // every plank dropped into the fire feeds it; then the seeds step comes
        Assert.True(Host.RunUntil(() => Znajdz(p.tutorial.transform, "11.AddPlanks") != null, 5, DT));
        // Taps the fire, then waits 0.3 s, over and over until the seeds prompt shows, for at most
        // 30 s.
        Assert.True(Host.RunUntil(() => { Tap(p.ognisko.transform.position); Host.Run(0.3f, DT); return Znajdz(p.tutorial.transform, "13.Seeds") != null; }, 30, DT));
        // Every plank is spent, so the key is gone.
        Assert.False(PlayerPrefs.HasKey("item_deska_klocek_count"));
        foreach (var n in new[] { "13.Seeds", "14.Plants", "15.Fruits", "16.Stones" }) Podp(n);

        Zbierz("item_kamien_klocek");
        Assert.True(Stan("item_kamien_klocek") >= 7, "seven stones to collect");
        Podp("17.Crafting");
        Podp("18.Club", () =>
        {
            // Five stones make the "1,1,1,1,1" result, which is dragged to the first empty page-2
            // holder before the tap.
            Wloz("11111");
            Host.Run(0.2f, DT);
            Drag(p.wynikCraftingu.GetChild(0), H(p.strona_2).First(h => h.childCount == 0));
        });
        // That tile goes into bar holder 1.
        Podp("19.SelectClub", () => Drag("1,1,1,1,1", H(p.wszystkieItemy)[1]));
        Podp("20.SelectClubTable");
        Podp("23.EggsAndDino");
        p.sloty[1].isOn = true;
        // Selecting slot 1 arms "topor".
        Assert.Equal("topor", globalData.dane.nazwaAktualnejBroni);
        var dino = O.FindObjectsOfType<enemyCtrlSingle>().Single(e => e.name.StartsWith("enemyTut"));
        // The player walks until within 4 units of the enemy, for at most 30 s.
        Idz(() => dino.transform.position, () => Vector3.Distance(dino.transform.position, p.gracz.transform.position) < 4, 30);
        p.strzelanie.strzelaj();
        // The player turns to the enemy on every frame of the attack, because the enemy moves.
        Host.RunUntil(() =>
        {
            var d = dino.transform.position - p.gracz.transform.position; d.y = 0;
            p.gracz.transform.rotation = Quaternion.LookRotation(d);
            return dino.hp <= 0;
        }, 30, DT);
        p.strzelanie.przestanStrzelac();
        Podp("24.CollectEggs");
        var mieso = O.FindObjectsOfType<regenerateFoodOrWater>().Single(m => m.name.StartsWith("Meat"));
        Assert.True(Host.RunUntil(() => Znajdz(p.tutorial.transform, "25.CollectMeat") != null, 5, DT));
        // The player walks to the meat until foodCount is above 0.
        Idz(() => mieso.transform.position, () => PlayerPrefs.GetInt("foodCount") > 0, 20);
        // The tutorial then switches to scene 1 within 10 s and sets the tutorial pref to 1.
        Assert.True(Host.RunUntil(() => Host.SceneIndex == 1, 10, DT));
        Assert.Equal(1, PlayerPrefs.GetInt("tutorial"));
        Host.Frame();
        // The level built after the tutorial is finished has no tutorial object.
        Assert.True(Poziom.Ostatni.tutorial == null);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void J26_day_night_rain_and_raids_follow_game_time()
    {
        // the tutorial still on its first prompt: no raids, whatever the difficulty
        Host.Reset(); PlayerPrefs.SetInt("difficultyLevel", 1);
        Poziom.Zasoby(); p = Poziom.Zbuduj();
        var slonce = p.dzienNoc.transform; var start = slonce.rotation;
        // Brightness is the red channel of the grass material's _MainColor.
        float Jasno() => p.dzienNoc.grassMat.material.GetColor("_MainColor").r;
        float deszcz = 0, koniec = 0;
        // At 0.1 s per frame, the loop runs at least 3650 frames (365 s) and continues up to frame
        // 5399 only until the rain has ended.
        for (int i = 1; i < 5400 && (i <= 3650 || koniec == 0); i++)
        {
            Host.Frame(0.1f);
            // Ambient light must follow the grass brightness on every frame, to 4 decimals.
            Assert.Equal(Jasno(), RenderSettings.ambientIntensity, 4);
            // At 90 s the brightness is 1 − 90/270 ≈ 0.667, and the sun has turned from its start.
            if (i == 900) { Assert.Equal(1 - 90 / 270f, Jasno(), 2); Assert.NotEqual(start, slonce.rotation); }
            if (i == 3000) Assert.Equal(0.3f, Jasno(), 2);
            // At 300 s the brightness is 0.3, and at 365 s it is 1 − 5/270 ≈ 0.981.
            if (i == 3650) Assert.Equal(1 - 5 / 270f, Jasno(), 2);
            bool pada = p.deszcz.activeSelf && p.dzienNoc.clouds.activeSelf;
            // Rain starts on the first frame with both rain and clouds on, and ends on the first
            // later frame with both off.
            if (deszcz == 0 && pada) deszcz = Time.time;
            if (deszcz > 0 && koniec == 0 && !p.deszcz.activeSelf && !p.dzienNoc.clouds.activeSelf) koniec = Time.time;
        }
        // The rain must start between 30 and 500 s and last 15 to 35 s.
        Assert.InRange(deszcz, 30, 500); Assert.InRange(koniec - deszcz, 15, 35);
        Assert.Empty(O.FindObjectsOfType<jaskiniowiecPterodaktyl>());
        // once the tutorial is done, difficulty 1 sends the first raider within a minute
        Host.Reset(); PlayerPrefs.SetInt("tutorial", 1); PlayerPrefs.SetInt("difficultyLevel", 1);
        Poziom.Zasoby(); p = Poziom.Zbuduj(false);
        // The first raider must appear within 60 s of game time, at 0.1 s frames.
        Assert.True(Host.RunUntil(() => O.FindObjectOfType<jaskiniowiecPterodaktyl>() != null, 60, 0.1f));
        Assert.True(Vector3.Distance(O.FindObjectOfType<jaskiniowiecPterodaktyl>().transform.position, new Vector3(188.6f, 0, -614.9f)) < 1);
    }

    [Fact]
    public void J27_camera_pickup_rest_timer_nest_title_and_end_screen()
    {
        Graj();
        var rig = O.FindObjectOfType<smoothFollow2>().transform;
        // The camera's target is 4 up and 6 behind the player, in the player's local space.
        Vector3 Cel() => p.gracz.transform.TransformPoint(0, 4, -6);
        // One second of walking leaves the camera behind its target.
        Host.SetAxis("Vertical", 1); Host.Run(1); Host.SetAxis("Vertical", 0);
        float luka = Vector3.Distance(rig.position, Cel());
        Host.Frame();
        // One frame must close between 5% and 50% of the gap.
        Assert.InRange(Vector3.Distance(rig.position, Cel()), luka * 0.5f, luka * 0.95f);
        Host.Run(3);
        // After 3 s the camera is within 0.01 of its target and looks at the player within 1°.
        Assert.True(Vector3.Distance(rig.position, Cel()) < 0.01f);
        Assert.True(Vector3.Angle(rig.forward, p.gracz.transform.position - rig.position) < 1);

        // A plank pickup from Resources is placed at (5, 1, 5), along with an effect object.
        var z = O.Instantiate(Resources.Load<GameObject>("szescianyDoZebrania/c_drewno_klocek"), new Vector3(5, 1, 5), Quaternion.identity);
        var efekt = O.Instantiate(Resources.Load<GameObject>("prefabs/efekt"));
        Host.Run(0.5f);
        // At 0.5 s the collider is off and the pickup has turned about 90° around y.
        Assert.False(z.GetComponent<BoxCollider>().enabled); Assert.InRange(z.transform.eulerAngles.y, 85, 95);
        Host.Run(0.4f);
        // The effect still exists at 0.9 s.
        Assert.True(efekt != null);
        Host.Run(0.2f);
        // By 1.1 s the collider is back on and the effect has been destroyed.
        Assert.True(z.GetComponent<BoxCollider>().enabled); Assert.True(efekt == null);

        globalData.dane.hpGracza(-150);
        // Taking 150 from full health leaves "350 HP".
        Assert.Equal("350 HP", p.hp.text);
        Idz(() => p.odpoczynek.transform.position, () => false, 20);
        // Walking to the rest spot, for up to 20 s, brings HP back to 500.
        Assert.Equal("500 HP", p.hp.text);
        var gniazdo = O.FindObjectOfType<gniazdoCtrl>().transform;
        // The nest's first child turns on as the player comes near, within 30 s.
        Idz(() => gniazdo.position, () => gniazdo.GetChild(0).gameObject.activeSelf, 30);
        Assert.True(gniazdo.GetChild(0).gameObject.activeSelf);
        // Walking 8 units off on -z, for 5 s, turns it off again.
        Idz(() => gniazdo.position - Vector3.forward * 8, () => false, 5);
        Assert.False(gniazdo.GetChild(0).gameObject.activeSelf);

        // the match over, the end screen with the title
        Host.ProductName = "Wyspa";
        foreach (var (k, v) in new[] { ("killedEnemies", 3), ("expGained", 27), ("coinsEarned", 40), ("monety", 100) }) PlayerPrefs.SetInt(k, v);
        Text[] t = null;
        // Scene 3's objects are built when it loads, and t captures the texts.
        Host.RegisterScene(3, "stats", () =>
        {
            t = Enumerable.Range(0, 5).Select(i => new GameObject("t" + i).AddComponent<Text>()).ToArray();
            t[4].gameObject.AddComponent<getTitle>();
            // statsEnd gets the five texts and a kwota of 50.
            var s = new GameObject("koniec").AddComponent<statsEnd>(); s.txt = t; s.kwota = 50;
        });
        Host.LoadScene(3); Host.Frame();
        Assert.Equal("Wyspa", t[4].text);
        // t[1] is not checked.
        Assert.Equal(new[] { "ENEMIES KILLED: 3", "EXP GAINED: 27", "COINS EARNED: 40" }, new[] { t[0].text, t[2].text, t[3].text });
        // Coins go from 100 to 250 once the scene has loaded.
        Assert.Equal(250, PlayerPrefs.GetInt("monety"));
    }

    [Fact]
    public void J28_account_and_game_data_read_back_until_cleared()
    {
        Host.Reset();
        // No level is built; this class works on prefs alone.
        var hg = new HGarterPlayerPrefs();
        hg.SetAccountData("konto", "h1");
        hg.SetGameData("7", "dane", "h2", new[] { "start", "koniec" });
        hg.SetGameData("8", "inne", "h3", new string[0]);
        Assert.Equal(new[] { "konto", "h1" }, hg.GetAccountData());
        Assert.Equal(new[] { "dane", "h2" }, hg.GetGameData("7"));
        Assert.Equal(new[] { "start", "koniec" }, hg.GetSaveEvents("7"));
        // An id saved with no events and an id never saved both give null events.
        Assert.Null(hg.GetSaveEvents("8")); Assert.Null(hg.GetSaveEvents("9"));
        // Clear("7") wipes id 7's data and events and nothing else.
        hg.Clear("7");
        Assert.Equal(new[] { "", "" }, hg.GetGameData("7")); Assert.Null(hg.GetSaveEvents("7"));
        Assert.Equal(new[] { "konto", "h1" }, hg.GetAccountData());   // the shared account stays
        Assert.Equal(new[] { "inne", "h3" }, hg.GetGameData("8"));
    }
}
