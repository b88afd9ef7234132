/*
 * Plays this object's DOTweenAnimation at Start; RestartAni replays it from the beginning after a
 * random whole-number wait of 6 to 11 seconds.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class GameObjAni : MonoBehaviour {

    private DOTweenAnimation tweenAni;

    private void Start()
    {
        tweenAni = gameObject.GetComponent<DOTweenAnimation>();
        tweenAni.DOPlay();
    }

    public void RestartAni()
    {
        StartCoroutine(_RestartAni());
    }
    IEnumerator _RestartAni()
    {
        yield return new WaitForSeconds(Random.Range(6, 12));
        tweenAni.DORestart(true);
        
    }
}
