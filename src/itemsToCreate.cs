using UnityEngine;

/// <summary>
/// The tree prefabs a felled tree may grow back as; recreateTree picks one of them.
/// </summary>
public class itemsToCreate : MonoBehaviour
{
	public GameObject[] trees;
}
