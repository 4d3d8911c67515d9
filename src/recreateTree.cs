/*
 * Swaps this object for a random entry of trees.trees under the same parent.
 */
using UnityEngine;

public class recreateTree : MonoBehaviour
{
	public itemsToCreate trees;

	public void createTree()
	{
		Instantiate(trees.trees[Random.Range(0,trees.trees.Length)],transform.position,Quaternion.identity,transform.parent);
		Destroy(gameObject);
	}
}
