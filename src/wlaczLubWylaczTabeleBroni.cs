using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the inventory button: each click shows or hides the whole inventory table.
/// </summary>
public class wlaczLubWylaczTabeleBroni : MonoBehaviour
{
    public GameObject tabela;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(wlaczLubWylaczInwnetarz);
    }

    public void wlaczLubWylaczInwnetarz()
    {
        tabela.SetActive(!tabela.activeSelf);
    }
}
