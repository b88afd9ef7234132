/*
 * Every delayTime seconds, deactivates all listed objects and reactivates them one frame later, so
 * components that start work in OnEnable run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameObjReset : MonoBehaviour
{
    public GameObject[] gameObj;
    public float delayTime = 10;

    void Start()
    {
        StartCoroutine(LoopStart());
    }

    IEnumerator LoopStart()
    {
        yield return new WaitForSeconds(delayTime);

        for (int i = 0; i < gameObj.Length; i++)
        {
            gameObj[i].SetActive(false);
        }

        // One inactive frame is enough for the next SetActive(true) to fire OnEnable again.
        yield return null;

        for (int i = 0; i < gameObj.Length; i++)
        {
            gameObj[i].SetActive(true);
        }

        StartCoroutine(LoopStart());
    }
}
