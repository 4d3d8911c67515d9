using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown by tworzenieSwiata after placing a rotatable block: turns it, then confirms the placement.
/// </summary>
public class panelObrotu : MonoBehaviour
{
    public Button obroc, zatwierdz;

    void Start()
    {
        obroc.onClick.AddListener(() => globalData.dane.stworzonyItem.transform.Rotate(0, 90, 0));
        // Confirming uses up one item of the tile the block came from.
        zatwierdz.onClick.AddListener(() =>
        {
            globalData.dane.ldi.aktualnij();
            gameObject.SetActive(false);
        });
    }
}
