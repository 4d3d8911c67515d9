using UnityEngine;

/// <summary>
/// Spawns a random enemy prefab at this place every czasSpawnu seconds while both this point and
/// the enemy's kind are under their limits.
/// </summary>
public class spawnPoint : MonoBehaviour {

	public GameObject[] przeciwnicy;
	public int maxIloscJednostek = 5;
	public int aktualnaIloscJednostek;
	public float czasSpawnu = 10;

	void Start(){
		InvokeRepeating("spawnuj", czasSpawnu, czasSpawnu);
	}

	void spawnuj(){
		if(aktualnaIloscJednostek >= maxIloscJednostek){
			return;
		}
		GameObject p = przeciwnicy[Random.Range(0, przeciwnicy.Length)];
		string n = p.name;
		// Kinds by name, as przeciwnikCtrl.zniszcz counts them back; "pokemon" counts as zombie.
		if(n.Contains("zolnierz")) stworz(p, ref globalData.dane.aktualnaIloscZolnierzy, globalData.dane.maxIloscZolnierzy);
		else if(n.Contains("zombie") || n.Contains("pokemon")) stworz(p, ref globalData.dane.aktualnaIloscZombie, globalData.dane.maxIloscZombie);
		else if(n.Contains("policjant")) stworz(p, ref globalData.dane.aktualnaIloscPolicji, globalData.dane.maxIloscPolicji);
		else if(n.Contains("terrorysta")) stworz(p, ref globalData.dane.aktualnaIloscTerrorystow, globalData.dane.maxIloscTerrorystow);
		else if(n.Contains("czolg")) stworz(p, ref globalData.dane.aktualnaIloscCzolgow, globalData.dane.maxIloscCzolgow);
		else if(n.Contains("helikopter")) stworz(p, ref globalData.dane.aktualnaIloscHelikopterow, globalData.dane.maxIloscHelikopterow);
		else if(n.Contains("wyrzutnia")) stworz(p, ref globalData.dane.aktualnaIloscWyrzutni, globalData.dane.maxIloscWyrzutni);
		else if(n.Contains("bombowiec")) stworz(p, ref globalData.dane.aktualnaIloscBombowcow, globalData.dane.maxIloscBombowcow);
	}

	void stworz(GameObject prefab, ref int aktualnaIlosc, int maxIlosc){
		if(aktualnaIlosc >= maxIlosc){
			return;
		}
		Instantiate(prefab, transform.position, Quaternion.identity).GetComponent<przeciwnikCtrl>().sp = this;
		aktualnaIlosc++;
		aktualnaIloscJednostek++;
	}
}
