/*
 * Shows a chapter's reward box and plays its opening animation. Awake picks the starting frame
 * from saved progress and hides the item and light images; ClearBoxOpenEvent then steps through
 * every box frame and shows the new-item panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class ClearBoxEvent : MonoBehaviour {
    public string chapterNum;

    public Image boxImg;
    public Sprite[] boxAnimationSprSet;

    public RectTransform itemRect;
    public Image itemImg;
    public Image[] lightImgSet;

    public GameObject getNewItemPanel;

    void Awake() {
        // Frame 1 is shown when this chapter's PlayerPrefs key exists, so the sprite array needs
        // at least two entries.
        if (PlayerPrefs.HasKey(chapterNum + "_Clr")) {
            boxImg.sprite = boxAnimationSprSet[1];
        }
        else {
            boxImg.sprite = boxAnimationSprSet[0];
        }
        
        itemImg.enabled = false;
        for (int i = 0; i < lightImgSet.Length; i++) {
            lightImgSet[i].enabled = false;
        }
    }

    public void ClearBoxOpenEvent() {
        StartCoroutine(ClearBoxOpenRoutine());
    }

    IEnumerator ClearBoxOpenRoutine() {
        yield return new WaitForSeconds(0.5f);

        // With four frames the last frame appears 1.1 s after the call and the panel 0.2 s later.
        for (int i = 0; i < boxAnimationSprSet.Length; i++) {
            boxImg.sprite = boxAnimationSprSet[i];
            yield return new WaitForSeconds(0.2f);
        }

        getNewItemPanel.SetActive(true);
    }
}
