/*
 * Plays a short lost-heart effect and then destroys its own object. After two frames it starts a
 * DOTween rise of 0.1 scaled by 5 over the stage width, or over its size on a big map, so width 10
 * gives 0.05. It also fades the sprite out, reparents the object to its grandparent and moves it 5
 * units toward negative z.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LostHeartAni : MonoBehaviour
{
    public Sprite[] mysprSet;
    public SpriteRenderer myImg;

    void Start()
    {
        StartCoroutine(HeartAniStart());
    }

    IEnumerator HeartAniStart()
    {
        float mapSize = gameObject.transform.parent.parent.localScale.x;
        yield return null;
        yield return null;
        float moveSize = 0.1f;
        if (!DataBase.GetInstance.curStageData.bigMap)
        {
            moveSize *= (5f / DataBase.GetInstance.curStageData.width);
        }
        else
        {
            moveSize *= (5f / DataBase.GetInstance.curStageData.size);
        }

        gameObject.transform.DOLocalMoveY(moveSize, 0.8f).SetRelative(true);
        myImg.DOColor(new Color(1f, 1f, 1f, 0f), 0.6f).SetDelay(0.4f);
        gameObject.transform.SetParent(gameObject.transform.parent.parent);
        gameObject.transform.position += new Vector3(0, 0, -5);
        // Frames 1 and 2 appear at 0.25 s and 0.45 s, and the object is destroyed at 0.9 s, so
        // mysprSet needs at least three entries.
        yield return new WaitForSeconds(0.25f);
        myImg.sprite = mysprSet[1];
        yield return new WaitForSeconds(0.2f);
        myImg.sprite = mysprSet[2];
        yield return new WaitForSeconds(0.45f);
        Destroy(gameObject);
    }


}
