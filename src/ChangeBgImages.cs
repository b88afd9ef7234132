/*
 * Chooses the background sprites and the flag animation once at startup. It uses the big-map set
 * when DataBase.GetInstance.bigMapZoneNum is non-zero and the normal set otherwise.
 */
using DG.Tweening;
using UnityEngine;

public class ChangeBgImages : MonoBehaviour
{
    public Sprite[] normalSprSet;
    public Sprite[] bigmapSprSet;
    public SpriteRenderer[] gameBgSpriteRenderer;

    public GameObject normalFlagAnimationObj;
    public GameObject bigmapAnimationObj;
    // Start is called before the first frame update
    void Start()
    {
        if (DataBase.GetInstance.bigMapZoneNum != 0)
        {
            // The loop bound comes from the sprite array, so gameBgSpriteRenderer needs at least
            // as many entries. Any extra renderers keep their current sprites.
            for (int i = 0; i < bigmapSprSet.Length; i++)
            {
                gameBgSpriteRenderer[i].sprite = bigmapSprSet[i];
            }
            normalFlagAnimationObj.SetActive(false);
            bigmapAnimationObj.SetActive(true);
        }
        else
        {
            for (int i = 0; i < normalSprSet.Length; i++)
            {
                gameBgSpriteRenderer[i].sprite = normalSprSet[i];
            }
            normalFlagAnimationObj.SetActive(true);
            bigmapAnimationObj.SetActive(false);

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
