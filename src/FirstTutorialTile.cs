/*
 * A tutorial tile that shows its check state by fading its Image in or out. isCheck changes at
 * once, while the fade takes 0.5 seconds, or no time in RemoveTileQuick.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FirstTutorialTile : MonoBehaviour
{
    public bool isCheck = false;
    Image myImg;

    private void Awake()
    {
        myImg = gameObject.GetComponent<Image>();
    }

    public void CheckTile()
    {
        // Killing the running fade lets a quick re-toggle start from the current alpha.
        myImg.DOKill(false);

        myImg.DOFade(1, 0.5f);
        isCheck = true;
    }

    public void RemoveTile()
    {
        myImg.DOKill(false);

        myImg.DOFade(0, 0.5f);
        isCheck = false;
    }

    public void RemoveTileQuick()
    {
        myImg.DOKill(false);

        myImg.DOFade(0,0);
        isCheck = false;
    }
}
