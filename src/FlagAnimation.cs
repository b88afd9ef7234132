/*
 * Cycles one Image through a list of sprites forever, holding each for animationTime seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FlagAnimation : MonoBehaviour {
    public Image myImg;
    public Sprite[] animationSprSet;
    public float animationTime;
    public WaitForSeconds myWaitTime;

    private void Start() {
        // One WaitForSeconds is built here and reused on every frame, so a later change to
        // animationTime has no effect.
        myWaitTime = new WaitForSeconds(animationTime);
        StartCoroutine(AnimationLoopRoutine());
    }

    private IEnumerator AnimationLoopRoutine() {
        while (true) {
            for (int i = 0; i < animationSprSet.Length; i++) {
                myImg.sprite = animationSprSet[i];
                yield return myWaitTime;
            }
        }
    }
}
