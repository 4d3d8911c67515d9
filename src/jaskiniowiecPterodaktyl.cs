/*
 * Drives an enemy that approaches the player when it has a NavMeshAgent, throws a copy of the
 * object held in hand, damages the player, and dies once hp drops to zero. Start launches the fly
 * and attack coroutines, and attack restarts itself after each throw, so attacks repeat until
 * deductHp stops every coroutine. The bow flag switches to bow and run clips instead of pausing
 * and resuming the flying clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class jaskiniowiecPterodaktyl : MonoBehaviour
{
    bool inTrigger;
    public Animator anim;
    private UnityEngine.AI.NavMeshAgent nma;
    int hp = 100;
    public SkinnedMeshRenderer smr;
    float rDist = 5.0f;
    [HideInInspector]
    public bool attacking;

    public  Transform hand;
    public bool bow;
    void Start()
    {
        if (transform.GetComponent<UnityEngine.AI.NavMeshAgent>() != null)
        {
            nma = GetComponent<UnityEngine.AI.NavMeshAgent>();
        }
        // Non-bow enemies keep their animation frozen until an attack unpauses it.
        if(!bow)
        anim.speed = 0;
        StartCoroutine("fly");
        StartCoroutine("attack");
    }
    IEnumerator fly()
    {
        var startPos = transform.position;
        while (inTrigger)
        {
            if (Mathf.Cos(Time.timeSinceLevelLoad / 2.0f) > 0.98f)
            {
                transform.GetChild(0).eulerAngles = new Vector3(transform.GetChild(0).eulerAngles.x, 180, transform.GetChild(0).eulerAngles.z);
            }
            else if(Mathf.Cos(Time.timeSinceLevelLoad / 2.0f) < -0.98f)
            {
                transform.GetChild(0).eulerAngles = new Vector3(transform.GetChild(0).eulerAngles.x, 0, transform.GetChild(0).eulerAngles.z);
            }
            // X swings 20 units either side of the start with a period of 4π seconds, while Y bobs
            // 2 units; the checks above flip the facing near each end of the swing.
            transform.position = startPos+new Vector3(Mathf.Cos(Time.timeSinceLevelLoad / 2.0f) * 20.0f, Mathf.Sin(Time.timeSinceLevelLoad * 10.0f) * 2.0f, 0);
            yield return null;
        }

    }

    public void deductHp(int amount)
    {
        StartCoroutine("changeTex");
        hp -= amount;
         if (hp <= 0)
         {
            // Stopping every coroutine also ends the attack loop, so a dead enemy throws nothing
            // more.
            StopAllCoroutines();
            anim.Play("die");
            transform.GetChild(0).GetChild(0).GetComponent<Animator>().Play("die");
            // The child becomes a non-kinematic body under gravity, so it falls.
            transform.GetChild(0).gameObject.GetComponent<Rigidbody>().useGravity=true;
            transform.GetChild(0).gameObject.GetComponent<Rigidbody>().isKinematic = false;

            gameObject.AddComponent<zniszcz>();
            transform.GetComponent<zniszcz>().czasDoZniszczenia = 2;
        }
    }
    IEnumerator attack()
    {
        attacking = true;
            do
            {
                // Re-targets the player every frame until within rDist (5 units); one without an
                // agent attacks from where it is.
                if (nma != null)
                nma.SetDestination(mainCharacterCtrl.getInstance.transform.position);
                yield return null;
            } while (nma != null && nma.remainingDistance >= rDist);
        if (nma != null)
        nma.SetDestination(transform.position);
        yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
        transform.LookAt(mainCharacterCtrl.getInstance.transform);
        if (!bow)
        {
            anim.Play("flying", 0, 0);
            anim.speed = 1;
        }  
        else
            anim.Play("bow", 0, 0);
        // Damage is applied at throw time, whether or not the stone hits; the int Random.Range
        // excludes its maximum, so the player takes -5 to -3.
        globalData.dane.hpGracza(Random.Range(-5,-2));
        GameObject stone = Instantiate(hand.GetChild(0).gameObject, hand.position, Quaternion.identity);
        stone.transform.LookAt(mainCharacterCtrl.getInstance.transform);
        stone.AddComponent<Rigidbody>();
        stone.GetComponent<Rigidbody>().AddForce(stone.transform.forward * 100, ForceMode.Impulse);

        stone.AddComponent<zniszcz>();
        stone.GetComponent<zniszcz>().czasDoZniszczenia = 4;
        yield return new WaitForSeconds(Random.Range(0.0f, 1.0f));
        if(!bow)
        anim.speed = 0;
        else
            anim.Play("run", 0, 0);
        // Each restart begins a new cycle, which first moves back toward the player.
        StartCoroutine("attack");
    }

    IEnumerator changeTex()
    {
        smr.material.shader = Shader.Find("Legacy Shaders/Diffuse");
        smr.material.color = Color.red;
        while (smr.material.color.g < 1)
        {
            // Green and blue rise by 2 per second, so the red flash fades back to white in about
            // half a second.
            smr.material.color = new Color(smr.material.color.r, Mathf.Clamp01(smr.material.color.g + Time.deltaTime*2), Mathf.Clamp01(smr.material.color.b + Time.deltaTime*2),1);
            yield return null;
        }
        smr.material.shader = Shader.Find("Mobile/Diffuse");
    }

}
