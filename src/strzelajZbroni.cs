/*
 * Runs the player's attack for the weapon named in globalData.dane.nazwaAktualnejBroni. strzelaj
 * plays an animation, then either starts a repeating timer for melee and firearms or schedules one
 * rzutObiektu call for thrown weapons and the bazooka. Each timer tick plays a sound, spends ammo
 * kept in PlayerPrefs and calls strzelil, which raycasts from pktWystrzalu and hands the hit to a
 * handler chosen by the collider's tag or layer. Stopping goes through przestanStrzelac, which
 * schedules koniecStrzelania to cancel the timers and release the juzStrzelam lock. When a count
 * changes, the matching slot in tabelaItemow2 or tabelaItemowDolna is updated or removed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class strzelajZbroni: MonoBehaviour {

	/// <summary>
	/// Prefabs picked by fixed index in rzutObiektu and stworzStrzale: 0 for noz, 1 for granat, 3
	/// for the arrow shared by koktajl and trucizna, 4 for c4 and 5 for the bazooka rocket.
	/// </summary>
	public GameObject[] obiektyDoRzucania;
	public Transform pktUtworzeniaBroni;
	private GameObject utworzonaBron;
	private Rigidbody RButworzonejBroni;
	/// <summary>
	/// True for every weapon with a repeating timer and false only in the default branch;
	/// koniecStrzelania cancels invokes only when it is true.
	/// </summary>
	private bool bronReczna;
	/// <summary>
	/// Limits the raycast in strzelil to 5 units and is passed on to przeciwnikCtrl.dostalZBroni.
	/// </summary>
	private bool bronTrzymanaWrece;
	private bool juzStrzelam;
	public Transform pktWystrzalu;
	public Transform pktUtworzeniaRakiety;
	public Transform lowerTable;
	static private Dictionary<string,int> hr;


	public void strzelaj(){
		// juzStrzelam is a lock: once set, further calls do nothing until koniecStrzelania
		// clears it, which keeps a held button from stacking InvokeRepeating timers.
		if(!juzStrzelam){
			
			juzStrzelam=true;
			// Each case sets the first delay and period of its tick; pistolet, for example, first
			// fires after 0.07 s and then every 0.767 s until koniecStrzelania calls CancelInvoke.
			switch(globalData.dane.nazwaAktualnejBroni){
			case "dlon":
				bronReczna=true;
				bronTrzymanaWrece=true;
				globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
				InvokeRepeating("dzwiekTopor",0f,1.04f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "pistolet":
				
				bronReczna=true;
				bronTrzymanaWrece=false;
				globalData.dane.animatorGlownejPostaci.Play("pistolet_anim");
				InvokeRepeating("dzwiekPistoletu",0.07f,0.767f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "shotgun":
				bronReczna=true;
				bronTrzymanaWrece=false;
				globalData.dane.animatorGlownejPostaci.Play("shotgun_anim");
				InvokeRepeating("dzwiekShotguna",0.07f,0.4f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "m16":
				bronReczna=true;
				bronTrzymanaWrece=false;
				globalData.dane.animatorGlownejPostaci.Play("minigun_anim");
				InvokeRepeating("dzwiekM16",0.07f,0.783f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "minigun":
				bronReczna=true;
				bronTrzymanaWrece=false;
				globalData.dane.animatorGlownejPostaci.Play("minigun_anim");
				InvokeRepeating("dzwiekMinigun",0f,1.4f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "tesla":
			
				bronReczna=true;
				bronTrzymanaWrece=false;
				globalData.dane.animatorGlownejPostaci.Play("pistolet_anim");
				InvokeRepeating("dzwiekTesla",0f,1.04f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "topor":
				bronReczna=true;
				bronTrzymanaWrece=true;
			
				globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
				InvokeRepeating("dzwiekTopor",0f,1.04f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "katana":
				bronReczna=true;
				bronTrzymanaWrece=true;
				
				globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
				InvokeRepeating("dzwiekKatana",0f,1.04f);
				
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "pila":
				bronReczna=true;
				bronTrzymanaWrece=true;
				globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
				InvokeRepeating("dzwiekPila",0f,1.04f);
				
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			case "miotacz":
				bronReczna=true;
				bronTrzymanaWrece=false;
				globalData.dane.animatorGlownejPostaci.Play("minigun_anim");
				InvokeRepeating("dzwiekMiotacz",0f,0.5f);
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			// Thrown weapons and the bazooka get no timer: one delayed rzutObiektu call makes the
			// projectile and then stops shooting by itself.
			default:
				bronReczna=false;
				bronTrzymanaWrece=false;//bron rzucana lub bazooka
				if (globalData.dane.nazwaAktualnejBroni == "bazooka"){
					globalData.dane.animatorGlownejPostaci.Play("shotgun_anim");
				}else
				{					
				globalData.dane.animatorGlownejPostaci.Play("rzut_anim");
				globalData.dane.gameCtrl.wlaczDzwiek(6);
				}
				if (globalData.dane.nazwaAktualnejBroni == "bazooka") {
					Invoke ("rzutObiektu", 0.3f);//dla bazooki tak by wyrownac z dluogsciami animacji
				}else{
					Invoke("rzutObiektu",0.5f);//utworzenie obiektu po 0.5s
				}
				instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",true);
				break;
			}
		}
	}
	private void wlaczEfektOgnia(){
		globalData.dane.efektBroni.Stop();
		globalData.dane.efektBroni.Play();
	}

	/// <summary>
	/// Called from outside and also by the tick methods when the magazine is empty, so running dry
	/// ends the burst the same way as letting go.
	/// </summary>
	public void przestanStrzelac(){//publiczna,moze byc rowniez uzyte przez Listenery
		instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",false);

		// The bazooka skips the delayed stop of the sound so the launch sound from rzutObiektu is
		// not cut off.
		if (globalData.dane.nazwaAktualnejBroni != "bazooka") {
			globalData.dane.gameCtrl.Invoke("zatrzymajDzwiek", 0.47f);
		}
		
		if(globalData.dane.efektBroni!=null){
			globalData.dane.efektBroni.Stop();
			globalData.dane.efektBroni.Clear();
		}
		// The effect stops at once, but the timers stay live for another 0.15 s until
		// koniecStrzelania runs.
		Invoke("koniecStrzelania",0.15f);
	}

	/// <summary>
	/// CancelInvoke with no name clears every pending Invoke on this component, including a
	/// scheduled clearInfo.
	/// </summary>
	private void koniecStrzelania(){
	if(bronReczna){
			CancelInvoke();
			if(globalData.dane.efektBroni!=null){
				globalData.dane.efektBroni.Stop();
			}
		instalujDane.getInstance.animatorGlownejPostaci.SetBool("attack",false);
		}
		// In this file only this line clears juzStrzelam; if layer 0 is still in rzut_anim, the
		// lock stays set and strzelaj ignores calls until a later przestanStrzelac runs this check
		// again.
		if(!globalData.dane.animatorGlownejPostaci.GetCurrentAnimatorStateInfo(0).IsName("rzut_anim")){
			juzStrzelam=false;
		}
	}

	/// <summary>
	/// Firearm tick pattern: fire while the magazine key (_m) is above zero, otherwise refill from
	/// the reserve key (_k) and stop, so the next burst needs a new strzelaj call.
	/// </summary>
	private void dzwiekPistoletu(){
		if(PlayerPrefs.GetInt("ammoPistolet_m")>0){//sprawdzmy czy mamy amunicje
			aktualnijAmmoBroni("Pistolet");//jesli tak to zmniejszmay jego ilosc
			
			globalData.dane.gameCtrl.wlaczDzwiek(1);
			wlaczEfektOgnia();//...wlacza efekt broni
			strzelil();
		}else{
			
			if(PlayerPrefs.GetInt("ammoPistolet_k")>0){//skoro nie ma w chwili obecnej amunicji..sprawdzamy czy jest w ogole w zapasie
				// With 12 rounds in reserve the magazine becomes 12 and the reserve 0, because
				// przeladujAmmo caps the refill at the reserve.
				przeladujAmmo("Pistolet",20);//jesli mamy to zostanie przeladowana bron
				przestanStrzelac();//stop strzelaniu nie wystrzeli pod rzad
			}else
				przestanStrzelac();
		}
	}

	private void dzwiekShotguna(){
		if(PlayerPrefs.GetInt("ammoShotgun_m")>0){
			aktualnijAmmoBroni("Shotgun");
			globalData.dane.gameCtrl.wlaczDzwiek(2);
			wlaczEfektOgnia();
			strzelil();
		}else{
			if(PlayerPrefs.GetInt("ammoShotgun_k")>0){
				przeladujAmmo("Shotgun",7);
				przestanStrzelac();
			}else
				przestanStrzelac();
		}
	}
	private void dzwiekM16(){
		if(PlayerPrefs.GetInt("ammoM16_m")>0){
			aktualnijAmmoBroni("M16");
			globalData.dane.gameCtrl.wlaczDzwiek(3);
			wlaczEfektOgnia();
			strzelil();
		}else{
			if(PlayerPrefs.GetInt("ammoM16_k")>0){
				przeladujAmmo("M16",30);
				przestanStrzelac();
			}else
				przestanStrzelac();
		}
	}
	/// <summary>
	/// The minigun removes a random 2 to 9 rounds per tick in aktualnijAmmoBroni, so the magazine
	/// can go below zero; this check still sees it as empty.
	/// </summary>
	private void dzwiekMinigun(){
		if(PlayerPrefs.GetInt("ammoMinigun_m")>0){
			aktualnijAmmoBroni("Minigun");
			globalData.dane.gameCtrl.wlaczDzwiek(4);
			wlaczEfektOgnia();
			strzelil();
		}else{
			if(PlayerPrefs.GetInt("ammoMinigun_k")>0){
				przestanStrzelac();
				przeladujAmmo("Minigun",100);
			}else
				przestanStrzelac();
		}
	}
	private void dzwiekTesla(){
		if(PlayerPrefs.GetInt("ammoTesla_m")>0){
		    // Tesla goes through aktualnijAmmo instead of aktualnijAmmoBroni, so it has no reserve
		    // or reload, and the counter shows only the magazine.
		    aktualnijAmmo("Tesla");
			globalData.dane.gameCtrl.wlaczDzwiek(5);
			wlaczEfektOgnia();
			strzelil();
		}else{
			przestanStrzelac();
		}
	}
    private void dzwiekMiotacz()
    {

        // Same as dzwiekTesla: one magazine key, no reload, and the stop comes on the first tick
        // after it reaches zero.
        if (PlayerPrefs.GetInt("ammoMiotacz_m") > 0)
        {
            aktualnijAmmo("Miotacz");
            globalData.dane.gameCtrl.wlaczDzwiek(7);
            wlaczEfektOgnia();
            strzelil();
        }
        else
        {
            przestanStrzelac();
        }
    }
    /// <summary>
    /// Melee ticks spend no ammo; they only play a sound and raycast with the short range set by
    /// bronTrzymanaWrece.
    /// </summary>
    private void dzwiekTopor(){
		globalData.dane.gameCtrl.wlaczDzwiek(6);
		strzelil();
	}
	private void dzwiekKatana(){
		globalData.dane.gameCtrl.wlaczDzwiek(6);
		strzelil();
	}
	private void dzwiekPila(){
		globalData.dane.gameCtrl.wlaczDzwiek(8);
		strzelil();
	}

	//ustawienie obiektu na pozycji i nadanie sily
	private void rzutObiektu(){
		// Cleared first, so that a throw with nothing to throw launches nothing below.
		utworzonaBron=null;
		// The branch is chosen by weapon name. Each one spawns its prefab only while its count key
		// is above zero, so with nothing left utworzonaBron stays null.
		if(globalData.dane.nazwaAktualnejBroni=="noz"){
			if (PlayerPrefs.GetInt ("ammoNoz_m") > 0) {
				utworzonaBron=Instantiate(obiektyDoRzucania[0],pktUtworzeniaBroni.position,Quaternion.identity);
				utworzonaBron.transform.rotation=pktUtworzeniaBroni.rotation; 
				RButworzonejBroni=utworzonaBron.GetComponent<Rigidbody>();
				// Knives get a stronger push of their own, and the shared block below adds a
				// further 1000.
				RButworzonejBroni.AddForce(pktUtworzeniaBroni.transform.TransformDirection(Vector3.forward)*3000f);
				aktualnijAmmo("Noz");
					
			} else {
				// Only the noz and trucizna branches show a message when empty; the others just
				// end the throw.
				mainCharacterCtrl.getInstance.info.text="YOU NEED MORE STONES TO THROW";
				Invoke("clearInfo",2f);
			}
		}else{//granat
            if (globalData.dane.nazwaAktualnejBroni == "granat")
            {
                if (PlayerPrefs.GetInt("ammoGranat_m") > 0)
                {
                    utworzonaBron = Instantiate(obiektyDoRzucania[1], pktUtworzeniaBroni.position, Quaternion.identity);
                    aktualnijAmmo("Granat");
                }
            }
            else
            {
                if (globalData.dane.nazwaAktualnejBroni == "koktajl")
                {
                    // Koktajl is counted by this item-count key, the same key aktualnijAmmo
                    // decrements.
                    if (PlayerPrefs.GetInt("2,2,2,1,0,0_count") > 0)
                    {
                        // stworzStrzale already applies 6000 force and sets utworzonaBron, so the
                        // shared block below pushes the arrow again.
                        stworzStrzale();

                        aktualnijAmmo("Koktajl");
                    }

                }
                else if (globalData.dane.nazwaAktualnejBroni == "trucizna")
                {
                    if (PlayerPrefs.GetInt("0,0,0,0_count") > 0)
                    {
                        stworzStrzale();
                        aktualnijAmmo("Trucizna");
                    }
                    else
                    {
                        mainCharacterCtrl.getInstance.info.text = "YOU NEED MORE ARROWS TO SHOOT";
                        Invoke("clearInfo", 2f);
                    }
                }
                else if (globalData.dane.nazwaAktualnejBroni == "c4")
                {
                    if (PlayerPrefs.GetInt("ammoC4_m") > 0)
                    {
                        utworzonaBron = Instantiate(obiektyDoRzucania[4], pktUtworzeniaBroni.position, Quaternion.identity);
                        aktualnijAmmo("C4");
                    }
                }else if (globalData.dane.nazwaAktualnejBroni == "bazooka")
                {
                    if (PlayerPrefs.GetInt("ammoBazooka_m") > 0)
                    {
                        globalData.dane.gameCtrl.wlaczDzwiek(10);
                        // The rocket spawns at pktUtworzeniaRakiety but takes its rotation and
                        // direction from pktUtworzeniaBroni.
                        utworzonaBron = Instantiate(obiektyDoRzucania[5], pktUtworzeniaRakiety.position, Quaternion.identity);
                        utworzonaBron.transform.rotation = pktUtworzeniaBroni.rotation;
                        RButworzonejBroni = utworzonaBron.GetComponent<Rigidbody>();
                        RButworzonejBroni.AddForce(pktUtworzeniaBroni.transform.TransformDirection(Vector3.forward) * 6000f);
                        aktualnijAmmo("Bazooka");
                        przestanStrzelac();
                        return;//rakieta ma juz nadana sile, ponizsze sie nie wykonuje
                    }
                }
            }//end inner else

		}//end outher else
		// Granat and c4 get their only push here; knives and arrows get added force, and the
		// bazooka has already returned.
		if(utworzonaBron!=null){
		RButworzonejBroni=utworzonaBron.GetComponent<Rigidbody>();
		RButworzonejBroni.AddForce(pktUtworzeniaBroni.transform.TransformDirection(Vector3.forward)*1000f);	
		}
		// Ends the throw through the normal stop path, which lets koniecStrzelania release
		// juzStrzelam.
		przestanStrzelac();
	}//end method

	private void stworzStrzale(){
		utworzonaBron=Instantiate(obiektyDoRzucania[3],pktUtworzeniaBroni.position,Quaternion.identity);
		// X is fixed at -270 while Y and Z follow the character's rotation, so the arrow points
		// along the player's facing.
		utworzonaBron.transform.eulerAngles=new Vector3(-270f,mainCharacterCtrl.getInstance.transform.eulerAngles.y,mainCharacterCtrl.getInstance.transform.eulerAngles.z); 
		RButworzonejBroni=utworzonaBron.GetComponent<Rigidbody>();
		RButworzonejBroni.AddForce(pktUtworzeniaBroni.transform.TransformDirection(Vector3.forward)*6000f);
	}
	private void clearInfo() {
		mainCharacterCtrl.getInstance.info.text=string.Empty;
	}
	/// <summary>
	/// Gives the amount passed to atakowany, deductHp and hitten; any weapon not listed, firearms
	/// included, gets 5.
	/// </summary>
	private int returnAmountToDiv(){

		switch (globalData.dane.nazwaAktualnejBroni) {
		case "dlon":
			return 9;
        case "topor":
			return 17; 
		case "katana":
			return 13;
		case "pila":
			return 25;
		default:
			return 5;
		}
	}
	private void strzelil(){
		RaycastHit hit;
		
		// Without a hand-held weapon the ray has no length limit.
		float range=Mathf.Infinity;
		if(bronTrzymanaWrece){
			range=5f;//bron trzymana w rece ma krotki zasieg
		}
		if(Physics.Raycast(pktWystrzalu.position,pktWystrzalu.TransformDirection(Vector3.forward),out hit,range)){
			// Logs the tag of every hit collider to the console.
			print (hit.collider.tag);
			if(hit.collider.tag=="przeciwnik") {

				przeciwnikCtrl wezScript=hit.collider.GetComponent<przeciwnikCtrl> ();
				// The last argument to dostalZBroni is true only for miotacz.
				if (globalData.dane.nazwaAktualnejBroni == "miotacz") {
					wezScript.dostalZBroni(hit.point,bronTrzymanaWrece,true,hit.collider.gameObject);
				} else {
					wezScript.dostalZBroni(hit.point,bronTrzymanaWrece,false,hit.collider.gameObject);
				}

			}else if(hit.collider.tag=="enemy"){
				// Enemy scripts sit on the parent of the hit collider; the first of the three
				// types found takes the hit.
				if (hit.transform.parent.GetComponent<enemyCtrlSingle> () != null) {
					hit.transform.parent.GetComponent<enemyCtrlSingle>().atakowany(returnAmountToDiv());
				} else if (hit.transform.parent.GetComponent<jaskiniowiecPterodaktyl>() != null) {
					hit.transform.parent.GetComponent<jaskiniowiecPterodaktyl> ().deductHp (returnAmountToDiv());
				} else if (hit.transform.parent.GetComponent<fishCtrl> () != null) {
							hit.transform.parent.GetComponent<fishCtrl>().atakowany(returnAmountToDiv());
					}

			}else if(hit.collider.tag=="roslina_div"){


					hit.collider.GetComponent<roslinaDiv>().StartCoroutine("hitten",returnAmountToDiv());
			}else if(hit.collider.gameObject.layer==14){//else if to juz warunek dla atakowania skal i tym podobnych
				hit.collider.GetComponent<skalaCtrl>().StartCoroutine("uderz",hit.point);
			}else if(hit.collider.tag=="wazka"){
				owadCtrl wez=hit.collider.transform.parent.GetComponent<owadCtrl>();
				// Starts the insect's attack coroutine only if it isn't already attacking, but
				// takes health on every hit.
				if(!wez.attacking){
					wez.StopAllCoroutines();
					wez.StartCoroutine("attack");
				}
				wez.deductHp(returnAmountToDiv());
			}else if(hit.collider.tag=="kwiatek"){
				// Flattens each child of the flower: tilted 90 degrees around X and lowered to a
				// local height of 0.1.
				foreach(Transform t in  hit.collider.transform){
					t.eulerAngles=Vector3.right*90;
					t.localPosition=new Vector3(t.localPosition.x,0.1f,t.localPosition.z);
				}
			}
		}
	}

	//zmniejszenie ammo 
	private void aktualnijAmmo(string bron){
		// Arrow-type items use inventory count keys rather than ammo keys. They return early, so
		// the shared ammo path below never touches them.
		if(bron=="Trucizna"){
			PlayerPrefs.SetInt("0,0,0,0_count",PlayerPrefs.GetInt("0,0,0,0_count")-1);
			globalData.dane.ammoCount.text=PlayerPrefs.GetInt ("0,0,0,0_count").ToString ();
			updateInfoInTable ("0,0,0,0_count", "0,0,0,0");
			return;

		}else if(bron=="Koktajl"){
			PlayerPrefs.SetInt("2,2,2,1,0,0_count",PlayerPrefs.GetInt("2,2,2,1,0,0_count")-1);
			globalData.dane.ammoCount.text=PlayerPrefs.GetInt ("2,2,2,1,0,0_count").ToString ();
			updateInfoInTable ("2,2,2,1,0,0_count", "2,2,2,1,0,0");
			return;
		}
		// Nothing stops this from going below zero; callers check for a positive count before
		// calling.
		int ammo=PlayerPrefs.GetInt("ammo"+bron+"_m");
		ammo--;
		PlayerPrefs.SetInt("ammo"+bron+"_m",ammo);
		
		globalData.dane.ammoCount.text=ammo.ToString();
		if (bron == "Noz") {
			// Thrown stones are also an inventory item, so the item count is copied from the ammo
			// key to keep the slot number in step.
			PlayerPrefs.SetInt("item_kamien_klocek_count",PlayerPrefs.GetInt("ammoNoz_m"));
			updateInfoInTable ("item_kamien_klocek_count", "item_kamien_klocek");
		}
	}

	/// <summary>
	/// Keeps the inventory UI in step with a count key. At zero it deletes the key, switches the
	/// weapon to dlon and destroys the first slot icon named itemName. Otherwise it writes the
	/// count into that icon's second child.
	/// </summary>
	private void updateInfoInTable(string itemNameCount,string itemName){
		
		if(PlayerPrefs.GetInt(itemNameCount)==0){
			PlayerPrefs.DeleteKey (itemNameCount);
			globalData.dane.gameCtrl.ustawBron("dlon") ;
			// The upper table holds the item icon at child 0 of a slot's first child; the lower
			// table uses child 1, hence the checks for childCount above 0 and above 1.
			for(int i=0;i<globalData.dane.tabelaItemow2.childCount;i++){
				if (globalData.dane.tabelaItemow2.GetChild (i).GetChild (0).childCount > 0) {
					if (globalData.dane.tabelaItemow2.GetChild (i).GetChild (0).GetChild (0).name == itemName) {
						Destroy (globalData.dane.tabelaItemow2.GetChild (i).GetChild (0).GetChild (0).gameObject);
						// Returning here means only the first matching icon across both tables is
						// removed.
						return;
					}
				}
			}
			for(int i=0;i<globalData.dane.tabelaItemowDolna.childCount;i++){
				if(globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).childCount>1){
					if(globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).name==itemName){
						Destroy(globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).gameObject);
						return;
					}
				}
			}
		
		}else
		{
			for(int i=0;i<globalData.dane.tabelaItemow2.childCount;i++){
				if (globalData.dane.tabelaItemow2.GetChild (i).GetChild (0).childCount > 0) {
					if (globalData.dane.tabelaItemow2.GetChild (i).GetChild (0).GetChild (0).name == itemName) {
						globalData.dane.tabelaItemow2.GetChild (i).GetChild (0).GetChild (0).GetChild (1).GetComponent<Text> ().text = PlayerPrefs.GetInt (itemNameCount).ToString ();
						return;
					}
				}
			}
			for( int i=0;i<globalData.dane.tabelaItemowDolna.childCount;i++){
				if(globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).childCount>1){
					if(globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).name==itemName){
						globalData.dane.tabelaItemowDolna.GetChild(i).GetChild(0).GetChild(1).GetChild(1).GetComponent<Text>().text=PlayerPrefs.GetInt(itemNameCount).ToString();
						return;
					}
				}
			}


		}
	}

	//zmniejszenie ammo broni
	private void aktualnijAmmoBroni(string bron){
		int ammo=PlayerPrefs.GetInt("ammo"+bron+"_m");
		if(bron=="Minigun"){
			// Random.Range with ints excludes the upper bound, so each minigun tick removes 2 to 9
			// rounds.
			ammo-=Random.Range(2,10);
		}
		else{
			ammo--;
		}
		PlayerPrefs.SetInt("ammo"+bron+"_m",ammo);
	
		// Firearm counters show magazine/reserve, unlike aktualnijAmmo, which shows a single
		// number.
		globalData.dane.ammoCount.text=ammo.ToString()+"/"+PlayerPrefs.GetInt("ammo"+bron+"_k").ToString();
	}

	//przeladowanie i zmniejszenie ammo z zapasu
	private void przeladujAmmo(string bron,int ileDodac){
	globalData.dane.gameCtrl.wlaczDzwiek(13);//efekt przeladowania 
		int zapas=PlayerPrefs.GetInt ("ammo" + bron + "_k");
		if(zapas<ileDodac) ileDodac=zapas;//z zapasu mniejszego niz magazynek tylko tyle ile jest
		zapas-=ileDodac;
		PlayerPrefs.SetInt("ammo"+bron+"_k",zapas);//zmniejszenie zapasu ammo dla broni w pamieci
		// Overwrites a negative minigun count left by the random spend.
		PlayerPrefs.SetInt("ammo"+bron+"_m",ileDodac);
		globalData.dane.ammoCount.text=ileDodac.ToString()+"/"+zapas.ToString();
	}

}
