/*
 * Forwards every pointer press on this object to gameManager.UsePenDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PenDrag : MonoBehaviour, IPointerDownHandler
{

    public GameManager gameManager;
    
    public void OnPointerDown(PointerEventData eventData)
    {
        gameManager.UsePenDrag();
    }
}
