/*
 * A singleton that plays background music and sound effects through two AudioSources it adds to
 * its own object in Start. Volumes come from the PlayerPrefs keys "BgmVolume" and "EftVolume",
 * stored as ints and set to 1 on first run. Other scripts pass one of the clip fields to playBGM
 * or playEFT, and both need Start to have run first.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    private AudioSource bgmOutput;
    private AudioSource eftOutput;

    public AudioClip bgm_Intro;
    public AudioClip bgm_Main;
    public AudioClip bgm_List;
    public AudioClip bgm_Game;

    public AudioClip eft_BtnClick;
    public AudioClip eft_GetCoin1;
    public AudioClip etf_GetCoin2;
    public AudioClip eft_PageMove;

    public AudioClip eft_HowTo_YelloLine;
    public AudioClip eft_List_ChangeIIlust;
    public AudioClip eft_Purchase_GetCoin;
    public AudioClip eft_List_GetTrophy;

    public AudioClip eft_list_PageFlip;
    public AudioClip eft_List_BigMapOpen;

    public AudioClip eft_Game_Clear;
    public AudioClip eft_Game_Fail;

    public AudioClip eft_Game_TileTouch1;
    public AudioClip eft_Game_TileTouch2;
    public AudioClip eft_Game_TileTouch3;

    public float eftVolume = 0;
    public float bgmVolume = 0;

    void Start()
    {
        Singleton<SoundManager>.GetInstance.bgmOutput = gameObject.AddComponent<AudioSource>();
        Singleton<SoundManager>.GetInstance.eftOutput = gameObject.AddComponent<AudioSource>();

        // Only the music source loops, since effects are played as one-shots.
        Singleton<SoundManager>.GetInstance.bgmOutput.loop = true;

        Singleton<SoundManager>.GetInstance.bgmVolumeSetting();
        Singleton<SoundManager>.GetInstance.eftVolumeSetting();
    }

    public void playBGM(AudioClip source)
    {
        // Requesting the clip already assigned leaves playback untouched, so repeated calls do not
        // restart the track.
        if (bgmOutput.clip != source)
        {
            bgmOutput.volume = bgmVolume;
            bgmOutput.clip = source;
            bgmOutput.Play();
        }
    }

    public void playEFT(AudioClip source)
    {
        // Volume is reapplied on each call, so a changed eftVolume takes effect on the next
        // effect. PlayOneShot lets effects overlap on one source.
        eftOutput.volume = eftVolume;
        eftOutput.PlayOneShot(source);
    }

    public void bgmVolumeSetting()
    {
        // A missing key is created with the value 1. The stored value is an int and AudioSource
        // volume is limited to 0..1, so in effect the volume is either off or full.
        if (!PlayerPrefs.HasKey("BgmVolume"))
        {
            PlayerPrefs.SetInt("BgmVolume", 1);
            bgmVolume = PlayerPrefs.GetInt("BgmVolume");
            bgmOutput.volume = bgmVolume;
        }
        else
        {
            bgmVolume = PlayerPrefs.GetInt("BgmVolume");
            bgmOutput.volume = bgmVolume;
        }
    }

    public void eftVolumeSetting()
    {
        // Uses the same first-run default of 1 as the music volume.
        if (!PlayerPrefs.HasKey("EftVolume"))
        {
            PlayerPrefs.SetInt("EftVolume", 1);
            eftVolume = PlayerPrefs.GetInt("EftVolume");
            eftOutput.volume = eftVolume;
        }
        else
        {
            eftVolume = PlayerPrefs.GetInt("EftVolume");
            eftOutput.volume = eftVolume;
        }
    }
}
