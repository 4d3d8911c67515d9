/*
 * After 40 seconds, with 81 chances in 100 (the integer Range gives 0 to 99, and 0 to 80 pass),
 * spawns the "enemy 1 3" prefab here; the spawner then destroys itself either way.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class createDino : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(40);

        if (Random.Range(0, 100) <= 80)
        {
            GameObject dino = Instantiate(Resources.Load<GameObject>("enemy 1 3"), transform.position,Quaternion.identity);

            dino.transform.localScale = Vector3.one;
            dino.GetComponent<enemyCtrlSingle>().createEgg = false;
            dino.GetComponent<enemyCtrlSingle>().enabled = false;
            dino.GetComponent<NavMeshAgent>().enabled = false;
            dino.GetComponent<NavMeshAgent>().speed = 7;

            // The agent and controller stay off until this 0.1 s wait has passed, and only then
            // are both switched back on, with speed already set to 7.
            yield return new WaitForSeconds(0.1f);

            dino.GetComponent<NavMeshAgent>().enabled = true;
            dino.GetComponent<enemyCtrlSingle>().enabled = true;
        }

        Destroy(gameObject);
    }
}
