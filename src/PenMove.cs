/*
 * Lets the player drag a pen object inside a screen rectangle bounded by minPos and maxPos, and
 * snaps it onto the last entry of the GameManager's dragList when the drag ends. The pointer comes
 * from the mouse in the Windows editor and from the first touch on Android or iOS. The transform
 * positions of this object and penObj are handled as screen coordinates.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class PenMove : MonoBehaviour, IDragHandler, IEndDragHandler, IPointerDownHandler
{
	public GameManager gameManager;
    public GameObject penObj;
    public Transform minPos;
    public Transform maxPos;
    private Vector2 offSet = Vector2.zero;
    private Vector2 beforePos = Vector2.zero;

	/// <summary>
	/// Stores where on this object the press landed; on other platforms the offset keeps its
	/// previous value.
	/// </summary>
	public void OnPointerDown(PointerEventData eventData)
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            offSet = (Vector2)Input.mousePosition - (Vector2)this.gameObject.transform.position;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            offSet = Input.GetTouch(0).position - (Vector2)this.gameObject.transform.position;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 currentPos = Vector2.zero;
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            currentPos = Input.mousePosition;
        }
        else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            currentPos = Input.GetTouch(0).position;
        }
        // Keeps both the pen's distance from this object and the grab offset. A press at (500,
        // 300) on an object at (480, 290) gives an offset of (20, 10). Dragging to (600, 300) with
        // the pen 50 above this object then gives (580, 340).
        Vector2 movePos = currentPos + ((Vector2)penObj.transform.position - (Vector2)this.gameObject.transform.position) - offSet;
		// Each axis is clamped separately, assuming minPos projects to lower x and y than maxPos.
		Vector3 minPosRes = Camera.main.WorldToScreenPoint(minPos.position);
		Vector3 maxPosRes = Camera.main.WorldToScreenPoint(maxPos.position);
        if (movePos.x <= minPosRes.x)
        {
            movePos = new Vector2(minPosRes.x, movePos.y);
        }
        else if (movePos.x >= maxPosRes.x)
        {
            movePos = new Vector2(maxPosRes.x, movePos.y);
        }
        if (movePos.y <= minPosRes.y)
        {
            movePos = new Vector2(movePos.x, minPosRes.y);
        }
        else if (movePos.y >= maxPosRes.y)
        {
            movePos = new Vector2(movePos.x, maxPosRes.y);
        }
        penObj.transform.position = movePos;
        beforePos = penObj.transform.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (gameManager.dragList == null)
        {
            return;
        }
        // Reads the last element, so a non-null dragList must hold at least one entry here.
        Vector2 dragWorldPos = gameManager.dragList[gameManager.dragList.Count-1].transform.position;
        Vector2 toScreenPos = Camera.main.WorldToScreenPoint(dragWorldPos);
        penObj.transform.position = toScreenPos;
        // Clearing the offset means the next drag depends on a fresh press.
        offSet = Vector2.zero;
    }
}
