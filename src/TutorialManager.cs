using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{
    public GameObject tutorialGameObj;

    public void TutorialGameStart()
    {
        // The puzzle is GameManager's own test map, so no stage stays selected.
        Singleton<DataBase>.GetInstance.curStage = null;
        Singleton<DataBase>.GetInstance.curStageData = null;
        Singleton<DataBase>.GetInstance.bigMapZoneNum = 0;

        // MainManager clears mainTutorialOn before the tutorial it forces on the first choice of
        // chapter 1; the puzzle's list button then opens that chapter's list as a fresh entry.
        if (!Singleton<DataBase>.GetInstance.mainTutorialOn)
        {
            Singleton<DataBase>.GetInstance.curChapter = 0;
            Singleton<DataBase>.GetInstance.curStageNum = 0;
            Singleton<DataBase>.GetInstance.curPartNum = -1;
        }

        tutorialGameObj.SetActive(true);
    }

    public void GoMainScene()
    {
        Singleton<SoundManager>.GetInstance.playEFT(Singleton<SoundManager>.GetInstance.eft_BtnClick);
        Singleton<DataBase>.GetInstance.pupUpDelegate = null;
        SceneManager.LoadScene("Main");
    }
}
