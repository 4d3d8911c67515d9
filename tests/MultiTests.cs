// Multiplayer jobs M1–M8 (shared/JOBS.md), each played on the example's match (Mecz) through the
// frame loop and the Photon stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Object = UnityEngine.Object;

public class MultiTests
{
    Mecz m;

    // Launches the match with the saved data a player would have.
    void Graj(params (string, int)[] prefs)
    {
        // The given prefs act as saved data before launch, and 0.1 s lets start-up run.
        m = Mecz.Uruchom(prefs);
        Host.Run(0.1f);
    }

    [Fact]
    public void M1_first_launch_seeds_coins_and_ammo_and_fills_the_tables()
    {
        Graj();
        var i = m.ja.gra;
        Assert.Equal("x1000", i.monety.text);
        // The first launch seeds these ammo keys to 20, 80, 7, 98, 100 and 10, in this order.
        Assert.Equal(new[] { 20, 80, 7, 98, 100, 10 },
            new[] { "ammoPistolet_m", "ammoPistolet_k", "ammoShotgun_m", "ammoShotgun_k", "ammoBazooka_m", "ammoNoz_m" }.Select(k => PlayerPrefs.GetInt(k)));
        // Tiles reads "tag:count", and each starting item is at 500.
        Assert.Equal(new[] { "item_deska_klocek:500", "item_kamien_klocek:500" }, Tiles(i.tabelaItemow2));
        Assert.Equal(new[] { "1,1,1,1,1:500" }, Tiles(i.tabelaItemow1));

        // next launch: coins spent, pistol rounds used, the axe used up (key deleted at 0)
        PlayerPrefs.SetInt("monety", 250); PlayerPrefs.SetInt("ammoPistolet_m", 3); PlayerPrefs.DeleteKey("1,1,1,1,1_count");
        // Reloading scene 0 builds a new match, reached through Mecz.Ostatni.
        Host.LoadScene(0);
        Host.Run(0.1f);
        i = Mecz.Ostatni.ja.gra;
        Assert.Equal("x250", i.monety.text);
        // Saved values are not seeded again on a second launch: 250 is shown and 3 is kept.
        Assert.Equal(3, PlayerPrefs.GetInt("ammoPistolet_m"));
        // With its key deleted the axe has no tile, and the other two tiles remain.
        Assert.Empty(Tiles(i.tabelaItemow1));
        Assert.Equal(2, Tiles(i.tabelaItemow2).Length);
    }

    [Fact]
    public void M2_the_chosen_weapon_goes_out_and_the_copy_shows_it_alone()
    {
        Graj();
        // The copy receives only what Host.Deliver passes to it.
        var (me, kopia) = (m.ja, m.kopia);   // the copy gets, as another client would, what this one writes
        // the service's next send of this player's view, delivered to the copy
        void Przekaz() { Host.Run(0.1f); Host.Deliver(kopia.widok, me.widok.lastWritten); }
        me.gra.ustawBron("pistolet");
        Assert.Equal(new[] { "pistolet" }, Shown(me));
        // The ammo text "20/80" comes from the seeded ammoPistolet_m and ammoPistolet_k.
        Assert.Equal("20/80", me.gra.ammoCount.text);
        Host.Run(0.1f);
        // Only the weapon name is written.
        Assert.Equal(new object[] { "pistolet" }, me.widok.lastWritten);
        Assert.Null(kopia.widok.lastWritten);   // not this client's to write
        Host.Deliver(kopia.widok, me.widok.lastWritten);
        Assert.Equal(new[] { "pistolet" }, Shown(kopia));

        me.gra.ustawBron("topor");
        Przekaz();
        Assert.Equal(new[] { "topor" }, Shown(kopia));
        // The axe shows "∞" as its ammo.
        Assert.Equal("∞", me.gra.ammoCount.text);

        // the hand: shown alone here, "∞", and the copy shows the hand alone
        me.gra.ustawBron("pistolet");
        // Both weapons are chosen before any send, so the copy never sees the pistol, only the
        // last choice.
        me.gra.ustawBron("dlon");
        Assert.Equal(new[] { "dlon" }, Shown(me));
        Assert.Equal("∞", me.gra.ammoCount.text);
        Przekaz();
        Assert.Equal(new[] { "dlon" }, Shown(kopia));
    }

