using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Tile side of the guided 5 x 5 grid, in screen pixels; its top left tile's centre is at (340, 1160).</summary>
        public const float TutorialTile = 100;

        /// <summary>
        /// The guided steps before the first puzzle: a 5 x 5 grid of tiles (layer 8) painted by dragging,
        /// one object per step (Step1Scr: step 0 fills the top row, step 1 leaves its middle tile
        /// empty, step 2 fills the left column, step 3 only explains and shows the next button), and
        /// the tutorial puzzle, which is the Game scene's parts kept inactive under TutorialGame.
        /// </summary>
        public static void TutorialScene()
        {
            GameObject game = TutorialGame();
            Transform canvas = Canvas();
            GameObject stash = Ui("(scene references)", canvas);
            TutorialManager tm = Add<TutorialManager>(Obj("TutorialManager"), t => t.tutorialGameObj = game);

            GameObject popupObj = Ui("FirstTutorialPopup", canvas, 540, 960, 1080, 1920);
            FirstTutorialPopup popup = popupObj.AddComponent<FirstTutorialPopup>();
            popup.tutorialManager = tm;
            popup.fadeOutImg = new[] { popupObj.AddComponent<Image>() };
            popup.prevBtn = (RectTransform)Btn("TutorialPrevBtn", popupObj.transform, -350, -700, 200, 150, popup.PrevStage).transform;
            popup.nextBtn = (RectTransform)Btn("TutorialNextBtn", popupObj.transform, 350, -700, 200, 150, popup.ClearStage).transform;

            bool[] row = { true, true, true, true, true };
            bool[] gap = { true, true, false, true, true };
            bool[] column = Enumerable.Range(0, 25).Select(i => i % 5 == 0).ToArray();
            bool[][] steps = { row, gap, column, null };
            popup.tutorialObjSet = new GameObject[steps.Length];
            for (int s = 0; s < steps.Length; s++)
            {
                GameObject step = Ui("TutorialStep" + s, popupObj.transform);
                Step1Scr scr = Add<Step1Scr>(step, x => { x.firstTutorialPopup = popup; x.myStepNum = s; x.isSuccess = steps[s] ?? new bool[0]; });
                scr.checkImg = new Image[0];
                Fill(scr, step.transform);
                popup.tutorialObjSet[s] = step;
                step.SetActive(false);
            }
            HowTo(popup.tutorialObjSet[3].transform);

            GameObject grid = Ui("TutorialGrid", popupObj.transform, -200, 200);
            popup.tileSet = new FirstTutorialTile[25];
            for (int i = 0; i < 25; i++)
            {
                Image tile = UiImage("TutorialTile" + i, grid.transform, (i % 5) * TutorialTile, -(i / 5) * TutorialTile, TutorialTile, TutorialTile);
                tile.gameObject.layer = 8;
                popup.tileSet[i] = Add<FirstTutorialTile>(tile.gameObject);
            }

            GameObject pointer = Ui("TutorialPointer", popupObj.transform);
            Add<PointerImgObj>(pointer, p => { p.myStartPos = new Vector2(-200, 250); p.myMovePos = new Vector3(400, 0, 0); p.loopNum = -1; p.animTime = 1.5f; });
            pointer.SetActive(false);
            popup.pointerObj = pointer;
            popup.textImgSet = Enumerable.Range(0, 4).Select(i => Ui("TutorialText" + i, popupObj.transform).AddComponent<Image>()).ToArray();
            Fill(popup, stash.transform, 4);
        }

        /// <summary>Step 3's pictures: lines that fill in and fade, replayed every few seconds.</summary>
        static void HowTo(Transform step)
        {
            var lines = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                Image img = UiImage(i == 2 ? "howto(spacing)" : "HowToLine" + i, step, 0, 300 - 150 * i, 0, 0);
                img.type = Image.Type.Filled;
                img.fillMethod = i == 1 ? Image.FillMethod.Vertical : Image.FillMethod.Horizontal;
                Add<FillImgObj>(img.gameObject, f => { f.fillDelayTime = 0.5f * i; f.remove = i == 0; f.removeDelayTime = 1; });
                lines.Add(img.gameObject);
            }
            Add<GameObjReset>(step.gameObject, r => { r.gameObj = lines.ToArray(); r.delayTime = 6; });
        }

        /// <summary>
        /// The Game scene's parts, built by its own builder and kept under one inactive object (the
        /// camera and event system stay at the root for the tutorial's own screen).
        /// </summary>
        static GameObject TutorialGame()
        {
            var before = new HashSet<GameObject>(EngineHost.AllObjects);
            GameScene();
            GameObject game = Obj("TutorialGame");
            foreach (GameObject g in EngineHost.AllObjects.Where(g => g.transform.parent == null && !before.Contains(g) && g != game
                && g.GetComponent<Camera>() == null && g.GetComponent<EventSystem>() == null).ToList())
                g.transform.SetParent(game.transform, false);
            // the tutorial puzzle's success panel has only the list button (the panel allows a missing next button)
            GameSuccessAnimationManager success = game.GetComponentsInChildren<GameSuccessAnimationManager>(true).First();
            UnityEngine.Object.Destroy(success.nextBtn);
            success.nextBtn = null;
            game.SetActive(false);
            return game;
        }
    }
}
