using System;
using UnityEngine;
using UnityEngine.EventSystems;
using static Host.Kit;

namespace Host
{
    /// <summary>The scene builders the engine loads by name, and the objects kept across scenes.</summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            EngineHost.SceneBuilders["Main"] = MainScene;
            EngineHost.SceneBuilders["List"] = ListScene;
            EngineHost.SceneBuilders["Tutorial"] = TutorialScene;
            EngineHost.SceneBuilders["Game"] = GameScene;
        }

        /// <summary>The objects the first scene creates and keeps across loads.</summary>
        public static void Persistent()
        {
            Ads.AdRecord.Reset();
            Add<DataBase>(Obj("DataBase"));
            SoundManager sound = Add<SoundManager>(Obj("SoundManager"));
            Fill(sound, sound.transform);
            Add<GPGSMng>(Obj("GPGSMng"));
            Add<Purchaser>(Obj("Purchaser"));
        }

        public static string AdState() => $"ads: banner {(Ads.Banner.shown ? "shown" : "hidden")}  interstitials {Ads.Interstitial.shownCount}";

        /// <summary>Every scene has the main camera (orthographic) and an event system.</summary>
        static Camera Camera(float x, float y, float size)
        {
            GameObject g = Obj("Main Camera", null, x, y, -20);
            g.tag = "MainCamera";
            Camera c = g.AddComponent<Camera>();
            c.orthographicSize = size;
            Add<EventSystem>(Obj("EventSystem"));
            return c;
        }

        /// <summary>The overlay canvas: its units are screen pixels, its origin the screen's bottom left.</summary>
        static Transform Canvas() => Ui("Canvas", null, 0, 0, Screen.width, Screen.height).transform;
    }
}
