// J14-J21 played on the level as Poziom builds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using D = globalData.dane;
using O = UnityEngine.Object;
using K = przeciwnikCtrl.rodzajPrzeciwnika;
using Z = przeciwnikCtrl.zachowniePrzeciwnika;

public class WorldTests
{
	// The level as a returning player meets it: tutorial done, the given values saved.
	static Poziom Graj(params (string, int)[] prefs) => Graj(null, prefs);
	static Poziom Graj(Action<Poziom> scena, params (string k, int v)[] prefs)
	{
		Host.Reset();
		PlayerPrefs.SetInt("tutorial", 1);
		foreach (var x in prefs) PlayerPrefs.SetInt(x.k, x.v);
		Poziom.Zasoby();
		var p = Poziom.Zbuduj();
		scena?.Invoke(p);
		Host.Frame();
		return p;
	}

	static void R(float s, float dt = 0.05f) => Host.Run(s, dt);
	static void T(Func<bool> c, float max, float dt = 0.05f) => Assert.True(Host.RunUntil(c, max, dt));
	static float Dist(Vector3 a, Vector3 b) { a.y = b.y = 0; return Vector3.Distance(a, b); }
	static float Dist(Component a, Component b) => Dist(a.transform.position, b.transform.position);
	static Vector3 Gdzie(Poziom p) => p.gracz.transform.position;
	static bool Gra(Animator a, string s) => a.GetCurrentAnimatorStateInfo(0).IsName(s);
	static GameObject Znajdz(string n) => O.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == n)?.gameObject;
	static przeciwnikCtrl[] Wrogowie() => O.FindObjectsOfType<przeciwnikCtrl>().Where(w => w.mojeZdrowie > 0).ToArray();

	// The joystick pushed towards a point (axes in the player's frame); with bij, facing it too.
	static bool Idz(Poziom p, Func<Vector3> cel, float blisko, float max = 30, float dt = 0.02f, Func<bool> bij = null)
	{
		bool ok = Host.RunUntil(() =>
		{
			var d = cel() - Gdzie(p);
			d.y = 0;
			if (bij != null) { Celuj(p, cel()); if (bij()) return true; }
			else if (d.magnitude <= blisko) return true;
			d = d.magnitude <= blisko ? Vector3.zero : p.gracz.transform.InverseTransformDirection(d.normalized);
			Host.SetAxis("Horizontal", d.x);
			Host.SetAxis("Vertical", d.z);
			return false;
		}, max, dt);
		Host.SetAxis("Horizontal", 0);
		Host.SetAxis("Vertical", 0);
		return ok;
	}
	static bool Bij(Poziom p, Func<Vector3> cel, Func<bool> done, float max) => Idz(p, cel, 3, max, 0.02f, done);

	// The fire button pressed anew (a swing's lock lifts on a release after it).
	static void Strzal(Poziom p, string bron)
	{
		p.gra.ustawBron(bron);
		p.strzelanie.przestanStrzelac();
		R(0.2f);
		p.strzelanie.strzelaj();
	}

	// The player turned to a point (touch pad), the camera easing behind.
	static void Celuj(Poziom p, Vector3 cel, float czas = 0)
	{
		var d = cel - Gdzie(p);
		d.y = 0;
		if (d.sqrMagnitude > 0.01f) p.gracz.transform.rotation = Quaternion.LookRotation(d);
		R(czas);
	}

	// A stock tile put in the bottom bar and chosen, a tap on the ground at a point, the food panel
	// answered (0 eat, 1 leave it).
	static GameObject Postaw(Poziom p, string tag, Vector3 punkt, int jedzenie = -1)
	{
		var slot = p.sloty[0].transform.GetChild(0);
		if (slot.childCount < 2 || slot.GetChild(1).name != tag)
			Enumerable.Range(0, p.strona_2.childCount).Select(i => p.strona_2.GetChild(i).GetChild(0))
				.Where(h => h.childCount > 0).Select(h => h.GetChild(0)).First(k => k.name == tag).SetParent(slot, false);
		p.sloty[0].isOn = true;
		Celuj(p, punkt, 1.5f);
		var ekran = Camera.main.WorldToScreenPoint(punkt);
		var byly = p.swiat.transform.Cast<Transform>().ToList();
		Host.PointerDown(p.tworzenie.gameObject);
		Host.MouseDown(ekran);
		R(0.05f);
		Host.MouseUp(ekran);
		R(0.05f);
		var nowy = p.swiat.transform.Cast<Transform>().Except(byly).FirstOrDefault()?.gameObject;
		if (jedzenie >= 0) p.panelJedzenia.transform.GetChild(jedzenie).GetComponent<Button>().onClick.Invoke();
		R(0.05f);
		return nowy;
	}
	static Vector3 Obok(Poziom p, Component c, float ile) => c.transform.position + (Gdzie(p) - c.transform.position).normalized * ile;

	[Fact]
	public void J14_family_walks_plays_eats_at_the_fire_sleeps_and_is_attacked()
	{
		var p = Graj(("foodCount", 2));
		var (zona, syn, ogien, start, ed) = (p.zona, p.syn, p.ognisko, p.zona.transform.position, eatingAndDrinking.getInstance);
		// the wife plants a flower on a free plot; the son plays with a bone
		bool kosc = false;
		T(() => (kosc |= syn.rightHand.childCount > 0) && zona.garden.Cast<Transform>().Any(g => g.childCount > 0), 60);
		Assert.True(Dist(zona.transform.position, start) > 2);
		R(10);
		// one portion at the fire does not call them; two do: both go and eat
		p.jedzenie.onClick.Invoke();
		p.upusc.onClick.Invoke();
		R(5);
		Assert.Equal("1/2", ogien.countInfo[0].text);
		Assert.Single(ogien.meats);
		Assert.True(ed.foodAmountWife < 99 && ed.foodAmountSon < 99);
		p.upusc.onClick.Invoke();
		float daleko = 0;
		bool bronie = true;   // on the way, also the son's, hidden at play when the food came
		T(() => { if (ogien.meats.Count > 0) { daleko = Math.Max(Dist(zona, ogien), Dist(syn, ogien)); bronie &= zona.weapons.activeSelf && syn.weapons.activeSelf; } return ogien.meats.Count == 0; }, 30);
		Assert.InRange(daleko, 0, 5.5f);
		Assert.True(bronie);
		R(3.5f);
		Assert.True(ed.foodAmountWife > 99 && ed.foodAmountSon > 99);

		// a dinosaur is sent at one (the player keeps off); asleep in bed it heals
		Idz(p, () => new Vector3(40, 0, -40), 1);
		T(() => p.info.text == "FAMILY IS UNDER ATTACK!", 60);
		var ofiara = zona.hp < 100 ? zona : syn;
		R(1);
		Assert.InRange(ofiara.myHpImg.transform.localScale.x, 0.01f, 0.99f);
		// bedtime cuts short a stop that hid its weapons: asleep they show again
		bool ukryte = false;
		T(() => { if (!ofiara.sleeping) ukryte = !ofiara.weapons.activeSelf; return ofiara.sleeping; }, 300, 0.1f);
		Assert.True(ukryte && ofiara.weapons.activeSelf);
		int przySnie = -1;
		T(() => { if (ofiara.sleeping && przySnie < 0) przySnie = ofiara.hp; return przySnie >= 0 && ofiara.hp > przySnie + 2; }, 300, 0.1f);
		Assert.True(Dist(ofiara, ofiara.myBed) < 1);

		// one bitten down to 3 hp: bites to 0 end the game
		p = Graj();
		T(() => p.info.text == "FAMILY IS UNDER ATTACK!", 70);
		ofiara = p.zona.hp < 100 ? p.zona : p.syn;
		ofiara.hp = 3;
		T(() => p.kameraSmierci.activeSelf, 30);
		Assert.True(ofiara.hp == 0 && p.hp.text == "0 HP" && !p.UIGry.activeSelf);
	}

	[Fact]
	public void J15_pet_walks_waits_hungry_eats_fruit_left_for_it_and_is_attacked()
	{
		var p = Graj(("firstRun", 1), ("c_kolor_czerwony_klocek_count", 2), ("item_jajo_klocek_count", 2));
		var (t, ed) = (p.pupil, eatingAndDrinking.getInstance);
		var start = t.transform.position;
		R(5);
		Assert.True(Dist(start, t.transform.position) > 5);
		// the player goes to it; its meter under 25, it stops and shows it is hungry
		Idz(p, () => t.transform.position, 10, 150, 0.05f);
		ed.foodAmountTriceratops = 26;
		T(() => t.hungryInfo.activeSelf, 20);
		var tu = t.transform.position;
		R(2);
		Assert.True(Dist(tu, t.transform.position) < 0.01f);
		// a fruit put beside it (the player stepped back to see the ground there) but eaten by the
		// player: it stays hungry and as big
		Idz(p, () => Obok(p, t, 10), 0.5f);
		var owoc = Postaw(p, "c_kolor_czerwony_klocek", Obok(p, t, 3), 0);
		Assert.Contains("owoc", owoc.name);
		R(3);
		Assert.True(owoc == null && t.hungryInfo.activeSelf && t.transform.localScale.x == 1);
		// a fruit left for it: it walks over and eats it
		float glod = ed.foodAmountTriceratops;
		owoc = Postaw(p, "c_kolor_czerwony_klocek", Obok(p, t, 3), 1);
		T(() => owoc == null, 10);
		Assert.InRange(ed.foodAmountTriceratops, glod + 9, glod + 10);
		Assert.Equal(1.01f, t.transform.localScale.x, 3);
		Assert.False(t.hungryInfo.activeSelf || p.panelJedzenia.activeSelf);
		// hungry again it stands; dinosaurs hatched from eggs put beside it bite it
		T(() => t.hungryInfo.activeSelf, 90);
		Idz(p, () => t.transform.position, 10, 150, 0.05f);
		Postaw(p, "item_jajo_klocek", Obok(p, t, 3), 1);
		Postaw(p, "item_jajo_klocek", Obok(p, t, 2), 1);
		Idz(p, () => t.transform.position + new Vector3(60, 0, 0), 1);
		T(() => t.hp < 95, 70);
		Assert.Equal(t.hp / 100f, t.myHpImg.transform.localScale.x, 3);
		Assert.Equal("FAMILY IS UNDER ATTACK!", p.info.text);

		// fed, it walks its rounds and drinks at its water
		t = Graj().pupil;
		T(() => Gra(t.anim, "drink"), 300, 0.1f);
		Assert.InRange(Dist(t.transform.position, t.water.position), 0, 15);
	}

	[Fact]
	public void J16_dinosaur_nests_wanders_bites_flashes_dies_with_rewards_respawns_and_hatches()
	{
		var p = Graj(("firstRun", 1), ("exp", 95), ("lvlOfPlayer", 2), ("goldenEgg", 4), ("item_jajo_klocek_count", 3), ("ammoPistolet_m", 1));
		var (d, gniazdo) = (p.dinozaur, Znajdz("gniazdo(Clone)"));
		var dom = gniazdo.transform.position;
		Assert.True(Dist(dom, d.transform.position) < 0.5f);
		R(3);
		Assert.True(Dist(dom, d.transform.position) > 5);
		// at its nest the player sees its egg; the dinosaur comes and bites, 3-5 HP a bite
		Assert.True(Idz(p, () => dom, 1, 30, 0.02f, () => gniazdo.transform.GetChild(0).gameObject.activeSelf));
		for (int i = 0; i < 3; i++) Assert.InRange(Trafienie(30), 3, 5);
		// an axe blow: red, a shorter bar; blows till it falls, and on at the body in vain
		var cialo = d.transform.GetChild(0);
		Celuj(p, d.transform.position);
		Strzal(p, "topor");
		Host.Frame(0.02f);
		Assert.Equal(83, d.hp);
		Assert.True(cialo.GetChild(0).GetChild(0).localScale.x == 0.83f && cialo.GetComponent<SkinnedMeshRenderer>().material.color.g < 0.1f);
		Assert.True(Bij(p, () => d.transform.position, () => d.hp <= 0, 20));
		float smierc = Time.time;
		Bij(p, () => d.transform.position, () => false, 1.5f);
		p.strzelanie.przestanStrzelac();
		// meat, exp (level up at 100), the kill, the fifth's golden egg and pickup, the HUD
		Assert.InRange(PlayerPrefs.GetInt("expGained"), 5, 14);
		Assert.Equal("LVL 3 EXP 0", p.poziomGracza.lvl.text + " " + p.poziomGracza.exp.text);
		Assert.Equal((0, 1, 0, 1), (PlayerPrefs.GetInt("exp"), PlayerPrefs.GetInt("killedEnemies"), PlayerPrefs.GetInt("goldenEgg"), PlayerPrefs.GetInt("item_pokemon_klocek_count")));
		Assert.True(Znajdz("goldenEgg(Clone)"));
		Assert.Single(O.FindObjectsOfType<Transform>(), m => m.name == "Meat(Clone)");
		R(0.6f);
		Assert.False(cialo.gameObject.activeSelf);
		Idz(p, () => dom + new Vector3(0, 0, -20), 1);
		Assert.False(gniazdo.transform.GetChild(0).gameObject.activeSelf);
		// 120 s later a new dinosaur stands at its place; the dead one is not sent at the family
		R(smierc + 121.5f - Time.time, 0.1f);
		Assert.False(d == null);
		Assert.Equal((100, 100), (p.zona.hp, p.syn.hp));
		T(() => d == null, 1);
		d = O.FindObjectOfType<enemyCtrlSingle>();
		Assert.True(Dist(d.transform.position, dom) < 1);
		// shot from afar it runs at the player and bites once a swing, not twice
		Pistolet(p, d.transform.position);
		Assert.True(d.hp < 100 && Trafienie(30) > 0);
		var ugryzienia = new List<int>();
		for (float koniec = Time.time + 3; Time.time < koniec;) ugryzienia.Add(Trafienie(koniec - Time.time));
		Assert.InRange(ugryzienia.Count(u => u > 0), 4, 6);
		Assert.All(ugryzienia, u => Assert.InRange(u, 0, 5));

		// three eggs put down: 40 s later dinosaurs hatch (one in five fails)
		Host.Errors.Clear();
		Idz(p, () => new Vector3(-40, 0, 0), 1);
		var czasy = new[] { -4, 0, 4 }.Select(x => { Postaw(p, "item_jajo_klocek", p.gracz.transform.TransformPoint(x, -1, 8), 1); return Time.time; }).ToList();
		var jaja = O.FindObjectsOfType<createDino>().ToList();
		Assert.Equal(3, jaja.Count);
		R(czasy[0] + 39.5f - Time.time, 0.1f);
		Assert.Single(O.FindObjectsOfType<enemyCtrlSingle>());
		R(czasy.Last() + 40.5f - Time.time);
		Assert.DoesNotContain(jaja, j => j);
		var mlode = O.FindObjectsOfType<enemyCtrlSingle>().Where(e => e.name == "enemy 1 3(Clone)");
		Assert.Contains(mlode, m => m.enabled && !m.createEgg && m.GetComponent<UnityEngine.AI.NavMeshAgent>().speed == 7);
	}

	// The spawn point's prefab as the designer sets it, and the next one spawned.
	static przeciwnikCtrl Nastepny(Poziom p, Action<przeciwnikCtrl> ustaw)
	{
		ustaw(p.zombie.GetComponent<przeciwnikCtrl>());
		var byli = Wrogowie();
		T(() => Wrogowie().Except(byli).Any(), 11);
		return Wrogowie().Except(byli).Single();
	}

	static void Topor(Poziom p, przeciwnikCtrl z)
	{
		Idz(p, () => z.transform.position, 3.5f);
		Strzal(p, "topor");
		Assert.True(Bij(p, () => z.transform.position, () => z.mojeZdrowie <= 0, 10));
		p.strzelanie.przestanStrzelac();
	}

	// The first fall of the player's HP.
	static int Trafienie(float max)
	{
		int przed = D.hpWartosc, spadek = 0;
		Host.RunUntil(() => { spadek = przed - D.hpWartosc; przed = D.hpWartosc; return spadek > 0; }, max, 0.02f);
		return spadek;
	}

	static void Pistolet(Poziom p, Vector3 cel)
	{
		Celuj(p, cel);
		Strzal(p, "pistolet");
		R(0.1f, 0.02f);
		p.strzelanie.przestanStrzelac();
	}

	[Fact]
	public void J17_spawned_enemies_act_by_behaviour_hurt_the_player_and_die_for_points()
	{
		var p = Graj(x => O.Destroy(x.dinozaury.gameObject));   // the spawned ones alone, no dinosaur about
		// the spawn point fills to its limit of two, one every 10 s
		R(9.9f);
		Assert.Empty(Wrogowie());
		R(25, 0.1f);
		var w = Wrogowie();
		Assert.Equal(2, w.Length);
		Assert.All(w, x => Assert.Same(p.spawn, x.sp));
		Assert.Equal(2, D.aktualnaIloscZombie);
		// neutral ones let the player into their range without raising a gun
		var miejsce = w[0].transform.position;
		Idz(p, () => miejsce, 5.8f);
		R(1.5f, 0.02f);
		Assert.All(w, x => Assert.False(x.mojAnimator.GetBool("strzela")));
		Assert.Equal(500, D.hpWartosc);
		// a pistol shot takes 10 hp; then it comes at the player, and its shot costs 3-9 HP
		Pistolet(p, miejsce);
		var z = w.Single(x => x.mojeZdrowie == 90);
		Assert.InRange(Trafienie(3), 3, 9);
		T(() => Dist(z.transform.position, miejsce) > 0.5f, 2);
		// an axe blow takes 50, 0.6 s after the swing
		Celuj(p, z.transform.position);
		Strzal(p, "topor");
		R(0.5f, 0.02f);
		Assert.Equal(90, z.mojeZdrowie);
		R(0.2f, 0.02f);
		Assert.Equal(40, z.mojeZdrowie);
		Topor(p, z);
		// dead: exp, the kill, golden blocks, a point; gone, its slot freed
		Assert.InRange(PlayerPrefs.GetInt("exp"), 5, 14);
		Assert.Equal((1, 1), (PlayerPrefs.GetInt("killedEnemies"), D.liczbaPunktow));
		Assert.True(Znajdz("zloteKlocki(Clone)"));
		R(0.3f, 0.02f);
		Assert.True(z == null);
		Assert.Equal((1, 1), (p.spawn.aktualnaIloscJednostek, D.aktualnaIloscZombie));

		// a grenade thrower's and a rocket vehicle's hits hurt
		z = Nastepny(p, x => { x.mojeZachownie = Z.StojeIRzucamPrzedmiotami; x.granat = 50; x.rb.useGravity = true; });
		Idz(p, () => z.transform.position, 5);
		Assert.InRange(Trafienie(8), 3, 9);
		// a grenade back (50 here; the body under gravity) knocks its own body loose for 5 s
		var rb = z.GetComponent<Rigidbody>();
		Celuj(p, z.transform.position);
		Strzal(p, "granat");
		T(() => !rb.isKinematic, 2, 0.02f);
		R(4.9f);
		Assert.False(rb.isKinematic);
		R(0.2f);
		Assert.True(rb.isKinematic);
		Topor(p, z);
		z = Nastepny(p, x => { x.mojeZachownie = Z.StojeIStrzelam; x.kimJestem = K.CzolgiemLubHelikopterem; });
		Idz(p, () => z.transform.position, 5);
		Assert.InRange(Trafienie(8), 3, 9);
		Topor(p, z);
		// a coward runs off when hit, without a shot
		z = Nastepny(p, x => { x.mojeZachownie = Z.Tchorz; x.kimJestem = K.Czlowiekiem; });
		miejsce = z.transform.position;
		Pistolet(p, miejsce);
		Assert.Equal(90, z.mojeZdrowie);
		T(() => Dist(z.transform.position, miejsce) > 2, 3);
		Assert.True(z.mojAnimator.GetBool("biegnie") && !z.mojAnimator.GetBool("strzela"));
		// ones that stand and shoot, cut down till ten points end the level
		p.zombie.GetComponent<przeciwnikCtrl>().mojeZachownie = Z.StojeIStrzelam;
		while (D.liczbaPunktow < 10)
		{
			T(() => Wrogowie().Any(), 11);
			Topor(p, Wrogowie().OrderBy(x => Dist(x, p.gracz.transform)).First());
		}
		Assert.Equal(2, PlayerPrefs.GetInt("lvl"));
		R(2.1f);
		Assert.True(Host.SceneIndex == 0 && p.gracz == null);
	}

	[Fact]
	public void J18_raider_walks_to_the_player_throws_flashes_falls_and_goes()
	{
		var p = Graj(("difficultyLevel", 1));
		jaskiniowiecPterodaktyl r = null;
		T(() => r = O.FindObjectOfType<jaskiniowiecPterodaktyl>(), 60, 0.1f);
		Func<Vector3> gdzie = () => r.transform.position;
		// the player meets it swinging his fist: out of reach nothing happens
		Idz(p, gdzie, 30, 120, 0.05f);
		Strzal(p, "dlon");
		bool zDaleka = false;
		Assert.True(Bij(p, gdzie, () => (zDaleka |= r.smr.material.color.g < 0.5f) | Dist(gdzie(), Gdzie(p)) < 6, 30));
		Assert.False(zDaleka);
		// close by it throws a stone (3-5 HP); blows in reach turn it red
		int rana = 0;
		Assert.True(Bij(p, gdzie, () => (rana = Trafienie(0.02f)) > 0, 10));
		Assert.InRange(rana, 3, 5);
		Assert.Contains(O.FindObjectsOfType<zniszcz>(), z => z.czasDoZniszczenia == 4);
		Assert.True(Bij(p, gdzie, () => r.smr.material.color.g < 0.5f, 3));
		// it falls and is gone 2 s later
		var cialo = r.transform.GetChild(0).GetComponent<Rigidbody>();
		Assert.True(Bij(p, gdzie, () => !cialo.isKinematic, 30));
		p.strzelanie.przestanStrzelac();
		Assert.True(cialo.useGravity && Gra(r.anim, "die"));
		R(1.9f);
		Assert.True(r);
		R(0.2f);
		Assert.False(r);
		// one without an agent throws from where it is
		var byly = O.FindObjectsOfType<zniszcz>();
		r = O.Instantiate(p.pterodaktyl, Gdzie(p) + new Vector3(-4, 0, 0), Quaternion.identity).GetComponent<jaskiniowiecPterodaktyl>();
		O.DestroyImmediate(r.GetComponent<UnityEngine.AI.NavMeshAgent>());
		Assert.InRange(Trafienie(3), 3, 5);
		Assert.Contains(O.FindObjectsOfType<zniszcz>().Except(byly), z => z.czasDoZniszczenia == 4);
	}

	[Fact]
	public void J19_fish_swims_while_near_flashes_and_becomes_a_pickup()
	{
		var p = Graj();
		var (f, cialo, start) = (p.ryba, p.ryba.transform.GetChild(0), p.ryba.transform.position);
		Assert.False(cialo.gameObject.activeSelf);
		// near it, it shows and swims round
		Idz(p, () => start, 1);
		R(0.5f);
		Assert.True(cialo.gameObject.activeSelf);
		var tor = new List<Vector3>();
		Host.RunUntil(() => { tor.Add(f.transform.position); return false; }, 3);
		Assert.True(tor.Max(x => Dist(x, tor[0])) > 2 && tor.Max(x => Dist(x, start)) < 13);
		// a saw blow (25): red; four and it rolls over into a fish pickup
		Strzal(p, "pila");
		Assert.True(Bij(p, () => cialo.position, () => f.hp < 100, 3));
		Assert.Equal(75, f.hp);
		Assert.True(cialo.GetComponent<MeshRenderer>().material.color.g < 0.1f);
		Assert.True(Bij(p, () => cialo.position, () => f.hp <= 0, 5));
		p.strzelanie.przestanStrzelac();
		R(4.5f);
		Assert.InRange(Vector3.Angle(Vector3.up, f.transform.up), 175, 180);
		Assert.True(cialo.tag == "fish_klocek" && cialo.GetComponent<BoxCollider>().isTrigger && cialo.GetComponent<zbierzItem>());
		// left uncollected it hides, no pickup; back, it swims again whole
		Idz(p, () => start + new Vector3(30, 0, 0), 1);
		Assert.False(cialo.gameObject.activeSelf || cialo.GetComponent<zbierzItem>());
		Idz(p, () => start, 3);
		R(0.5f);
		Assert.True(cialo.gameObject.activeSelf && f.hp == 100 && cialo.tag == "enemy");
		Strzal(p, "pila");
		Assert.True(Bij(p, () => cialo.position, () => f.hp <= 0, 6));
		p.strzelanie.przestanStrzelac();
		Idz(p, () => cialo.position, 0.3f, 5);
		R(0.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("fish_klocek_count"));
	}

	[Fact]
	public void J20_rock_gives_a_stone_a_blow_shrinks_hides_and_grows_back()
	{
		var p = Graj();
		var (s, r) = (p.skala, p.skala.GetComponent<MeshRenderer>());
		var kamienie = new HashSet<collectStone>();
		var skale = new List<float> { 1 };
		Func<bool> licz = () =>
		{
			kamienie.UnionWith(O.FindObjectsOfType<collectStone>().Where(k => k.name == "kamien(Clone)"));
			if (s.transform.localScale.x != skale.Last()) skale.Add(s.transform.localScale.x);
			return !r.enabled;
		};
		// each blow a stone and a tenth off; the seventh hides it
		Idz(p, () => s.transform.position, 3.5f);
		Strzal(p, "topor");
		Assert.True(Bij(p, () => s.transform.position, licz, 15));
		float schowana = Time.time;
		Assert.Equal((7, 7), (skale.Count, kamienie.Count));
		for (int i = 1; i < skale.Count; i++) Assert.Equal(0.1f, skale[i - 1] - skale[i], 3);
		Assert.False(s.GetComponent<BoxCollider>().enabled);
		// blows at the hidden rock find nothing; 60 s later it is back and grows to full size
		Bij(p, () => s.transform.position, () => licz() && false, 5);
		p.strzelanie.przestanStrzelac();
		Assert.Equal(7, kamienie.Count);
		R(schowana + 59.5f - Time.time, 0.1f);
		Assert.False(r.enabled);
		R(1.5f);
		Assert.True(r.enabled && s.GetComponent<BoxCollider>().enabled && s.transform.localScale.x >= 1);
	}

	[Fact]
	public void J21_seedling_grows_a_felled_split_plant_drops_planks_and_regrows_generator_fills_free_cells()
	{
		// the level's generator (a 3 x 2 grid of 20-unit cells); a block the player built on one
		var p = Graj(x => Host.Build(() => O.Instantiate(Resources.Load<GameObject>("szesciany/c_kamien_klocek"), new Vector3(0, 1.25f, 20), Quaternion.identity)),
			("firstRun", 1), ("c_nasiona_klocek_count", 1));
		var kwiaty = O.FindObjectsOfType<Transform>().Where(t => t.name == "kwiatek(Clone)").Select(t => t.position).OrderBy(v => v.x).ThenBy(v => v.z).ToList();

		// at the tree its split plant shows; axe blows fell it: it drops its planks
		var (drzewo, tu) = (p.drzewo, p.drzewo.transform.position);
		Idz(p, () => tu, 2.5f);
		var div = drzewo.GetComponentInChildren<roslinaDiv>();
		Assert.False(drzewo.GetComponent<MeshRenderer>().enabled);
		Strzal(p, "topor");
		Assert.True(Bij(p, () => tu, () => div == null, 10));
		p.strzelanie.przestanStrzelac();
		Assert.Equal(2, O.FindObjectsOfType<zbierzItem>().Count(z => z.enabled && !z.transform.parent && Dist(z.transform.position, tu) < 2));
		// and a new tree stands in its place
		Assert.True(!drzewo && O.FindObjectsOfType<recreateTree>().Single(t => t.name == "drzewo(Clone)").transform.position == tu);

		// a seedling planted (away from the dinosaur) grows a fifth every 20 s
		Idz(p, () => new Vector3(-60, 0, 10), 1, 30, 0.05f);
		var sadzonka = Postaw(p, "c_nasiona_klocek", p.gracz.transform.TransformPoint(0, -1, 8));
		float t0 = Time.time;
		var nowe = O.FindObjectsOfType<recreateTree>().Single(t => Dist(t, sadzonka.transform) < 0.1f).transform;
		Assert.Equal(sadzonka.transform.position.y - 1.25f, nowe.position.y, 3);
		for (int k = 1; k <= 5; k++)
		{
			R(t0 + 20 * k - 0.5f - Time.time);
			Assert.Equal(0.2f * (k - 1), nowe.localScale.x, 3);
			R(1);
			Assert.Equal(0.2f * k, nowe.localScale.x, 3);
		}
		Assert.True(sadzonka == null);

		// the generator left the player's cell and the built one, and filled the free ones
		Assert.Equal(new[] { new Vector3(20, 0, 0), new Vector3(20, 0, 20), new Vector3(40, 0, 0), new Vector3(40, 0, 20) }, kwiaty);
	}

	// attackFamilyCtrl keeps sending dinosaurs at the family after the one it had died and came back.
	[Fact]
	public void Respawned_dinosaur_is_still_sent_at_the_family()
	{
		var p = Graj();
		var d = p.dinozaur;
		Idz(p, () => d.transform.position, 3);
		Strzal(p, "topor");
		Assert.True(Bij(p, () => d.transform.position, () => d.hp <= 0, 20));
		p.strzelanie.przestanStrzelac();
		Idz(p, () => new Vector3(40, 0, -40), 1, 60, 0.05f);
		T(() => d == null, 125, 0.1f);
		p.info.text = "";
		T(() => p.info.text == "FAMILY IS UNDER ATTACK!", 90, 0.1f);
		Assert.Empty(Host.Errors);
	}
}
