/*
 * Plays an ending animation and sets a localized caption when the object is enabled. OnEnable
 * picks one of four size tiers (S, M, L, XL) from DataBase.GetInstance.curChapter, chooses that
 * tier's start and loop sprite arrays, and picks its caption by system language. PlayEnding shows
 * the start sprites once and then hands off to LoopEnding, which cycles the loop sprites by
 * restarting itself after every pass. PlayEndingCoroutine always holds the coroutine currently
 * driving the animation, so RestartEndingBtnClick can stop it and replay from the start sprites.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BigMapEndingManager : MonoBehaviour
{
    public Image myAniImg;

    /// <summary>
    /// Seconds each frame stays on screen; the start and loop sequences both use it.
    /// </summary>
    private float aniSpeed = 0.3f;
    
    public Sprite[] endingStartSprSet_S;
    public Sprite[] endingStartSprSet_M;
    public Sprite[] endingStartSprSet_L;
    public Sprite[] endingStartSprSet_XL;

    public Sprite[] endingLoopSprSet_S;
    public Sprite[] endingLoopSprSet_M;
    public Sprite[] endingLoopSprSet_L;
    public Sprite[] endingLoopSprSet_XL;
    
    /// <summary>
    /// Chosen in OnEnable and read by the coroutines, so they must be set before PlayEnding runs.
    /// </summary>
    private Sprite[] myStartSprSet;
    private Sprite[] myLoopSprSet;
    
    /// <summary>
    /// Each hand-off stores the newest coroutine here, so stopping this handle stops whichever
    /// stage is running.
    /// </summary>
    private Coroutine PlayEndingCoroutine;
    
    /// <summary>
    /// Each tier has one caption per supported language; OnEnable copies one of them into
    /// endingText.
    /// </summary>
    public Text endingText;
    public string S_Ending_kr;
    public string S_Ending_en;
    public string S_Ending_ja;
    public string S_Ending_fr;
    public string S_Ending_ru;
    public string S_Ending_es;
    public string S_Ending_de;
    public string M_Ending_kr;
    public string M_Ending_en;
    public string M_Ending_ja;
    public string M_Ending_fr;
    public string M_Ending_ru;
    public string M_Ending_es;
    public string M_Ending_de;
    public string L_Ending_kr;
    public string L_Ending_en;
    public string L_Ending_ja;
    public string L_Ending_fr;
    public string L_Ending_ru;
    public string L_Ending_es;
    public string L_Ending_de;
    public string XL_Ending_kr;
    public string XL_Ending_en;
    public string XL_Ending_ja;
    public string XL_Ending_fr;
    public string XL_Ending_ru;
    public string XL_Ending_es;
    public string XL_Ending_de;

    private void OnEnable()
    {
        // Chapters pair up by tier: 8 and 12 give S, 9 and 13 give M, 10 and 14 give L, 11 and 15
        // give XL.
        if (DataBase.GetInstance.curChapter == 8 || DataBase.GetInstance.curChapter == 12)
        {
            myStartSprSet = endingStartSprSet_S;
            myLoopSprSet = endingLoopSprSet_S;

            // Korean, Japanese, French, Spanish, German and Russian each get their own string; any
            // other system language falls back to the English one. The other three tiers use the
            // same chain.
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                endingText.text = S_Ending_kr;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                endingText.text = S_Ending_ja;
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                endingText.text = S_Ending_fr;
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                endingText.text = S_Ending_es;
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                endingText.text = S_Ending_de;
            }
            else if (Application.systemLanguage == SystemLanguage.Russian)
            {
                endingText.text = S_Ending_ru;
            }
            else
            {
                endingText.text = S_Ending_en;
            }
            
        }
        else if(DataBase.GetInstance.curChapter == 9 || DataBase.GetInstance.curChapter == 13)
        {
            myStartSprSet = endingStartSprSet_M;
            myLoopSprSet = endingLoopSprSet_M;
            
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                endingText.text = M_Ending_kr;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                endingText.text = M_Ending_ja;
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                endingText.text = M_Ending_fr;
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                endingText.text = M_Ending_es;
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                endingText.text = M_Ending_de;
            }
            else if (Application.systemLanguage == SystemLanguage.Russian)
            {
                endingText.text = M_Ending_ru;
            }
            else
            {
                endingText.text = M_Ending_en;
            }
        }
        else if(DataBase.GetInstance.curChapter == 10 || DataBase.GetInstance.curChapter == 14)
        {
            myStartSprSet = endingStartSprSet_L;
            myLoopSprSet = endingLoopSprSet_L;
            
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                endingText.text = L_Ending_kr;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                endingText.text = L_Ending_ja;
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                endingText.text = L_Ending_fr;
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                endingText.text = L_Ending_es;
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                endingText.text = L_Ending_de;
            }
            else if (Application.systemLanguage == SystemLanguage.Russian)
            {
                endingText.text = L_Ending_ru;
            }
            else
            {
                endingText.text = L_Ending_en;
            }
        }
        else if (DataBase.GetInstance.curChapter == 11 || DataBase.GetInstance.curChapter == 15)
        {
            myStartSprSet = endingStartSprSet_XL;
            myLoopSprSet = endingLoopSprSet_XL;
            
            if (Application.systemLanguage == SystemLanguage.Korean)
            {
                endingText.text = XL_Ending_kr;
            }
            else if (Application.systemLanguage == SystemLanguage.Japanese)
            {
                endingText.text = XL_Ending_ja;
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                endingText.text = XL_Ending_fr;
            }
            else if (Application.systemLanguage == SystemLanguage.Spanish)
            {
                endingText.text = XL_Ending_es;
            }
            else if (Application.systemLanguage == SystemLanguage.German)
            {
                endingText.text = XL_Ending_de;
            }
            else if (Application.systemLanguage == SystemLanguage.Russian)
            {
                endingText.text = XL_Ending_ru;
            }
            else
            {
                endingText.text = XL_Ending_en;
            }
        }
        else
        {
            // Any other chapter uses the S sprites but leaves endingText as it already is.
            myStartSprSet = endingStartSprSet_S;
            myLoopSprSet = endingLoopSprSet_S;
        }
        
        // Runs on every enable, so the animation restarts from the start sprites each time the
        // object becomes active.
        PlayEndingCoroutine = StartCoroutine(PlayEnding());
    }

    private IEnumerator PlayEnding()
    {
        //시작
        myAniImg.sprite = myStartSprSet[0];
        // The start set needs at least one sprite. Its first sprite is held for one second before
        // the timed sequence begins.
        yield return new WaitForSeconds(1f);
        
        // The loop shows index 0 again, so the first frame lasts 1 + aniSpeed seconds. For
        // example, 4 start sprites at 0.3 s take 1 + 4 × 0.3 = 2.2 s before the loop begins.
        for (int i = 0; i < myStartSprSet.Length; i++)
        {
            myAniImg.sprite = myStartSprSet[i];
            yield return new WaitForSeconds(aniSpeed);
        }
        
        //반복
        PlayEndingCoroutine = null;
        // Starting LoopEnding from here lets this coroutine finish, and the handle now points at
        // the loop instead.
        PlayEndingCoroutine = StartCoroutine(LoopEnding());
    }

    private IEnumerator LoopEnding()
    {
        // Walks the loop set once at aniSpeed per frame; for example, 6 sprites make a 1.8 s
        // cycle.
        for (int i = 0; i < myLoopSprSet.Length; i++)
        {
            myAniImg.sprite = myLoopSprSet[i];
            yield return new WaitForSeconds(aniSpeed);
        }
        
        PlayEndingCoroutine = null;
        // Starting a fresh copy after each pass keeps the cycle going, and the handle is updated
        // so a restart can stop the current pass.
        PlayEndingCoroutine = StartCoroutine(LoopEnding());
    }
    
    

    public void RestartEndingBtnClick()
    {
        // Stops the running stage before replaying, so two coroutines never write to myAniImg at
        // the same time.
        if(PlayEndingCoroutine != null)
        {
            StopCoroutine(PlayEndingCoroutine);
            PlayEndingCoroutine = null;
        }
        
        PlayEndingCoroutine = StartCoroutine(PlayEnding());
    }

}
