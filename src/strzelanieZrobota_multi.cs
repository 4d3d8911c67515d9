/*
 * Drives a robot's networked weapons. Each public start method launches a coroutine that spawns
 * shots with PhotonNetwork.Instantiate from barrel transforms found by child index. Each coroutine
 * restarts itself after its round, so firing continues until przestanStrzelac calls
 * StopAllCoroutines. Calling a start method again while its loop runs adds a second loop in
 * parallel. zrzucBombe is throttled by canShoot, and the setTarget methods aim or reset the same
 * barrels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class strzelanieZrobota_multi : Photon.PunBehaviour
{

    /// <summary>
    /// Weapon roots are this transform's children and each child's first child serves as a barrel;
    /// the f16 and rocket loops use the children of child 1 instead.
    /// </summary>
    public Transform robot;
    bool canShoot = true;
    public void strzelajZbroni()
    {
        StartCoroutine("shooting");
    }

    IEnumerator shooting()
    {
        // Fires one shot per weapon child, 0.05 s apart, so with three children a full volley
        // takes 0.15 s before the loop restarts.
        for (int i = 0; i < robot.childCount; i++)
        {
            Transform lufa = robot.GetChild(i).GetChild(0);
            PhotonNetwork.Instantiate("naboj", lufa.position, lufa.rotation, 0);
            PhotonNetwork.Instantiate("FxMachinecunMuzzleFlash", lufa.position, lufa.rotation, 0);
            yield return new WaitForSeconds(0.05f);
        }
        StartCoroutine("shooting");
    }

    public void strzelajZf16()
    {
        StartCoroutine("f16minigun");
    }

    IEnumerator f16minigun()
    {
        for (int i = 0; i < robot.GetChild(1).childCount; i++)
        {
            Transform lufa = robot.GetChild(1).GetChild(i);
            PhotonNetwork.Instantiate("naboj", lufa.position, lufa.rotation, 0);
            PhotonNetwork.Instantiate("FxMachinecunMuzzleFlash", lufa.position, lufa.rotation, 0);
            yield return new WaitForSeconds(0.1f);
        }
        StartCoroutine("f16minigun");
    }

    public void startRockets()
    {
        StartCoroutine("rockets");
    }

    IEnumerator rockets()
    {
        for (int i = 0; i < robot.GetChild(1).childCount; i++)
        {
            Transform lufa = robot.GetChild(1).GetChild(i);
            PhotonNetwork.Instantiate("MissilePodMissileMulti", lufa.position, lufa.rotation, 0);
            yield return new WaitForSeconds(0.5f);
        }
        StartCoroutine("rockets");
    }

    public void strzelajZczolgu()
    {
        StartCoroutine("tankShoot");
    }

    IEnumerator tankShoot()
    {
        Transform lufa = robot.GetChild(0).GetChild(0);
        GameObject naboj = PhotonNetwork.Instantiate("naboj", lufa.position, lufa.rotation, 0);
        // Only the instance returned to this client is switched to non-kinematic, letting physics
        // move it when the robot's name contains "wyrzutnia".
        if (robot.name.Contains("wyrzutnia"))
        {
            naboj.GetComponent<Rigidbody>().isKinematic = false;
        }
        PhotonNetwork.Instantiate("FxMachinecunMuzzleFlash", lufa.position, lufa.rotation, 0);
        yield return new WaitForSeconds(0.5f);
        StartCoroutine("tankShoot");
    }

    public void zrzucBombe()
    {
        if (canShoot)
        {
            // canShoot goes false here and resetBtnBomb flips it back two seconds later, so at
            // most one bomb drops every two seconds.
            canShoot = !canShoot;
            Transform poj = robot.GetChild(0).GetChild(0);
            PhotonNetwork.Instantiate("bronie/granat", poj.position, poj.rotation, 0);
            Invoke("resetBtnBomb", 2);
        }
    }
    void resetBtnBomb()
    {
        canShoot = !canShoot;
    }

    public void setTargetTank(bool x, Transform target)
    {
        if (x)
        {
            
            Transform lufa = robot.GetChild(0).GetChild(0);
            lufa.LookAt(target.position);    
                

        }
        else
        {

            robot.GetChild(0).GetChild(0).localEulerAngles = new Vector3(0, 0, 90);
        }
    }

    public void setTarget(bool x, Transform target)
    {
        if (x)
        {
            for (int i = 0; i < robot.childCount; i++)
            {
                Transform lufa = robot.GetChild(i).GetChild(0);
                lufa.LookAt(target.position);
            }

        }
        else
        {

            // Resetting needs at least three weapon children; the two-argument Vector3 leaves z at
            // zero.
            robot.GetChild(0).GetChild(0).localEulerAngles = new Vector3(0, 180);
            robot.GetChild(1).GetChild(0).localEulerAngles = new Vector3(0, 0);
            robot.GetChild(2).GetChild(0).localEulerAngles = new Vector3(0, 0);
        }
    }

    public void przestanStrzelac()
    {
        StopAllCoroutines();
    }


}
