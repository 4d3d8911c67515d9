// The start: does the engine's part for the single-player level (loads it, runs the frames) and
// plays it as a player would, printing the HUD whenever it changes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static Poziom p;
    static string hud;

    static void Main()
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

        Console.WriteLine($"script errors: {Host.Errors.Count}");
        foreach (var e in Host.Errors.GroupBy(e => e.Message)) Console.WriteLine($"  {e.Count()}x {e.First().GetType().Name}: {e.Key}");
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
        var d = cel - p.gracz.transform.position;
        d.y = 0;
        d = d.sqrMagnitude < 0.01f ? Vector3.zero : p.gracz.transform.InverseTransformDirection(d.normalized);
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
        var g = p.glod.transform;
        string s = $"{p.hp.text} | coins {p.monety.text} | ammo {p.amunicja.text} | meat {p.ognisko.uiMeatCount.text} | " +
            $"{g.GetChild(0).GetChild(1).GetComponent<Text>().text} | {g.GetChild(1).GetChild(1).GetComponent<Text>().text} | " +
            $"dinosaur hp {p.dinozaur.hp} | info: {p.info.text}";
        if (s != hud) Console.WriteLine($"{Time.time,6:0.00}s  {hud = s}");
    }
}
