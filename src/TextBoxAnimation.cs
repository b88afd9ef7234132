/*
 * Shows a speech bubble only when the system language is Korean, and otherwise deactivates the
 * object. The text is set first. The bubble then pops in after a 6 to 8 second delay and shrinks
 * away 10 to 15 seconds later. After that, ShowBubbleText repeats the pop-in and pop-out with
 * fresh 10 to 15 second delays forever.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextBoxAnimation : MonoBehaviour
{
    public Text discText;
    public string disc_kr;

    private RectTransform myRect;

    // Start is called before the first frame update
    void Start()
    {
        myRect = this.gameObject.GetComponent<RectTransform>();
        TextLanguageSetting();
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            // OutBack overshoots past full size before settling, while InBack on the way out
            // swells slightly before shrinking to zero.
            myRect.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack).SetDelay(Random.Range(6.0f, 8.0f)).OnComplete(
              () =>
              {
                  myRect.DOScale(0.0f, 0.5f).SetEase(Ease.InBack).SetDelay(Random.Range(10.0f, 15.0f)).OnComplete(
                      () =>
                      {
                          ShowBubbleText();
                      });
              });
        }
        else
        {
            // For any other language the object is hidden and no tweens start.
            this.gameObject.SetActive(false);
        }

    }

    private void ShowBubbleText()
    {
        // Both delays are drawn once per call, so each cycle gets its own timing.
        float startDelayNum = Random.Range(10.0f, 15.0f);
        float endDelayNum = Random.Range(10.0f, 15.0f);
        myRect.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack).SetDelay(startDelayNum).OnComplete(
              () =>
              {
                  myRect.DOScale(0.0f, 0.5f).SetEase(Ease.InBack).SetDelay(endDelayNum).OnComplete(
                      () =>
                      {
                          ShowBubbleText();
                      });
              });
    }

    private void TextLanguageSetting()
    {
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            discText.text = disc_kr;
        }
        else
        {
            discText.text = disc_kr;
        }
    }
}
