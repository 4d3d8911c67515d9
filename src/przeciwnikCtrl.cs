using UnityEngine;
using UnityEngine.AI;
public class przeciwnikCtrl : MonoBehaviour {

	[System.Serializable]
	public enum rodzajPrzeciwnika{Czlowiekiem,CzolgiemLubHelikopterem,WyrzutniaRakiet,Bombowcem};
	[Header("----------SETUP------------")]
	public rodzajPrzeciwnika kimJestem; 

	[System.Serializable]
	public enum rodzajRzucanejBroni{Granat,Koktajl,C4,Topor};

	[System.Serializable]
	public enum bronPrzecwinika{Pistolet,Shotgun,M16, Luk,MieczSzeroki,Kusza,MieczWaski,Tasak,Kosa,NozDuzy,BronSredniowiecznaA,BronSredniowiecznaB};

	//StojeIStrzelam - Rzuca przedmiotami jeśli używa jednej z broni w skład której wchodzący rzucane 
	//BiegneDoGracza - Pochodząc do gracza robi za tarczę strzelnicza a po osiągnięciu celu odrazu atakuje taranując des
	//BiegneDoGraczaIStrzelam - Wykonuje atak z miejsca i biegnie w stronę gracza 
	//BiegneDoGraczaIStrzelamBezPrzerwy - Biegnie i strzela do gracza w każdym momencie 
	//StojeIRzucamPrzedmiotami - Rzuca przedmiotami w Gracza nie zważając na odległość 
	//Neutralny - Nie wykonuje żadnych działań jednak dopóki gracz go nie zaatakuje 
	//Pasywny - Nie wykonuje żadnych działań nawet jeśli gracz go zaatakuje 
	//Tchorz - Ucieka po każdym otrzymanym ataku od gracza
	[System.Serializable]
	public enum zachowniePrzeciwnika{StojeIStrzelam, BiegneDoGracza, BiegneDoGraczaIStrzelam,BiegneDoGraczaIStrzelamBezPrzerwy, StojeIRzucamPrzedmiotami,Neutralny,Pasywny,Tchorz};
	public zachowniePrzeciwnika mojeZachownie;
	public bool mamTarcze;
	public bool niszczeKlocki;
	[Tooltip("Ważne tylko w przypadku człowieka.")]
	public bronPrzecwinika mojaBron;
	public rodzajRzucanejBroni mojaBronRzucana;
	public float silaRzucaniaPrzedmiotem = 500;

	[Tooltip("Im więcej tym trudniej dla gracza. Przeciwnik szybciej się obraca.")]
	public float szybkoscObrotu = 1;
	public int mojeZdrowie = 100;
	//W tym miejscu beda bronie ktorymi beda zabijane poszczegolne rodzaje przeciwnikow 
	private int wartoscDoOdjeciaHp;
	private bool atakujeGracza;
	[Header("---Ile HP, odbiera mi poszczególna broń? (na strzał)---")]
	public int pistolet=10;
	public int shotgun=25;
	public int m16=20;
	public int minigun=30;
	public int tesla=50;
	public int bazooka=100;
	public int c4=100,granat=100,katana=40,koktajl=20,miotaczInt=5,pila=50,topor=50,trucizna=30,noz=20;

	[Header("-----------INNE-----------")]
	public Animator mojAnimator;
	public Transform mojeBronie; //kontener na moje bronie 
	public GameObject[] mojeRzucaneBronie; //przedmioty ktorymi rzuca nasz przeciwnik  
	public AudioSource mojeAudio;
	public Transform mojPunktWystrzalu,mojPunktWyrzutu;
	public GameObject efektKrwi,efektPodpalenia, efektTrucizny;
	public SkinnedMeshRenderer mr;
	public NavMeshAgent nma;
	public SphereCollider sphere;
	public GameObject rakieta,zloteKlocki,tarcza;
	public Rigidbody rb;
	public spawnPoint sp; 

