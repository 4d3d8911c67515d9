using System.Collections;
using UnityEngine;

/// <summary>
/// The split plant under a plant that carries recreateTree. Its children are the plank pickups it
/// drops when its hp runs out.
/// </summary>
public class roslinaDiv : MonoBehaviour
{
	public int hp = 100;

	// Started by name with the damage as its argument.
	IEnumerator hitten(int damage)
	{
		hp -= damage;
		if(hp <= 0)
		{
			while(transform.childCount > 0)
			{
				Transform deska = transform.GetChild(0);
				deska.SetParent(null);
				deska.gameObject.SetActive(true);
				if(deska.GetComponent<zbierzItem>() != null)
					deska.GetComponent<zbierzItem>().enabled = true;
			}
			// A new tree grows in place of the parent plant, which is removed with this object.
			transform.parent.GetComponent<recreateTree>().createTree();
		}
		yield break;
	}
}
