/*
 * Moves the chosen character with a CharacterController driven by the on-screen joystick, adding
 * its own downward pull. A jump and a toggled jetpack share one rising coroutine. Five seconds
 * standing still on the ground starts HP regeneration, and falling below
 * globalData.dane.ponizejPowierzchni drains all HP. Start waits for instalujDane.getInstance, then
 * hands the model's Animator to it and to globalData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class mainCharacterCtrl : MonoBehaviour
{
    public CharacterController _rBody;
    public float _speedMovement;

    private GameObject mainCamera;
    public float rotateSpeed;
    private RaycastHit hit;
    public GameObject skok;
    private bool jetpackBool;
    public GameObject cameraDie;
    public GameObject UIGry;
    private float yPos;
    private float wartoscPodskoku;
    private bool koniecSkoku;
    public GameObject meat;
    public GameObject[] enemy;
    public static mainCharacterCtrl getInstance; //instancja tej klasy.
    public AudioClip clip;
    public Text info;
    public Transform bronie;
    public Transform family;
    float timeToRegenerate = 5f;

    public GameObject[] pokemons = new GameObject[4];

    void OnEnable()  //wywolywana gdy klasa zostanie uruchomiona
    {
        getInstance = this;
        _rBody = GetComponent<CharacterController>();
        PlayerPrefs.SetInt("expGained", 0);
        PlayerPrefs.SetInt("coinsEarned", 0);
        PlayerPrefs.SetInt("killedEnemies", 0);
        // The pokemon key indexes both the four-slot pokemons array and the children of family, so
        // it must be valid for both.
        pokemons[PlayerPrefs.GetInt("pokemon", 0)].SetActive(true);
        family.GetChild(PlayerPrefs.GetInt("pokemon", 0)).gameObject.SetActive(true);
        
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => instalujDane.getInstance != null);
        instalujDane.getInstance.animatorGlownejPostaci = pokemons[PlayerPrefs.GetInt("pokemon", 0)].GetComponent<Animator>();
        globalData.dane.animatorGlownejPostaci = instalujDane.getInstance.animatorGlownejPostaci;
        bronie.SetParent(pokemons[PlayerPrefs.GetInt("pokemon", 0)].GetComponent<weaponsPokemon>().w);
        switch (PlayerPrefs.GetInt("pokemon", 0))
        {
            case 0:
                break;
            // Only model 1 gets an offset for the weapon holder; every other model keeps the
            // position SetParent left it at.
            case 1:
                bronie.localPosition = new Vector3(-0.96f, -0.47f, -0.94f);
                break;
        }
    }

    void FixedUpdate()
    {
        //P O R U S Z A N I E    P O S T A C I    W    G O R Z E

        Vector3 _vecKeys = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"), 0);
        if (Input.GetKeyDown(KeyCode.Space)) { podskok(); }    //klasa 'Input' należy do unity; getKey zwraca bool (true/false); area kod wykonuje sie tylko pod wpływem wcisniecia klawisza Space.

        //jetpack
        if (_vecKeys.sqrMagnitude > 0.001f && !jetpackBool)
        {
            // Any movement on the ground restarts the 5 s idle countdown and stops regeneration.
            // SimpleMove maps the joystick's vertical axis to local z. The extra Move pulls down
            // 9.81 units per second unless a rise is running.
            timeToRegenerate = 5f;
            if (IsInvoking("regenerateLive")) CancelInvoke("regenerateLive");
            if (!globalData.dane.animatorGlownejPostaci.GetBool("biegnie"))
            {
                globalData.dane.animatorGlownejPostaci.SetBool("biegnie", true);
            }
            _rBody.SimpleMove(transform.TransformDirection(_vecKeys.x, 0, _vecKeys.y) * _speedMovement);
            if (!koniecSkoku) _rBody.Move(Vector3.down * 9.81f * Time.deltaTime);
        }
        else if (_vecKeys.sqrMagnitude > 0.001f && jetpackBool)
        {
            if (!globalData.dane.animatorGlownejPostaci.GetBool("biegnie"))
            {
                globalData.dane.animatorGlownejPostaci.SetBool("biegnie", true);
            }
            // With the jetpack on, movement follows the camera's axes at 0.25 units per step, with
            // no downward pull, and the regeneration timer is left untouched.
            _rBody.Move(Camera.main.transform.TransformDirection(_vecKeys.x, 0, _vecKeys.y) * 0.25f);
        }
        else if (!jetpackBool)
        {
            timeToRegenerate -= Time.deltaTime;
            
            // regenerateLive starts after 5 s idle on the ground; the IsInvoking check keeps it
            // from being scheduled twice.
            if (timeToRegenerate <= 0 && !IsInvoking("regenerateLive"))
            {
               InvokeRepeating("regenerateLive", 0f, 0.5f);
            }
            
        if (globalData.dane.animatorGlownejPostaci != null)
            {
                if (globalData.dane.animatorGlownejPostaci.GetBool("biegnie"))
                {
                    globalData.dane.animatorGlownejPostaci.SetBool("biegnie", false);
                }

                if (!koniecSkoku) _rBody.Move(Vector3.down * 9.81f * Time.deltaTime);
            }

        }

        if (transform.position.y <= globalData.dane.ponizejPowierzchni)
        {
            globalData.dane.hpGracza(-globalData.dane.hpWartosc);
        }

       
    }


    void regenerateLive()
    {
        // Adds 1 HP every 0.5 s, so 2 HP per second, up to 500. Starting from 400 HP this takes 50
        // s, after which the repeat cancels itself.
        if(globalData.dane.hpWartosc < 500f)
        {
            globalData.dane.hpWartosc++;
            globalData.dane.hp.text = globalData.dane.hpWartosc.ToString() +" HP";
        }
        else
        {
            CancelInvoke("regenerateLive");
        }
    }

    IEnumerator lecDoGory()
    {
        // koniecSkoku switches off FixedUpdate's extra downward Move during the rise. yPos grows
        // by half of deltaTime each frame and is added to the height each time, so the climb
        // speeds up. At 60 fps a 0.3 jump lasts about 37 frames and rises about 5.9 units.
        koniecSkoku = true;
        while (yPos <= wartoscPodskoku)
        {
            yPos += Time.deltaTime / 2f;
            transform.position = new Vector3(transform.position.x, transform.position.y + yPos, transform.position.z);
            yield return null;
        }

        koniecSkoku = false;
        yPos = 0f;
    }

    public void podskok()
    {

        if (_rBody.isGrounded)
        {
            wartoscPodskoku = 0.3f;
            StartCoroutine("lecDoGory");
        }
    }

    /// <summary>
    /// Each call toggles the jetpack. Switching on starts a 0.5 rise and hides skok; switching off
    /// shows skok again.
    /// </summary>
    public void jetpack()
    {
        wartoscPodskoku = 0.5f;
        if (!jetpackBool)
        {
            StartCoroutine("lecDoGory");
            skok.SetActive(false);
        }
        else
            skok.SetActive(true);
        jetpackBool = !jetpackBool;
    }
}
