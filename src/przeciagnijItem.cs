using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a table tile. systemDrop.OnDrop reads what OnBeginDrag sets and may move or destroy the
/// tile before OnEndDrag runs.
/// </summary>
public class przeciagnijItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Transform rodzic;

    public void OnBeginDrag(PointerEventData eventData)
    {
        rodzic = transform.parent;
        // Out of its slot while dragged, so systemDrop does not find the tile itself in the table.
        transform.SetParent(transform.root);
        globalData.dane.przeciaganyObiekt = gameObject;
        globalData.dane.moznaPrzeciagac = true;
        // lastParent tells systemDrop that the tile came from the crafting output.
        if (craftingSystem.getInstance != null)
        {
            craftingSystem.getInstance.lastParent = rodzic == craftingSystem.getInstance.itemOutput;
        }
        // The tile stops taking raycasts so that the slot under the pointer gets the drop.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
        tworzenieSwiata.getInstance.isDragging = true;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // A tile that no slot took goes back in place.
        if (this != null && transform.parent == transform.root)
        {
            transform.SetParent(rodzic);
            transform.localPosition = Vector3.zero;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        tworzenieSwiata.getInstance.changeValue();
    }
}
