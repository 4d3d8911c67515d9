using UnityEngine;

/// <summary>
/// A component of a placed block; wifeAndSonCtrl only switches it off.
/// </summary>
public class przyblizSzescian : MonoBehaviour
{
}