    [Fact]
    public void M3_the_shop_sells_ammo_for_coins_and_the_match_ends_in_the_stats_scene()
    {
        Graj();
        var i = m.ja.gra;
        // Pistol ammo is set to 2 and 0 before buying.
        PlayerPrefs.SetInt("ammoPistolet_m", 2); PlayerPrefs.SetInt("ammoPistolet_k", 0);
        i.amunicjeDoJakiejBroniChceKupic("pistolet");
        // With 1000 coins a price of 100 is affordable: the button reads BUY, is enabled and shows
        // "x100".
        i.sprawdzCzyGraczMaWystarczajacoDuzoMonet(100);
        Assert.Equal(("BUY", true, "x100"), (i.buyText.text, i.buyAmmoBtn.interactable, i.cenaAmmoText.text));
        i.buyAmmoBtn.onClick.Invoke();
        // 1000 − 100 leaves 900, both on the label and in prefs.
        Assert.Equal(("x900", 900), (i.monety.text, PlayerPrefs.GetInt("monety")));
        // The pistol is refilled to 20/80 and shown.
        Assert.Equal("20/80", i.ammoCount.text);
        Assert.Equal(new[] { "pistolet" }, Shown(m.ja));

        i.amunicjeDoJakiejBroniChceKupic("m16");
        i.sprawdzCzyGraczMaWystarczajacoDuzoMonet(1500);
        // 1500 is more than 900, so the button shows "NO\nCASH" and is disabled.
        Assert.Equal(("NO\nCASH", false), (i.buyText.text, i.buyAmmoBtn.interactable));

        i.amunicjeDoJakiejBroniChceKupic("kamien");   // no such ammo: nothing taken
        i.sprawdzCzyGraczMaWystarczajacoDuzoMonet(100);
        // onClick is invoked directly, and the button is enabled because 100 ≤ 900; for kamien
        // nothing is bought.
        i.buyAmmoBtn.onClick.Invoke();
        Assert.Equal(("x900", 900), (i.monety.text, PlayerPrefs.GetInt("monety")));

        i.koniecGryLvl();
        // The stats scene must load between 1.9 and 2.1 s after the match ends.
        Host.Run(1.9f);
        Assert.NotEqual("stats", Host.SceneName);
        Host.Run(0.2f);
        Assert.Equal("stats", Host.SceneName);
        Assert.NotNull(GameObject.Find("statystyki"));
    }

    [Fact]
    public void M4_a_touched_pickup_goes_to_the_players_tables_and_off_the_network()
    {
        // firstRun is set, so nothing is seeded and the table holds only the 7 stones.
        Graj(("firstRun", 1), ("item_kamien_klocek_count", 7));   // a returning player
        var (me, kamien, topor, obok) = (m.ja, m.kamien, m.topor, m.obok);
        // A CharacterController on an object that is not a player does not take the pickup beside
        // it.
        var dino = new GameObject("dinozaur");   // a dinosaur on the pickup aside, not a player: it stays
        dino.transform.position = obok.transform.position; dino.AddComponent<CharacterController>();
        Assert.Equal(new[] { "item_kamien_klocek:7" }, Tiles(me.gra.tabelaItemow2));

        Host.SetAxis("Vertical", 1);
        // Walking forward, both pickups must be gone within 4 s.
        Assert.True(Host.RunUntil(() => kamien == null && topor == null, 4));
        // Each one was taken over by player 1 before it was destroyed.
        Assert.Equal((1, 1), (kamien.ownerId, topor.ownerId));
        // Stones go from 7 to 8, and the axe count is 1.
        Assert.Equal(new[] { "item_kamien_klocek:8" }, Tiles(me.gra.tabelaItemow2));
        Assert.Equal(new[] { "1,1,1,1,1:1" }, Tiles(me.gra.tabelaItemow1));
        // One network destroy is logged for each pickup taken.
        Assert.Equal(2, Host.Log.Count(l => l.StartsWith("Photon: Destroy znajdzka_")));
        Assert.True(obok != null && obok.ownerId == 2);
        // player 2's copy on it here is left to player 2's client
        m.kopia.obiekt.transform.position = obok.transform.position;
        // For 0.3 s with the copy standing on the pickup, nothing changes on this client.
        Host.Run(0.3f);
        Assert.True(obok != null && obok.ownerId == 2);
        Assert.Equal(new[] { "item_kamien_klocek:8" }, Tiles(me.gra.tabelaItemow2));
        // No error lines may appear in the log.
        Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
    }

