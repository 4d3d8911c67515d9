using UnityEngine;

/// <summary>
/// On each playable model: the holder mainCharacterCtrl puts the weapon rig under.
/// </summary>
public class weaponsPokemon : MonoBehaviour
{
    public Transform w;
}
