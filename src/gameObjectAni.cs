/*
 * Waits a random 10 to 29 whole seconds, then fetches and plays this object's DOTweenPath;
 * PathReset restarts that path after a further random 40 to 79 seconds.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class gameObjectAni : MonoBehaviour {

    public DOTweenPath path;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(Random.Range(10, 30));

        path = gameObject.GetComponent<DOTweenPath>();
        path.DOPlay();
    }

    public void PathReset()
    {
        StartCoroutine(_PathReset());
    }
    IEnumerator _PathReset()
    {
        yield return new WaitForSeconds(Random.Range(40, 80));
        path.DORestart(true);
    }
}