	private GameObject bron, proxyEfekt;
	private ParticleSystem bronEfekt;
	private Vector3 punktTrafienia;
	private Vector3 mojaPierwotnaPozycja; //potrzebna gdy postac uspuje w trakcie biegu po tym jak jej spuscimy psa i wroci pozniej na swoja lokalizacje 
	private bool stojePrzyGraczu; //gdy stoi przy graczu a nie gazi 
	/// <summary>
	/// The spawn position is stored first, because the early return for rocket launchers would
	/// otherwise skip it.
	/// </summary>
	void Start(){
		mojaPierwotnaPozycja = transform.position;

		if(kimJestem == rodzajPrzeciwnika.Czlowiekiem){ //gdy bije sie o czlowieku 
				if(mamTarcze){ //gdy ma tarcze to zwalin tarcze 
					tarcza.SetActive(true); 
				}
				//---------NASZ CZLOWIEK RZUCA PRZEDMIOTAMI
				if(mojeZachownie == zachowniePrzeciwnika.StojeIRzucamPrzedmiotami){ //jesli ma byc taki dziad ktory rzuca przedmiotami 
					switch (mojaBronRzucana) { //wybierz mu bron ktorym bedzie rzucal 
					case rodzajRzucanejBroni.Granat:
						bron = mojeBronie.Find ("granat").gameObject; //wybierz bron 
						bron.SetActive (true); //az ja na niego zloz 
						break;
					case rodzajRzucanejBroni.Koktajl: 
						bron = mojeBronie.Find ("koktajl").gameObject;
						bron.SetActive (true);
						break;
					case rodzajRzucanejBroni.C4: 
						bron = mojeBronie.Find ("c4").gameObject;
						bron.SetActive (true);
						break;
					case rodzajRzucanejBroni.Topor: 
						bron = mojeBronie.Find ("topor").gameObject;
						bron.SetActive (true);
						break;
					}
				}else{
				//---------NASZ CZLOWIEK ATAKUJE W WALCE WRECZ	
				switch (mojaBron) {
				case bronPrzecwinika.Pistolet:
					bron = mojeBronie.Find ("pistolet").gameObject;
					bron.SetActive (true);
					bronEfekt = bron.transform.GetChild(0).GetComponent<ParticleSystem> ();
					break;
				case bronPrzecwinika.Shotgun: 
					bron = mojeBronie.Find ("shotgun").gameObject;
					bron.SetActive (true);
						bronEfekt = bron.transform.GetChild(0).GetComponent<ParticleSystem> ();
					mojAnimator.SetBool ("shotgun", true);
					break;
				case bronPrzecwinika.M16: 
					bron = mojeBronie.Find ("m16").gameObject;
					bron.SetActive (true);
						bronEfekt = bron.transform.GetChild(0).GetComponent<ParticleSystem> ();
					mojAnimator.SetBool ("m16", true);
					break;
				case bronPrzecwinika.Luk: 
					bron = mojeBronie.Find ("luk").gameObject;
					bron.SetActive (true);
					mojAnimator.SetBool ("shotgun", true);
					break;
				case bronPrzecwinika.MieczSzeroki: 
					bron = mojeBronie.Find ("mieczSzeroki").gameObject;
					bron.SetActive (true);
					break;
				case bronPrzecwinika.Kusza: 
					bron = mojeBronie.Find ("kusza").gameObject;
					bron.SetActive (true);
					mojAnimator.SetBool ("shotgun", true);
					break;
				case bronPrzecwinika.MieczWaski: 
					bron = mojeBronie.Find ("mieczWaski").gameObject;
					bron.SetActive (true);
					break;
				case bronPrzecwinika.Tasak: 
					bron = mojeBronie.Find ("tasak").gameObject;
					bron.SetActive (true);
					break;
				case bronPrzecwinika.Kosa: 
					bron = mojeBronie.Find ("kosa").gameObject;
					bron.SetActive (true);
					break;
				case bronPrzecwinika.NozDuzy: 
					bron = mojeBronie.Find ("nozDuzy").gameObject;
					bron.SetActive (true);
					break;
				case bronPrzecwinika.BronSredniowiecznaA: 
					bron = mojeBronie.Find ("bronSredniowiecznaA").gameObject;
					bron.SetActive (true);
					break;
				case bronPrzecwinika.BronSredniowiecznaB: 
					bron = mojeBronie.Find ("bronSredniowiecznaB").gameObject;
					bron.SetActive (true);
					break;
				}
				}
		}else if(kimJestem == rodzajPrzeciwnika.CzolgiemLubHelikopterem){ //WEHIKUL
			// Vehicles set to plain chasing are switched to chase-and-shoot.
			if(mojeZachownie == zachowniePrzeciwnika.BiegneDoGracza){ //odrazu strzela 
				mojeZachownie = zachowniePrzeciwnika.BiegneDoGraczaIStrzelam; //NIE BIEGA 
			}
		}else if(kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet){ //WYZUTNIA RAKIET
			// Rocket launchers skip the rest of Start. Update aims and fires for them while
			// atakujeGracza is false.
			return;
		}
		// The nonstop mode starts hostile without waiting for the player to enter the trigger.
		if(mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy){
			
			atakujeGracza = true;
			nma.enabled = true;
			if(mojAnimator != null)
			mojAnimator.SetBool ("biegnie",true);
			
			strzelamWGracza ();
		}
	
	}
	private void OnTriggerEnter(Collider coll){ //KIEDY GRACZ WESZEDZ DO KOLIDERA TO WLACZ MU ATAKOWANIE GRACZA 
		// A neutral enemy stays calm until the player hits it (dostalZBroni).
		if(coll.tag == "Player" && mojeZachownie != zachowniePrzeciwnika.Neutralny){
			
			atakujeGracza = true; //OD TERAZ GRACZ MA NA ENEMY GAJDA 
			if(mojeZachownie == zachowniePrzeciwnika.BiegneDoGracza || mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelam){ //DOROB MU JESZCZE 
				nma.enabled = true; //GO BIEGAJACEGO W STRONE CELU 
				if(mojAnimator != null)
				mojAnimator.SetBool ("biegnie",true);
			}
		}
	}
	private void OnTriggerExit(Collider coll){ //JAK GRACZ WYJDZIE Z KOLIDERA TO JA MU WYLACZ ATAKOWANIE GRACZA
		if (coll.tag == "Player") {
			// The nonstop mode keeps chasing after the player leaves the trigger.
			if (mojeZachownie != zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy) {
				atakujeGracza = false;
				CancelInvoke ("strzelajWGracza");
				if (mojAnimator != null)
					mojAnimator.SetBool ("strzela", false);
				if (bronEfekt != null)
					bronEfekt.Stop ();
				// Standing shooters stay put. Every other mode walks back to its spawn position.
				if (mojeZachownie != zachowniePrzeciwnika.StojeIStrzelam) {
					nma.SetDestination (mojaPierwotnaPozycja);
				}
			}
		}
	}
	void Update () {
		if(atakujeGracza){ //GDY GRACZ MA NA NASZ WPLYW GAJDOWY 
		if(mojeZachownie == zachowniePrzeciwnika.StojeIStrzelam || mojeZachownie ==zachowniePrzeciwnika.StojeIRzucamPrzedmiotami){ //CZLOWIEK BRONI SIE POPRZEZ STRZELANIE 
				patrzNaGraczIStrzelaj();
		}else if(mojeZachownie == zachowniePrzeciwnika.BiegneDoGracza){ //NATRZE JUZ W TRAKCIE BIEGU 
				// With a stopping distance of 5 and a trigger at 6, the attack starts just before
				// the agent stops.
				nma.stoppingDistance = 5; //JAK SIE ZBLIZY TO UDERZY MACZUGA
				if(nma.enabled){
					nma.SetDestination(globalData.dane.postacGlowna.transform.position); //BIEGNIJ W GRACZA		
				}
				if(nma.enabled && nma.hasPath && nma.remainingDistance <= 6){ //gdy ma sciezke i jest blizej niz 6 metrow
					mojAnimator.Play("rzut_anim");
					strzelamWGracza ();
				}
		}else if(mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelam || mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy || mojeZachownie == zachowniePrzeciwnika.Neutralny){
				// Vehicles stop 20 units away and fire from range. Humans close to 5.
				if(kimJestem !=rodzajPrzeciwnika.Czlowiekiem){
					nma.stoppingDistance = 20; //WEHIKUL NIE MA PO CO BIEGAC TYLKO OD RAZU STRZELA 
				}else{
					nma.stoppingDistance = 5; //jak jest czlowiekiem to po prostu podchodzi do gracza 
				}
				if(nma.enabled){
				nma.SetDestination(globalData.dane.postacGlowna.transform.position); //BIEGNIJ W GRACZA
				}
				strzelamWGracza ();
		}
		}else if(nma.enabled){ //GDY GRACZ NIE MA NA NASZ WPLYW GAJDOWEGO BIEGAJ DO SWOJEGO PIERWOTNEGO PUNKTU W JAKIM BYLES WSPAWNIONY 
			// Within 5 units of the spawn point the agent and running animation are turned off.
			// After that, Update does nothing until the player returns.
			if (Vector3.Distance(transform.position,mojaPierwotnaPozycja) <= 5){ //KIEDY DOBIEGNIESZ DO SWOJEGO STARTOWEGO PUNKTU 
				mojAnimator.SetBool("biegnie",false);
				nma.enabled = false;//TO WYLACZ PRZECIWNIKA
			}
		}else if(kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet) {
			patrzNaGraczIStrzelaj();
		}

	}
	private void strzelajWGracza(){

		if (kimJestem == rodzajPrzeciwnika.CzolgiemLubHelikopterem||kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet || kimJestem == rodzajPrzeciwnika.Bombowcem) { //W PRZYPADKU BYCIA POJAZDEM 
			if(kimJestem == rodzajPrzeciwnika.Bombowcem){
				// The bomber releases only within 20 units of its path end. The force of 10 lets
				// the bomb mostly fall rather than fly.
				if(nma.remainingDistance <= 20){ //WRZUCAJ BOMBE DIK DO GRACZA 
					 stworzRakiete(10);
				}
			}else{
				// Tanks, helicopters and launchers fire rockets with a force of 3000 along the
				// muzzle's forward axis.
				stworzRakiete(3000);
			}
		} else { //GDY JEGO BRONIA SA RZUCHY 
			if(mojeZachownie != zachowniePrzeciwnika.StojeIRzucamPrzedmiotami){
				if (mojaBron == bronPrzecwinika.Luk || mojaBron == bronPrzecwinika.Kusza) {
					// Bows and crossbows use element 4 of mojeRzucaneBronie, so the array needs at
					// least five entries.
					GameObject rzucajacyItem = Instantiate (mojeRzucaneBronie [4], mojPunktWyrzutu.position, Quaternion.identity);
					obiektRzucany skrypt = rzucajacyItem.GetComponent<obiektRzucany> ();
					rzucajacyItem.transform.rotation = mojPunktWyrzutu.rotation;
					skrypt.rzucanyPrzezWroga = true;
					// The shooter's own collider is handed to the projectile along with
					// rzucanyPrzezWroga.
					skrypt.collPrzeciwnika = gameObject.GetComponent<Collider> ();
					Rigidbody rb = rzucajacyItem.GetComponent<Rigidbody> ();
					rb.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * 1000));
				} else { //WRRRR Z BRONI USTRZELAJ MU TAM 
					RaycastHit hit;
					int d = 0; //ile ma miec moj przeciwnil do przodu by strzelal 

					// Melee weapon names, and the case with no weapon object, get a 4 unit ray so
					// they only hit at arm's length. Every other weapon gets 1000 units.
					if (bron == null || (bron != null && bron.name == "mieczSzeroki" ||bron.name == "bronSredniowiecznaA" ||bron.name == "bronSredniowiecznaB" ||  bron.name == "mieczWaski" ||bron.name == "tasak" || bron.name == "kosa" || bron.name == "nozDuzy")) {
						d = 4;
					} else {
						d = 1000;
					}
					Physics.Raycast (mojPunktWystrzalu.position, transform.TransformDirection (Vector3.forward), out hit, d); 
					if(bron != null){
						if(bron.name == "pistolet"){
							mojeAudio.PlayOneShot(globalData.dane.gameCtrl.wszystkieDzwieki[1],1);
						}else if(bron.name == "shotgun"){
							mojeAudio.PlayOneShot(globalData.dane.gameCtrl.wszystkieDzwieki[2],1);
						}else if(bron.name == "m16"){
							mojeAudio.PlayOneShot(globalData.dane.gameCtrl.wszystkieDzwieki[3],1);
						}
					}
					if (hit.collider != null) {
						if (hit.collider.tag == "Player") { //JESLI W KOLIDER KTOREGO TRAFILISMY WPISZEMY TAG PLAYER URUCHOM FUNKCJE ODJELA ZYCIA GRACZA 
						
							// The player loses a random 3 to 9 HP per hit, since the int
							// Random.Range excludes its upper bound.
							globalData.dane.hpGracza(-Random.Range (3, 10));
						}else if(hit.collider.tag.Contains("c_") || niszczeKlocki){ //BEZPIECZNE NISZCZENIE KLOCKA + W PRZYPADKU GDY MASZ WLACZONA SZCZEGOLNA OPCJE NISZCZ KLOCKI WSZEDZIE TO NIE SPRAWDZAJ CZY TAG PO Z JE
							// A prefab named exactly like the hit tag must exist under
							// Resources/szescianyDoZebrania. Otherwise Load returns null and
							// Instantiate fails.
							Instantiate(Resources.Load("szescianyDoZebrania/"+hit.collider.tag),hit.collider.transform.position,Quaternion.identity);

							// These tags mark blocks built from several parts, so the whole parent
							// is removed.
							if(hit.collider.tag.Contains("x2") || hit.collider.tag == "c_drzwi1_obrot" || hit.collider.tag == "c_lodowka_obrot" || hit.collider.tag.Contains("x4") || hit.collider.tag.Contains("x3") || hit.collider.tag == "c_okno_wysokie_obrot"){
								Destroy(hit.collider.transform.parent.gameObject);
							}else{
								Destroy(hit.transform.gameObject);
							}
						}
					}
				}
				
				if (bronEfekt != null) {
					// Stop then Play restarts the muzzle flash even if it is still playing.
					bronEfekt.Stop (); //STOP EFEKT MARZLACZKI
					bronEfekt.Play (); //PLAY EFEKT MARZLACZKI
				}
			}else{ //gdy rzuca przedmiotami 
				// The throw animation is not restarted while it is already playing.
				if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("rzut_anim")) {
					mojAnimator.Play ("rzut_anim");
				}
				if (!IsInvoking ("rzucWGraczaPrzedmiotem")) {
					// Guarded by IsInvoking so repeated calls from Update schedule only one throw
					// at a time. The 0.967 s delay lines the release up with the throw animation.
					Invoke ("rzucWGraczaPrzedmiotem", 0.967f);
				}
			}
		} 
	}
	/// <summary>
	/// The index into mojeRzucaneBronie matches the enum order: 0 grenade, 1 cocktail, 2 C4, 3 axe.
	/// </summary>
	private void rzucWGraczaPrzedmiotem(){ //rzuca w gracza przedmiotami 
		obiektRzucany skrypt;
		GameObject rzucajacyItem;
		Rigidbody rb;
		switch (mojaBronRzucana) {
		case rodzajRzucanejBroni.Granat:
			// Items spawn at mojPunktWystrzalu but are pushed along mojPunktWyrzutu's forward
			// axis.
			rzucajacyItem = Instantiate (mojeRzucaneBronie [0], mojPunktWystrzalu.position, Quaternion.identity);
			
			skrypt = rzucajacyItem.GetComponent<obiektRzucany> ();
			skrypt.rzucanyPrzezWroga = true;
			skrypt.collPrzeciwnika = gameObject.GetComponent<Collider> ();
			rb = rzucajacyItem.GetComponent<Rigidbody> ();
			rb.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
			break;
		case rodzajRzucanejBroni.Koktajl: 
			rzucajacyItem = Instantiate (mojeRzucaneBronie [1], mojPunktWystrzalu.position, Quaternion.identity);
			
			skrypt = rzucajacyItem.GetComponent<obiektRzucany> ();
			skrypt.rzucanyPrzezWroga = true;
			skrypt.collPrzeciwnika = gameObject.GetComponent<Collider> ();
			rb = rzucajacyItem.GetComponent<Rigidbody> ();
			rb.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
			break;
		case rodzajRzucanejBroni.C4: 
			rzucajacyItem = Instantiate (mojeRzucaneBronie [2], mojPunktWystrzalu.position, Quaternion.identity);
			
			skrypt = rzucajacyItem.GetComponent<obiektRzucany> ();
			skrypt.rzucanyPrzezWroga = true;
			skrypt.collPrzeciwnika = gameObject.GetComponent<Collider> ();
			rb = rzucajacyItem.GetComponent<Rigidbody> ();
			rb.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
			break;
		case rodzajRzucanejBroni.Topor: 
			rzucajacyItem = Instantiate (mojeRzucaneBronie [3], mojPunktWystrzalu.position, Quaternion.identity);
			
			skrypt = rzucajacyItem.GetComponent<obiektRzucany> ();
			skrypt.rzucanyPrzezWroga = true;
			skrypt.collPrzeciwnika = gameObject.GetComponent<Collider> ();
			rb = rzucajacyItem.GetComponent<Rigidbody> ();
			rb.AddForce (mojPunktWyrzutu.transform.TransformDirection (Vector3.forward * silaRzucaniaPrzedmiotem));
			break;
		}
	}
	private void patrzNaGraczIStrzelaj(){
		Quaternion targetRotation = Quaternion.LookRotation(globalData.dane.postacGlowna.transform.position-transform.position);
		// The start rotation keeps only the y and w parts, so the Slerp begins from a heading with
		// no pitch or roll.
		Quaternion bezDotknieciaYMozna = new Quaternion (0, transform.rotation.y, 0, transform.rotation.w);
		// The blend factor is Time.deltaTime * szybkoscObrotu. At 60 fps with szybkoscObrotu = 1
		// it is about 0.017, so each frame closes roughly 1.7% of the remaining angle. Raising the
		// value turns the enemy faster.
		transform.rotation = Quaternion.Slerp(bezDotknieciaYMozna, targetRotation, Time.deltaTime*szybkoscObrotu);
		strzelamWGracza ();
	}
	private void stworzRakiete(float silaWystrzalu){
		obiektRzucany skrypt;
		GameObject rzucajacyItem = Instantiate (rakieta, mojPunktWystrzalu.position, Quaternion.identity);
		rzucajacyItem.transform.rotation = mojPunktWystrzalu.rotation;
		skrypt = rzucajacyItem.GetComponent<obiektRzucany> ();
		skrypt.rzucanyPrzezWroga = true;
		// przezMaszyne is set only for rockets.
		skrypt.przezMaszyne = true;
		skrypt.collPrzeciwnika = gameObject.GetComponent<Collider>(); 
		Rigidbody rakietaRb = rzucajacyItem.GetComponent<Rigidbody> (); //OKREL ZMIENNA RB
		rakietaRb.AddForce (mojPunktWystrzalu.transform.TransformDirection (Vector3.forward) * silaWystrzalu); //wrzuc sie do przodu 
	}
	public void dostalZBroni(Vector3 hitPoint, bool opoznijEfektKrwi, bool miotacz, GameObject trafionaPostac){ //PRZY POSZCZEGOLNYCH BRONIACH WPISZ NR HP GDY ZADAJA OBRAZENIA PRZECIWNIKOM + OBLSUGUJ 
		punktTrafienia = hitPoint;
		if (!miotacz) {
			if (opoznijEfektKrwi) { //opoznij efekt krwi do czasu gdy uderzenie dosiegnie przeciwnika
				
				switch (globalData.dane.nazwaAktualnejBroni) {
				case "topor":
					wartoscDoOdjeciaHp = topor;
					break;
				case "pila":
					wartoscDoOdjeciaHp = pila;
					break;
				case "katana":
					wartoscDoOdjeciaHp = katana;
					break;
				}
				Invoke ("efektKrwiPostaci", 0.6f); //opoznij go gdyz po uderzenie jeszcze idzie zamach maczugi 
				// Delayed melee hits return here. Damage, blood and scream happen only in
				// efektKrwiPostaci after 0.6 s, and the behaviour reaction below is skipped.
				return;
			} else { //natycmiast wprowadz efekt krwi gdyz trafiony zostal z czegos co uderza do postaci od razu [np bure]
				switch (globalData.dane.nazwaAktualnejBroni) {
				case "pistolet":
					wartoscDoOdjeciaHp = pistolet;
					break;
				case "shotgun":
					wartoscDoOdjeciaHp = shotgun;
					break;
				case "m16":
					wartoscDoOdjeciaHp = m16;
					break;
				case "minigun":
					wartoscDoOdjeciaHp = minigun;
					break;
				case "tesla":
					wartoscDoOdjeciaHp = tesla;
					break;
				}
				efektKrwiPostaci ();
			}
		} else {
			// Flamethrower damage is applied immediately, without a blood effect. A fire effect is
			// parented to the hit character instead.
			wartoscDoOdjeciaHp = miotaczInt;
			
			zdrowie ();
			//DODATKOWO PODPAL PRZECIWNIKA MIOTACZEM
			GameObject ogien = Instantiate (efektPodpalenia, punktTrafienia, Quaternion.identity);
			// Parenting makes the fire follow the character and be destroyed with it.
			ogien.transform.parent = trafionaPostac.transform;
		}
		//AUDIO KRZYKU 
		if (kimJestem != rodzajPrzeciwnika.Czlowiekiem) { //dla pojazdow 
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [11], 1);
		} else { //czlowiek
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [9], 1);
		}



		if(bronEfekt != null){
			bronEfekt.Stop (); //STOP EFEKT MARZLACZKI 
		}
		// Any hit stops movement, except for enemies that shoot from one place.
		if (mojeZachownie != zachowniePrzeciwnika.StojeIStrzelam) { //jesli nie chodzi o strzelanie i stanie w miejscu taki moj dziad ktory ma sie orygginaly  i rzucac z broni 
			nma.enabled = false;
		}
		//A OTO TO ODPOWIADA ZA ZACHOWANIE PRZECIWNIKA PO TRAFINEIU BRONIA PRZEZ GRACZA 
		if(mojeZachownie == zachowniePrzeciwnika.Neutralny){ //JESLI BYLES NEUTRALNY(domyslnie nie bedziesz strzelac dopoki gracz cie nie zaatakuje)
			atakujeGracza = true; //OD TERAZ GRACZ MA NA ENEMY GAJDA 
			nma.enabled = true; //GO BIEGAJACEGO W STRONE CELU 
			if(mojAnimator != null)
			mojAnimator.SetBool ("biegnie",true);
								strzelamWGracza ();
		}else if(mojeZachownie == zachowniePrzeciwnika.Tchorz){ //JESLI JEST TCHORZEM BIEGNIJ W LOSOWE MIEJSCE NA MAPIE (DZIWNE BO ALE WYGLADA DOBRZE )
			atakujeGracza = true; //OD TERAZ GRACZ MA NA ENEMY GAJDA 
			nma.enabled = true;
			print("ddd");
			// The coward runs to a random point within 100 units along x and 20 along z, at its
			// current height.
			nma.SetDestination (new Vector3(transform.position.x+Random.Range(-100f,100f),transform.position.y,transform.position.z+Random.Range(-20f,20f)));  
			if(mojAnimator != null)
			mojAnimator.SetBool ("biegnie",true);

		}
		// One second after any hit, dezorientuj cancels the shooting timer. This leaves a short
		// pause before the enemy fires again.
		Invoke ("dezorientuj", 1);
	}
	/// <summary>
	/// Called one second after a hit. It re-enables movement for every mode except standing
	/// shooters.
	/// </summary>
	private void dezorientuj(){ //gdy zostaniesz trafiony chwilowa niezdolnoscia postaci do wykonywania czynnosci przez sekunde tak by nie mogl odrazu ci strzelac 
		// Standing shooters never had their agent disabled by the hit, so it is left alone here.
		if (mojeZachownie != zachowniePrzeciwnika.StojeIStrzelam) { 
			nma.enabled = true; //w przypadku bycia takim gosciem co sobie rzuca ma powrocic 
		}
		CancelInvoke ("strzelajWGracza");
	}
	private void efektKrwiPostaci(){ //EFEKT KRWI POSTACI [MECZ WALNAL]
		Instantiate (efektKrwi, punktTrafienia, Quaternion.identity); 

		if(mojAnimator != null){
			// Restarting at time 0 replays the hit animation even if it is already playing.
			mojAnimator.Play("dostal_anim",0,0);
		}
		zdrowie ();

		//AUDIO KRZYKU 
		if (kimJestem != rodzajPrzeciwnika.Czlowiekiem) { //dla pojazdow 
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [11], 1);
		} else { //czlowiek
			mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [9], 1);
		}
	}
	public void dostalZBroniRzucanej(){
		switch (globalData.dane.nazwaAktualnejBroni) {
		case "trucizna":
			wartoscDoOdjeciaHp = trucizna;
			proxyEfekt = Instantiate(efektTrucizny, transform.position,Quaternion.identity);  //tworzy efekt 
				proxyEfekt.transform.parent = transform; //podaj mu rodzica 
			break;
		case "koktajl":
			wartoscDoOdjeciaHp = koktajl;
			proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity);

				proxyEfekt.transform.parent = transform; //podaj mu rodzica 
			break;
		case "granat":
			wartoscDoOdjeciaHp = granat;
			proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity);
				proxyEfekt.transform.parent = transform; //podaj mu rodzica 
				dodajFizyke ();
			break;
		case "c4":
			wartoscDoOdjeciaHp = c4;
			proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity);
				proxyEfekt.transform.parent = transform; //podaj mu rodzica 
				dodajFizyke ();
			break;
		case "bazooka":
			wartoscDoOdjeciaHp = bazooka;
			proxyEfekt = Instantiate (efektPodpalenia, transform.position + Vector3.up, Quaternion.identity);
				proxyEfekt.transform.parent = transform; //podaj mu rodzica 
				dodajFizyke ();
			break;
		// The knife is the only thrown weapon here that plays the hit animation.
		case "noz": //noz to jedyna bron rzucana zadajaca obrazenia postaci
			wartoscDoOdjeciaHp = noz;
			proxyEfekt = Instantiate(efektKrwi, transform.position+Vector3.up,Quaternion.identity); //efekt dla postaci 
				proxyEfekt.transform.parent = transform; //podaj mu rodzica 
				
				mojAnimator.Play("dostal_anim",0,0);
			break;
		}
			// Every thrown weapon hit stops the agent. No dezorientuj is scheduled here.
			nma.enabled = false; // JEsli zostanie trafiony taka bronia ktora uniema mu poruszanie sie i czas bedzie skutkujacy po wyciaganiu noza i bedzie mogl normalnie sie poruszac 
		
		zdrowie ();
		//AUDIO KRZYKU DLA CZLOWIEKA
		mojeAudio.PlayOneShot (globalData.dane.gameCtrl.wszystkieDzwieki [9], 1);
	}
	
	private void zdrowie(){
		// The loss uses whatever wartoscDoOdjeciaHp was last set to. If a weapon name matched no
		// case, the previous hit's value is used again.
		mojeZdrowie -= wartoscDoOdjeciaHp;
		
		if(mojeZdrowie <= 0){ //kiedy nie ma zycia 

			// The sphere is removed so the dead body no longer fires trigger events.
			Destroy(sphere); //zniszcz mu sphere wiec na niego nie wejdziesz 
			Destroy(bron); //i broni mu
			// Setting atakujeGracza false stops Update from chasing or shooting after death.
			atakujeGracza = false;  //zeby sobie  nie wyob
			int exp = Random.Range(5,15);
			PlayerPrefs.SetInt("expGained",PlayerPrefs.GetInt("expGained")+exp);
			PlayerPrefs.SetInt("exp",PlayerPrefs.GetInt("exp")+exp);
			if(PlayerPrefs.GetInt("exp") >=100){
				PlayerPrefs.SetInt("lvlOfPlayer",PlayerPrefs.GetInt("lvlOfPlayer")+1);
				PlayerPrefs.SetInt("exp",0);
			}
			
			PlayerPrefs.SetInt ("killedEnemies", PlayerPrefs.GetInt("killedEnemies")+1);
			CancelInvoke ("strzelajWGracza");
			if (mojAnimator != null) {
				mojAnimator.SetBool ("strzela", false);
				mojAnimator.Play ("die_anim");
			}
			if (bronEfekt != null)
				bronEfekt.Stop ();
				
			if(zloteKlocki != null){ //gdy jest wartość to stwórz zlote klocki 
			 Instantiate(zloteKlocki,new Vector3 (transform.position.x,transform.position.y+5,transform.position.z),Quaternion.identity);
			}
			// Removing the tag stops other code that looks for enemy tags from finding the body.
			transform.tag = "Untagged"; //zabierz tag 

			// The first call comes after 0.2 s, then it repeats every 3 s. A human is removed only
			// once its renderer is off screen. A vehicle is removed on the first call.
			InvokeRepeating ("zniszcz", 0.2f, 3); //zniszcz mu w przypadku braku jakiegokolwiek visible , obiekt na optymalizacje 
			globalData.dane.funkcjaPoziomow.dodajPunkt (); //masz doswiadczenie za kill za zolnierzyka co go rozjebales lolo

			// Names containing "pokemon" are destroyed at once. Their counters are decremented
			// here, because the object is gone before zniszcz can run.
			if(transform.name.Contains ("pokemon")){
				globalData.dane.aktualnaIloscZombie--;
				
				sp.aktualnaIloscJednostek--;
				Destroy (gameObject);
			}
		}
	}
	private void zniszcz(){

		if (kimJestem == rodzajPrzeciwnika.Czlowiekiem) {
			// A human is removed only when off screen, so despawns are not seen.
			if (!mr.isVisible){  //dzieki temu zidentyfikujemy ktory przeciwnik jest przed kamera 
				
				if(transform.name.Contains ("zolnierz")){ //sprawdz co on ma w nazwie
					globalData.dane.aktualnaIloscZolnierzy--;
				}else if(transform.name.Contains ("zombie")){ //sprawdz co on ma w nazwie
					globalData.dane.aktualnaIloscZombie--;
				}else if(transform.name.Contains ("policjant")){ //sprawdz co on ma w nazwie
					globalData.dane.aktualnaIloscPolicji--;
				}else if(transform.name.Contains ("terrorysta")){ //sprawdz co on ma w nazwie
					globalData.dane.aktualnaIloscTerrorystow--;
				}
				// Frees the slot in the spawn point so it can spawn again.
				sp.aktualnaIloscJednostek-=1;
				Destroy (gameObject);
			}
		} else {
			if(transform.name.Contains ("czolg")){ //sprawdz co on ma w nazwie
				globalData.dane.aktualnaIloscCzolgow--;
			}else if(transform.name.Contains ("helikopter")){ //sprawdz co on ma w nazwie
				globalData.dane.aktualnaIloscHelikopterow--;
			}else if(transform.name.Contains ("wyrzutnia")){ //sprawdz co on ma w nazwie
				globalData.dane.aktualnaIloscWyrzutni--;
			}else if(transform.name.Contains ("bombowiec")){ //sprawdz co on ma w nazwie
				globalData.dane.aktualnaIloscBombowcow--;
			}
			print("sssss");
			sp.aktualnaIloscJednostek-=1;
			Destroy (gameObject);
		}
	}
	private void strzelamWGracza(){ //OSOBA STRZELAJACA DO GRACZA PRZEGLADA DO TEGO NIZEJ 
		float czasOdstrzalu = 0;
		
		// Runners switch between running and shooting animations based on distance. Other modes
		// simply shoot.
		if (mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelam || mojeZachownie == zachowniePrzeciwnika.BiegneDoGraczaIStrzelamBezPrzerwy) { //IR - biegnie do gracza i strzela do gracza 
			if(nma.enabled){
				// Inside 8 units the runner switches to standing and shooting. The running timer
				// is cancelled only on that transition, so strzelamWGracza can start a new one
				// with the standing timing.
				if(nma.remainingDistance <= 8){ //gdy odleglosc jest mniejsza niz 8m to ewakuuj sie do stania w miejscu i strzelania 
					if(!stojePrzyGraczu){
						stojePrzyGraczu = true;
						CancelInvoke ("strzelajWGracza"); //by nie bylo pomylek i strzelania dwa razy 
					}
					if(mojAnimator != null){
						mojAnimator.SetBool("biegnie",false);
						mojAnimator.SetBool("strzela",true);
					}
				}else{
					stojePrzyGraczu = false;
					if(mojAnimator != null){ //gdy biegnie do gracza to niech tylko biegnie 
						mojAnimator.SetBool("strzela",false);
						mojAnimator.SetBool("biegnie",true);
					}
				}
			}
		}else if(mojAnimator!=null){ //S - stoi i strzela do gracza 
			mojAnimator.SetBool("strzela",true);
		}
		// A human keeps only one shooting timer, guarded by IsInvoking.
		if (kimJestem == rodzajPrzeciwnika.Czlowiekiem) { //gdy jest czlowiekiem to niech strzela raz na sekunde 
			
			if (!IsInvoking("strzelajWGracza")){ //gdy wywolanie nie jesy odpalone to je odpal 
				if(bron != null){
					if (bron.name == "pistolet") { //pistolet 
						czasOdstrzalu = 0.767f;
						// The attack animation does not cut off a hit reaction that is playing.
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
							mojAnimator.Play ("pistolet_anim");
					} else if (bron.name == "shotgun") {  //shotgun
						czasOdstrzalu = 0.4f;
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
							mojAnimator.Play ("shotgun_anim");
					} else if (bron.name == "m16") {
						czasOdstrzalu = 0.783f;
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
							mojAnimator.Play ("minigun_anim");
					} else if (bron.name == "luk" || bron.name == "kusza") {
						czasOdstrzalu = 0.8f;
						if (!mojAnimator.GetCurrentAnimatorStateInfo (0).IsName ("dostal_anim"))
							mojAnimator.Play ("shotgun_anim");
					} else {
						InvokeRepeating ("strzelajWGracza", 0.967f, 0.967f);
					}
					if (czasOdstrzalu > 0)
						InvokeRepeating("strzelajWGracza",0.07f, czasOdstrzalu);
				}else{
					InvokeRepeating ("strzelajWGracza", 0.967f, 0.967f); //trzy strzelaj co jakis tam czas
				}
			}
		} else if (kimJestem == rodzajPrzeciwnika.CzolgiemLubHelikopterem ||kimJestem == rodzajPrzeciwnika.WyrzutniaRakiet || kimJestem == rodzajPrzeciwnika.Bombowcem) {
			if (!IsInvoking ("strzelajWGracza")) { //gdy to nie jes typ czlowiek to dodac jak jest poza ifem i za kazda bronia lub nieposiadaniem czasu inwoka w ogole niech odpala to wywolanie 
				// Vehicles fire first after 2 s. The 4 to 6 s interval is drawn once each time the
				// timer is started, not per shot.
				InvokeRepeating("strzelajWGracza", 2, Random.Range(4f,6f));
			}
		}
	}

	/// <summary>
	/// Called five seconds after dodajFizyke.
	/// </summary>
	private void resetujRb(){
		if (rb != null) {
			rb.isKinematic = true;
		}
	}
	private void dodajFizyke(){
		if (rb != null) {
			rb.isKinematic = false;
			// Knocks the body sideways by 100 to 499 and upward by 700 to 1199, since the int
			// Random.Range excludes its upper bound.
			rb.AddForce (new Vector3 (Random.Range (100, 500), Random.Range (700, 1200), Random.Range (100, 500)));
			Invoke ("resetujRb", 5);
		}
	}
}
