/*
 * Plays a bat flap on a random timer by switching which of several UI images is visible. It hides
 * all frames, waits 10 to 20 seconds, then shows each frame alone for 0.2 seconds, and starts the
 * routine again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BatAnimation : MonoBehaviour {
    public Image[] animationImgSet;
	
    private void Start() {
        StartCoroutine(AnimationPlayRoutine());
    }

    /// <summary>
    /// With n images the flap lasts n × 0.2 seconds (4 images give 0.8 s), and the last frame stays
    /// visible until the next run hides everything.
    /// </summary>
    private IEnumerator AnimationPlayRoutine() {
        for (int i = 0; i < animationImgSet.Length; i++) {
            this.animationImgSet[i].enabled = false;
        }

        yield return new WaitForSeconds(Random.Range(10f, 20f));

        for (int i = 0; i < animationImgSet.Length; i++) {
            for(int j = 0; j < animationImgSet.Length; j++) {
                if(i == j) {
                    this.animationImgSet[j].enabled = true;
                }
                else {
                    this.animationImgSet[j].enabled = false;
                }
            }
            yield return new WaitForSeconds(0.2f);
        }

        // Starts a new instance of this routine instead of looping, so this instance ends here.
        StartCoroutine(AnimationPlayRoutine());
    }
}