    [Fact]
    public void M5_a_flag_brought_to_ones_own_base_scores_for_the_side()
    {
        Graj();
        var (me, kopia) = (m.ja.postac, m.kopia.postac);
        // The room properties hold the red, blue and dlaKogoPkt values.
        var room = PhotonNetwork.room.customProperties;
        // Gives one bool per child of the right hand: whether that child is active.
        Func<mainCharacterCtrlMulti, bool[]> flagi = p => p.prawaReka.Cast<Transform>().Select(f => f.gameObject.activeSelf).ToArray();
        me.prawaReka.GetChild(1).gameObject.SetActive(true);
        kopia.prawaReka.GetChild(1).gameObject.SetActive(true);   // player 2's copy stands in the red base with a flag

        Host.SetAxis("Vertical", 1);
        Assert.True(Host.RunUntil(() => me.transform.position.z > 8, 3));   // through the blue base: the wrong one
        // Both scores are still 0 after crossing the blue base.
        Assert.Equal((0, 0), ((int)room["red"], (int)room["blue"]));
        // Red must reach 1 within 3 more seconds.
        Assert.True(Host.RunUntil(() => (int)room["red"] == 1, 3));
        Assert.Equal((0, 0), ((int)room["dlaKogoPkt"], (int)room["blue"]));
        // After scoring, both flags are hidden and flagaAktywna is 3.
        Assert.Equal(new[] { false, false }, flagi(me));
        Assert.Equal(3, me.flagaAktywna);
        Assert.True(flagi(kopia)[1]);   // the copy scores on its own client, not here

        // the next round on the blue side, holding both flags
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "kolorFlagi", 1 } });
        foreach (Transform f in me.prawaReka) f.gameObject.SetActive(true);
        Host.SetAxis("Vertical", -1);
        Assert.True(Host.RunUntil(() => (int)room["blue"] == 1, 3));
        // Red stays at 1, and dlaKogoPkt becomes 1.
        Assert.Equal((1, 1), ((int)room["red"], (int)room["dlaKogoPkt"]));
        // Only child 0 is cleared, child 1 stays on, and flagaAktywna is 1.
        Assert.Equal(new[] { false, true }, flagi(me));
        Assert.Equal(1, me.flagaAktywna);
    }

    [Fact]
    public void M6_an_aggressive_enemy_takes_over_chases_bites_by_rpc_and_dies_of_hits()
    {
        Graj();
        var (me, wrog) = (m.ja.postac, m.wrog);
        // The enemy's takeover shows as a change of owner on this view.
        var pv = wrog.GetComponent<PhotonView>();
        Host.SetAxis("Horizontal", -1);
        Assert.True(Host.RunUntil(() => pv.ownerId == 1, 5));   // the player is in its range
        Host.SetAxis("Horizontal", 0);
        // The takeover happens with the player 11 to 12.5 units along -x.
        Assert.InRange(-me.transform.position.x, 11f, 12.5f);
        // The first bite lands within 5 s, with the enemy 1 to 2 units away and HP left at 495 to
        // 497.
        Assert.True(Host.RunUntil(() => me.hpWartosc < 500, 5));
        Assert.InRange(Vector3.Distance(wrog.transform.position, me.transform.position), 1f, 2f);
        Assert.InRange(me.hpWartosc, 495, 497);
        var bites = new System.Collections.Generic.List<int>(); int hp = me.hpWartosc;
        // Over 3 s, every drop in HP counts as one bite.
        Host.RunUntil(() => { if (me.hpWartosc != hp) { bites.Add(hp - me.hpWartosc); hp = me.hpWartosc; } return false; }, 3);
        // There must be 4 to 7 bites, each taking 3 to 5 HP.
        Assert.InRange(bites.Count, 4, 7);
        Assert.All(bites, d => Assert.InRange(d, 3, 5));
        Assert.Equal(hp + " HP", m.ja.gra.hp.text);
        // Every bite, the first one included, runs the graczDostalOdBota RPC once and spawns one
        // krew, hence bites + 1.
        Assert.Equal(bites.Count + 1, Host.Log.Count(l => l == "Photon: RPC graczDostalOdBota executed on gracz(Clone)"));
        Assert.Equal(bites.Count + 1, Host.Log.Count(l => l == "Photon: Instantiate krew"));
        Assert.Contains(Object.FindObjectsOfType<PhotonView>(), v => v.name == "krew(Clone)" && Vector3.Distance(v.transform.position, me.transform.position) < 3);

        var pasek = wrog.transform.GetChild(0).GetChild(0).GetChild(0);
        // Nine hits are sent for this player, and one more for m.drugi.
        for (int n = 0; n < 9; n++) pv.RPC("atakowany", PhotonNetwork.player);
        pv.RPC("atakowany", m.drugi);   // meant for a player not on this client
        // Only the nine apply here, leaving hp at 10 and the bar at 0.1.
        Assert.Equal(10, wrog.hp);
        Assert.Equal(0.1f, pasek.localScale.x, 3);
        Host.Frame();
        // At hp 10, one frame later the enemy is still alive.
        Assert.True(wrog != null);
        pv.RPC("atakowany", PhotonNetwork.player);
        Host.Frame();
        // The tenth hit destroys it, and the network destroy is logged.
        Assert.True(wrog == null);
        Assert.Contains("Photon: Destroy wrog", Host.Log);
    }

    [Fact]
    public void M7_robot_weapons_fire_networked_shots_from_their_barrels_until_stopped()
    {
        Graj();
        var (mech, f16, czolg, wyrzutnia, cel) = (m.mech, m.f16, m.czolg, m.wyrzutnia, m.czerwona.transform);
        // Counts network instantiations of the given name through their log lines.
        int Shots(string what) => Host.Log.Count(l => l == "Photon: Instantiate " + what);
        // Positions of every naboj(Clone) view.
        Vector3[] Naboje() => Object.FindObjectsOfType<PhotonView>().Where(v => v.name == "naboj(Clone)").Select(v => v.transform.position).ToArray();

        mech.strzelajZbroni(); Host.Run(0.5f); mech.przestanStrzelac();
        int n = Shots("naboj");
        // Half a second of fire gives 6 to 12 bullets, each with its own muzzle flash.
        Assert.InRange(n, 6, 12);
        Assert.Equal(n, Shots("FxMachinecunMuzzleFlash"));
        var lufy = mech.robot.Cast<Transform>().Select(g => g.GetChild(0).position).ToArray();
        // The distinct bullet positions, sorted by x, equal the barrel points, so each bullet
        // appears at a barrel and is still there.
        Assert.Equal(lufy.OrderBy(v => v.x), Naboje().Distinct().OrderBy(v => v.x));
        Host.Run(1);
        // After stopping, one more second adds no shots.
        Assert.Equal(n, Shots("naboj"));

        f16.strzelajZf16(); Host.Run(0.5f); f16.przestanStrzelac();
        // The f16's guns fire 4 to 6 bullets in 0.5 s.
        Assert.InRange(Shots("naboj") - n, 4, 6);
        // Every bullet sits at a mech barrel or at one of the points under the f16's child 1.
        Assert.All(Naboje(), v => Assert.Contains(v, lufy.Concat(f16.robot.GetChild(1).Cast<Transform>().Select(t => t.position))));
        f16.startRockets(); Host.Run(1.2f); f16.przestanStrzelac(); Host.Run(1);
        // 1.2 s of rockets gives three.
        Assert.Equal(3, Shots("MissilePodMissileMulti"));
        f16.zrzucBombe(); Host.Run(1); f16.zrzucBombe();   // pressed again too soon
        // The second press, 1 s after the first, is ignored.
        Assert.Equal(1, Shots("bronie/granat"));
        Host.Run(1.1f); f16.zrzucBombe();
        // Pressed 2.1 s after the first bomb, it is accepted.
        Assert.Equal(2, Shots("bronie/granat"));

        n = Shots("naboj");
        czolg.strzelajZczolgu(); Host.Run(1.1f); czolg.przestanStrzelac(); Host.Run(1);
        // 1.1 s of tank fire gives 3 shells.
        Assert.Equal(3, Shots("naboj") - n);
        wyrzutnia.strzelajZczolgu(); wyrzutnia.przestanStrzelac();   // a launcher's shell falls
        // Of the bodies at x ≥ 40, in the order found, the first three are kinematic and the
        // fourth is not.
        Assert.Equal(new[] { true, true, true, false }, Object.FindObjectsOfType<Rigidbody>().Where(r => r.transform.position.x >= 40).Select(r => r.isKinematic));

        // The mech's barrels plus the barrel under the tank's child 0.
        var cztery = mech.robot.Cast<Transform>().Append(czolg.robot.GetChild(0)).Select(g => g.GetChild(0)).ToArray();
        mech.setTarget(true, cel); czolg.setTargetTank(true, cel);
        // Each barrel must aim at the target within 0.5°.
        Assert.All(cztery, l => Assert.InRange(Vector3.Angle(l.forward, cel.position - l.position), 0, 0.5f));
        mech.setTarget(false, null); czolg.setTargetTank(false, null);
        // The rest rotations, in the order of cztery, compared within 0.5°.
        var spocznij = new[] { new Vector3(0, 180, 0), Vector3.zero, Vector3.zero, new Vector3(0, 0, 90) };
        Assert.All(cztery.Zip(spocznij, (l, e) => Quaternion.Angle(l.localRotation, Quaternion.Euler(e))), d => Assert.InRange(d, 0, 0.5f));
    }

    [Fact]
    public void M8_ownership_goes_to_the_requester_and_timed_objects_leave_by_their_owner()
    {
        Graj();
        var (skrzynia, dym) = (m.skrzynia, m.dym);
        // m.drugi requests the crate, and ownership passes at once.
        Host.OwnershipRequest(skrzynia, m.drugi);
        Assert.Equal(2, skrzynia.ownerId);
        Assert.Contains(Host.Log, l => l.StartsWith("OnOwnershipRequest(): Player #02 requests ownership of: View"));

        // The smoke is destroyed between 1.9 and 2.1 s, through a network destroy.
        Host.Run(1.9f);
        Assert.True(dym != null);
        Host.Run(0.2f);
        Assert.True(dym == null);
        Assert.Contains("Photon: Destroy dym", Host.Log);
        // The crate goes between 4.6 and 4.9 s with no network destroy, since player 2 owns it.
        Host.Run(2.7f);
        Assert.True(skrzynia != null);
        Host.Run(0.3f);
        Assert.True(skrzynia == null);   // another's now: only this client's copy goes
        Assert.DoesNotContain(Host.Log, l => l.Contains("Destroy skrzynia"));
    }

    /// <summary>
    /// Names of the active weapon children, in sibling order.
    /// </summary>
    static string[] Shown(Mecz.Gracz p) => p.gra.wszystkieBronieGracza.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();

    /// <summary>
    /// Only slots whose holder holds a tile are listed, each as tag:count, in slot order.
    /// </summary>
    static string[] Tiles(Transform table) => table.Cast<Transform>().Where(s => s.GetChild(0).childCount > 0)
        .Select(s => s.GetChild(0).GetChild(0)).Select(t => t.tag + ":" + t.GetChild(1).GetComponent<Text>().text).ToArray();
}
