using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class attackFamilyCtrl : MonoBehaviour
{
    public Collider[] family;
    // Start is called before the first frame update
    IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(30f, 60f));
        enemyCtrlSingle e = transform.GetChild(Random.Range(0, transform.childCount)).GetComponent<enemyCtrlSingle>();
        // Integer Random.Range excludes 2, so only family[0] or family[1] is picked. A dead
        // dinosaur waiting to respawn is not sent.
        if (e.hp > 0) e.OnTriggerEnter(family[Random.Range(0,2)]);
        // Repeats with a fresh random delay.
        StartCoroutine(Start());
    }
}
