/*
 * On every press, sets gameManager's fill mode to this button's tileFillMode, plays the click
 * sound and updates the mode image, whatever the controller type. In PAD mode a press also calls
 * TouchEnd, calls UsePadDrag when padDragOn is set, and sets padClickOn. A release clears
 * padClickOn after PadModeSelect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PadTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public GameManager gameManager;
    public GameUImanager gameUIManager;
    public bool tileFillMode = true;
    public void OnPointerDown(PointerEventData eventData)
    {
        SoundManager.GetInstance.playEFT(SoundManager.GetInstance.eft_BtnClick);
        gameManager.ChangeFillMode(tileFillMode);
        gameUIManager.tileFillImgChange(tileFillMode);
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameManager.TouchEnd();
            if (gameManager.padDragOn)
                gameManager.UsePadDrag();
            gameManager.padClickOn = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameUIManager.PadModeSelect();
            gameManager.padClickOn = false;
        }
    }
}
