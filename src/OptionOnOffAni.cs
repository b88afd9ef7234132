/*
 * Scales an options panel and its back button in and out with DOTween, and in the "Game" scene
 * also animates two pad controller widgets. When PlayerPrefs "ControlMode" is 1, OptionOn and
 * OptionOff use PadControllerSetOn and PadControllerSetOff, which stagger the two widgets by
 * aniSpeed. In that case the panel waits until the pad widgets have shrunk before it closes.
 */
using UnityEngine;
using DG.Tweening;

public class OptionOnOffAni : MonoBehaviour
{
    public RectTransform myRectTransform;
    private float aniSpeed = 0.3f;

    public RectTransform padSpeedController;
    public RectTransform padUIPositionChangeController;

    public RectTransform backBtn;
    private float delay = 0.05f;

    void Start()
    {
        // The speed controller starts hidden, and only OptionOn in the Game scene activates it.
        if(padSpeedController != null)
        {
            padSpeedController.gameObject.SetActive(false);
        }
    }

    public void OptionOn()
    {
        if (padSpeedController != null)
        {
            // The first OptionOn in the Game scene activates the speed controller at zero scale
            // and flattens the position widget in Y, so both can animate open from nothing.
            if (!padSpeedController.gameObject.activeSelf)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game")
                {
                    padSpeedController.gameObject.SetActive(true);
                    padSpeedController.localScale = Vector3.zero;
                    padUIPositionChangeController.localScale = new Vector3(1, 0, 1);
                }
            }
        }

        myRectTransform.DOKill(false);
        myRectTransform.DOScale(1.0f, aniSpeed).SetEase(Ease.OutBack);

        if (padSpeedController != null)
        {
            // Outside control mode 1 the pad widgets stay at zero scale, even though the speed
            // controller is active.
            if (PlayerPrefs.GetInt("ControlMode") == 1)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game")
                {
                    padSpeedController.DOKill(false);
                    PadControllerSetOn();
                }
            }
        }

        if(backBtn != null)
        {
            backBtn.DOKill(false);
            backBtn.DOScale(1.0f, aniSpeed).SetEase(Ease.OutBack);
        }
    }

    public void OptionOff()
    {
        bool padHandled = false;

        if (padSpeedController != null)
        {
            if (PlayerPrefs.GetInt("ControlMode") == 1)
            {
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Game")
                {
                    PadControllerSetOff();
                    myRectTransform.DOKill(false);
                    // The delay of aniSpeed*3 = 0.9 s starts the panel shrink after the pad
                    // widgets close. The position widget takes 0.3 s, and the speed widget takes
                    // 0.3 s after a 0.3 s delay, so both finish at 0.6 s.
                    myRectTransform.DOScale(0f, aniSpeed).SetEase(Ease.InBack).SetDelay(aniSpeed * 3);
                    padHandled = true;
                }
            }
        }

        // In every other case the panel shrinks at once.
        if (!padHandled)
        {
            myRectTransform.DOKill(false);
            myRectTransform.DOScale(0, aniSpeed).SetEase(Ease.InBack);
        }

        if (backBtn != null)
        {
            backBtn.DOKill(false);
            backBtn.DOScale(0, aniSpeed).SetEase(Ease.InBack);
        }
    }

    public void PadControllerSetOn()
    {
        padSpeedController.DOKill(false);
        padUIPositionChangeController.DOKill(false);

        padSpeedController.DOScale(1.0f, aniSpeed);
        // The position widget starts growing 0.3 s after the speed widget, and closing runs in the
        // reverse order.
        padUIPositionChangeController.DOScale(1.0f, aniSpeed).SetDelay(aniSpeed);
    }

    public void PadControllerSetOff()
    {
        padSpeedController.DOKill(false);
        padUIPositionChangeController.DOKill(false);

        // Only Y is tweened, which matches the Y-flattened scale the widget opens from.
        padUIPositionChangeController.DOScaleY(0, aniSpeed);
        padSpeedController.DOScale(0, aniSpeed).SetDelay(aniSpeed);
    }
}
