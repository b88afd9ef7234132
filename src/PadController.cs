/*
 * Drives pad movement from one directional on-screen button. Pressing it starts gameManager's pad
 * move in dir, as does entering it with the mouse held in the Windows editor or with a touch down
 * on Android and iPhone. Leaving or releasing the button stops the move. Every StartPadMove and
 * StopPadMove call happens only while the controller type is PAD.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PadController : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler, IPointerDownHandler, IPointerUpHandler
{
    public Image myImage;
    public GameManager gameManager;
    public GameManager.DIRECTION dir;
    public Sprite[] touchOnSprSet;
    public Sprite[] touchOffSprSet;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameManager.StartPadMove(dir);
            // Sprite arrays are indexed by (int)dir - 1, so dir values start at 1 and each array
            // needs one entry per direction.
            myImage.sprite = touchOnSprSet[(int)dir - 1];
        }
    }


    public void OnPointerEnter(PointerEventData eventData)
    {

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD && Input.GetMouseButton(0))
            {
                gameManager.StartPadMove(dir);
                myImage.sprite = touchOnSprSet[(int)dir - 1];
            }
            else
                myImage.sprite = touchOffSprSet[(int)dir - 1];
        }

        else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On mobile, sliding a finger onto this button stops the current move first and then
            // starts this direction.
            if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD && Input.touchCount > 0)
            {
                gameManager.StopPadMove();
                myImage.sprite = touchOffSprSet[(int)dir - 1];
                gameManager.StartPadMove(dir);
                myImage.sprite = touchOnSprSet[(int)dir - 1];
            }
            else
                myImage.sprite = touchOffSprSet[(int)dir - 1];
        }

        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameManager.StopPadMove();
            myImage.sprite = touchOffSprSet[(int)dir - 1];
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (gameManager.controllerType == GameManager.CONTROLLERTYPE.PAD)
        {
            gameManager.StopPadMove();
            myImage.sprite = touchOffSprSet[(int)dir - 1];
        }
    }
}
