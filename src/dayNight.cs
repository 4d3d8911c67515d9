/*
 * Runs an endless day-night cycle by rotating this object while dimming the grass material colour
 * and the scene's ambient intensity, plus a random rain cycle. Once the "tutorial" pref is 1, it
 * also spawns random caveman prefabs on a timer set by difficultyLevel. Both coroutines restart
 * themselves by name after each pass, so they loop for as long as this component runs.
 */
using System.Collections;
using UnityEngine;

public class dayNight : MonoBehaviour
{
    public MeshRenderer grassMat;
    private Quaternion startRot;
    public GameObject clouds;
    private float speed = 1f;
    public GameObject[] caveMan;

    private void Start()
    {
        StartCoroutine("dayNightCycle");
        StartCoroutine("rain");

        if (PlayerPrefs.GetInt("tutorial") == 1)
        {
            switch (PlayerPrefs.GetInt("difficultyLevel", 0))
            {
                case 0:
                    // The delay and interval are drawn once here; level 0 spawns less often than
                    // level 1, and any other level spawns none.
                    InvokeRepeating("createCaveman", Random.Range(60f, 200f), Random.Range(200, 500));
                    break;
                case 1:
                    InvokeRepeating("createCaveman", Random.Range(2f, 60f), Random.Range(60, 200));
                    break;
            }
        }
    }

    private void createCaveman()
    {
        Instantiate(caveMan[Random.Range(0, caveMan.Length)], new Vector3(188.6f, 0, -614.9f), Quaternion.identity);
    }

    private IEnumerator dayNightCycle()
    {
        float fullCircle = 0;
        float progress = 0;
        float backProgress = 0;
        startRot = transform.rotation;

        // fullCircle grows by speed units per second up to 360, so at speed 1 a full cycle takes
        // about 360 seconds; progress is that as a percentage.
        while (progress < 100)
        {
            fullCircle += speed * Time.deltaTime;
            fullCircle = Mathf.Clamp(fullCircle, 0, 360);
            transform.RotateAround(transform.position,
                new Vector3(speed * Time.deltaTime, speed * Time.deltaTime, 0),
                speed * Time.deltaTime);

            progress = (fullCircle * 100) / 360;
            progress = Mathf.Clamp(progress, 0, 100);

            if (progress < 75)
            {
                // Brightness falls linearly from 1 at fullCircle 0 to 0 at 270 (progress 75); at
                // fullCircle 135 it is 0.5.
                float forAmbient = 1f - (fullCircle / 270);
                grassMat.material.SetColor("_MainColor", new Color(forAmbient, forAmbient, forAmbient, 1f));
                RenderSettings.ambientIntensity = forAmbient;
            }
            else if (progress >= 75)
            {
                // In the last quarter, brightness climbs from 0 by speed/100 per second, capped at
                // 0.9; at speed 1 those 90 seconds reach about 0.9.
                backProgress += speed * Time.deltaTime;
                backProgress = Mathf.Clamp(backProgress,0,90);

                float forBack = backProgress / 100;
                grassMat.material.SetColor("_MainColor", new Color(forBack, forBack, forBack, 1f));
                RenderSettings.ambientIntensity = forBack;
            }

            yield return null;
        }

        // Restoring the starting rotation before restarting keeps small per-frame rotation errors
        // from piling up across cycles.
        transform.rotation = startRot;
        StartCoroutine("dayNightCycle");
    }

    private IEnumerator rain()
    {
        yield return new WaitForSeconds(Random.Range(30f, 500f));

        // The main camera's second child holds a rain particle system; it is stopped first and
        // deactivated five seconds later, so live particles can finish.
        Camera.main.transform.GetChild(1).gameObject.SetActive(true);

        clouds.SetActive(true);

        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(Random.Range(10f, 30f));

        Camera.main.transform.GetChild(1).GetComponent<ParticleSystem>().Stop();

        clouds.GetComponent<ParticleSystem>().Stop();
        GetComponent<AudioSource>().Stop();

        yield return new WaitForSeconds(5);

        Camera.main.transform.GetChild(1).gameObject.SetActive(false);

        clouds.SetActive(false);

        StartCoroutine("rain");
    }
}
