// The start: does the engine's part for the single-player level (loads it, runs the frames) and
// plays it as a player would, printing the HUD whenever it changes; with the argument "multi" it
// plays a short multiplayer match (Mecz) the same way.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static Poziom p;
    static Mecz m;
    static string hud;
    static Transform Ja => m != null ? m.ja.obiekt.transform : p.gracz.transform;

    static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "multi") GrajMecz();
        else GrajPoziom();
        Console.WriteLine($"script errors: {Host.Errors.Count}");
        foreach (var e in Host.Errors.GroupBy(e => e.Message)) Console.WriteLine($"  {e.Count()}x {e.First().GetType().Name}: {e.Key}");
    }

    static void GrajPoziom()
    {
        p = Poziom.Uruchom(("tutorial", 1));   // the tutorial is done: it removes itself and dinosaurs bite
        Graj(1);

        Krok("picks the knife and walks over two stones");
        p.gra.ustawBron("noz");
        foreach (var k in p.kamienie.ToList()) Idz(() => k.transform.position, () => k == null, 5);
        Krok("walks to a plank");
        Idz(() => p.deska.transform.position, () => p.deska == null, 5);
        Graj(0.2f);
        Console.WriteLine("         planks in the inventory: " + PlayerPrefs.GetInt("item_deska_klocek_count"));

        Krok("takes the shotgun, aims at the dinosaur and fires until it falls");
        p.gra.ustawBron("shotgun");
        var dino = p.dinozaur;
        Graj(60, () => dino.hp <= 0, () =>
        {
            Celuj(dino.transform.position);
            Krocz(Vector3.Distance(dino.transform.position, p.gracz.transform.position) > 8 ? dino.transform.position : p.gracz.transform.position);
            p.strzelanie.strzelaj();
        });
        p.strzelanie.przestanStrzelac();
        Graj(3, () => !dino.transform.GetChild(0).gameObject.activeSelf);

        Krok("picks up its meat");
        var mieso = GameObject.Find("Meat(Clone)");
        if (mieso != null) Idz(() => mieso.transform.position, () => PlayerPrefs.GetInt("foodCount") > 0, 10);

        Krok("walks to the fire and eats");
        Idz(() => p.ognisko.transform.position, () => Vector3.Distance(p.ognisko.transform.position, p.gracz.transform.position) < 3, 20);
        p.jedzenie.onClick.Invoke();
        p.zjedz.onClick.Invoke();
        Graj(1);
    }

    // The match: this player on the red side ("kolorFlagi" 0), player 2's copy in the red base.
    static void GrajMecz()
    {
        m = Mecz.Uruchom();
        var ja = m.ja;
        Graj(0.5f);
        foreach (var bron in new[] { "pistolet", "topor" })
        {
            Krok($"chooses the {bron} in the weapon table; player 2 chooses it on its client");
            ja.gra.ustawBron(bron);
            Graj(0.2f);
            Console.WriteLine("         this player's stream: " + string.Join(", ", ja.widok.lastWritten));
            Host.Deliver(m.kopia.widok, ja.widok.lastWritten);   // player 2's client writes the same
            var bronie = m.kopia.gra.wszystkieBronieGracza.Cast<Transform>().Where(b => b.gameObject.activeSelf);
            Console.WriteLine("         player 2's copy shows: " + string.Join(", ", bronie.Select(b => b.name)));
        }

        Krok("walks over player 2's stone pickup");
        var kafel = ja.gra.tabelaItemow2.Cast<Transform>().Select(s => s.GetChild(0).GetChild(0)).First(k => k.tag == "item_kamien_klocek");
        var ile = kafel.GetChild(1).GetComponent<Text>().text;
        Idz(() => m.kamien.transform.position, () => m.kamien == null, 5);
        Console.WriteLine($"         stone tile: {ile} -> {kafel.GetChild(1).GetComponent<Text>().text}");

        Krok("takes the other side's flag and carries it through the blue base into its own, the red one");
        ja.postac.prawaReka.GetChild(1).gameObject.SetActive(true);   // no script of the game hands flags out: the hand shows it
        Idz(() => m.czerwona.transform.position, () => (int)PhotonNetwork.room.customProperties["red"] > 0, 10);
        Console.WriteLine($"         the flag in hand: {ja.postac.prawaReka.GetChild(1).gameObject.activeSelf}");

        Krok("walks towards player 2's enemy until it turns on this player, and stands");
        var wrog = m.wrog.GetComponent<PhotonView>();
        Idz(() => m.wrog.transform.position, () => wrog.isMine, 10);
        Console.WriteLine($"         the enemy's owner: {wrog.owner}");
        Krok("is bitten until the match ends");
        Graj(120, () => Host.SceneName == "stats");

        Krok("the stats scene");
        Graj(0.1f);
        foreach (var t in new[] { m.tytul, m.statystyki.txt[0], m.statystyki.txt[2], m.statystyki.txt[3] }) Console.WriteLine("         " + t.text);
        foreach (var l in Host.Log.Where(l => l.StartsWith("Error"))) Console.WriteLine("  log: " + l);
    }

    static void Krok(string co) => Console.WriteLine($"{Time.time,6:0.00}s  > {co}");

    // Runs frames until done (at most max seconds), doing co before each, and prints the HUD.
    static void Graj(float max, Func<bool> done = null, Action co = null)
    {
        for (float t = 0; t < max && !(done?.Invoke() ?? false); t += 0.02f)
        {
            co?.Invoke();
            Host.Frame();
            Hud();
        }
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
    }

    static void Idz(Func<Vector3> cel, Func<bool> done, float max) => Graj(max, done, () => Krocz(cel()));

    // The joystick, pushed towards a point (the axes are in the player's own frame).
    static void Krocz(Vector3 cel)
    {
        var d = cel - Ja.position;
        d.y = 0;
        d = d.sqrMagnitude < 0.01f ? Vector3.zero : Ja.InverseTransformDirection(d.normalized);
        Host.SetAxis("Horizontal", d.x);
        Host.SetAxis("Vertical", d.z);
    }

    // Turning the player to face a point, as the touch pad does.
    static void Celuj(Vector3 cel)
    {
        var d = cel - p.gracz.transform.position;
        d.y = 0;
        if (d.sqrMagnitude > 0.01f) p.gracz.transform.rotation = Quaternion.LookRotation(d);
    }

    static void Hud()
    {
        if (m != null)
        {
            var r = PhotonNetwork.room.customProperties;
            var i = m.ja.gra;
            Pokaz($"{i.hp.text} | coins {i.monety.text} | ammo {i.ammoCount.text} | weapon {i.nazwaWybranejBroni ?? "-"} | red {r["red"]} blue {r["blue"]}");
            return;
        }
        var g = p.glod.transform;
        string s = $"{p.hp.text} | coins {p.monety.text} | ammo {p.amunicja.text} | meat {p.ognisko.uiMeatCount.text} | " +
            $"{g.GetChild(0).GetChild(1).GetComponent<Text>().text} | {g.GetChild(1).GetChild(1).GetComponent<Text>().text} | " +
            $"dinosaur hp {p.dinozaur.hp} | info: {p.info.text}";
        Pokaz(s);
    }

    static void Pokaz(string s)
    {
        if (s != hud) Console.WriteLine($"{Time.time,6:0.00}s  {hud = s}");
    }
}
