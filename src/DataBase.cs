/*
 * Holds the state that scenes share through one persistent instance: the current chapter, part,
 * stage and big-map zone, the ad counters and the stage table. Awake on the kept instance loads
 * the normal and big-map atlas textures from Resources and builds mapData. A duplicate made by a
 * later scene is destroyed by Singleton and returns before doing either. Other classes reach it
 * only through Singleton<DataBase>.GetInstance, so it must exist before they use it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataBase : Singleton<DataBase>
{
    /// <summary>
    /// TutorialManager.GoMainScene sets this to null before loading the Main scene.
    /// </summary>
    public System.Action pupUpDelegate;

    public int curChapter;
    /// <summary>
    /// A key into mapData; TutorialManager sets it to null while its test puzzle runs.
    /// </summary>
    public string curStage;
    public int curStageNum;
    /// <summary>
    /// -1 is also the value TutorialManager restores, together with chapter 0 and stage 0, when it
    /// resets the selection.
    /// </summary>
    public int curPartNum = -1;
    /// <summary>
    /// Null while no stage is selected, as during the tutorial puzzle.
    /// </summary>
    public MapData curStageData;
    public ListManager.NormalChapterInfo curNormalChapterInfo;
    /// <summary>
    /// Zone numbers run from 1 to 25; TutorialManager sets 0 when no big-map zone is in play.
    /// </summary>
    public int bigMapZoneNum;
    public bool stageClr;
    public bool returnMain;
    public GameObject curUiObj;
    /// <summary>
    /// TutorialManager keeps the current chapter, stage and part selection only while this is true.
    /// </summary>
    public bool mainTutorialOn;

    /// <summary>
    /// GPGSMng.ShowInterstitialAd sets both counters back to 0 whenever it shows an interstitial.
    /// </summary>
    public int adTimeCount;
    public int adClearCount;

    public Dictionary<string, MapData> mapData;
    public Texture2D normalMapAtlas;
    public Texture2D bigMapAtlas;

    /// <summary>
    /// Six keys, all big maps: the fifth and fifteenth map of chapters 8, 9 and 10 (Slime, Ghost,
    /// Bat, Goblin, Night Crocodile, Night Devil in the table).
    /// </summary>
    public string[] SealedMonsterGetMapCode = { "805", "815", "905", "915", "1005", "1015" };

    /// <summary>
    /// One stage's entry in the table. Its name is given in three languages, and its picture is the
    /// width x height rectangle at (xPos, yPos) in the atlas that bigMap selects.
    /// </summary>
    public class MapData
    {
        public bool bigMap;
        public string name;
        public string name_kr;
        public string name_ja;
        public int width;
        public int height;
        public int xPos;
        public int yPos;
        /// <summary>
        /// For big maps width and height are always five times size (50 = 5 x 10, 75 = 5 x 15, 100
        /// = 5 x 20), giving the 5 x 5 zones. Normal stages use 0.
        /// </summary>
        public int size;
        /// <summary>
        /// Null for normal stages. The constructor keeps the list object it is given, not a copy of
        /// it.
        /// </summary>
        public List<int> completeDivision;

        public MapData(bool bigMap, string name, string name_kr, string name_ja, int width, int height, int xPos, int yPos, int size, List<int> completeDivision)
        {
            this.bigMap = bigMap;
            this.name = name;
            this.name_kr = name_kr;
            this.name_ja = name_ja;
            this.width = width;
            this.height = height;
            this.xPos = xPos;
            this.yPos = yPos;
            this.size = size;
            this.completeDivision = completeDivision;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // base.Awake has already queued a duplicate for destruction, so returning here keeps it
        // from loading the atlases again and rebuilding the table.
        if (GetInstance != this)
        {
            return;
        }
        normalMapAtlas = Resources.Load<Texture2D>("NormalMapAtlas");
        bigMapAtlas = Resources.Load<Texture2D>("BigMapAtlas");
        MapDataSetting();
    }

    // Stage table. A key is a number written as a string (GameManager parses it); the bare key
    // marks a cleared stage, "Save_" + key its progress, and a big-map zone adds "_" + zone.
    //   Normal stages (NormalMapAtlas): key = chapter * 100 + part * 10 + stage (stage 1..3),
    //   e.g. chapter 1, part 1, stage 2 is "112". Chapters 0-2 have parts 0 and 1.
    //   Big maps (BigMapAtlas): key = chapter * 100 + map (1..15) for chapters 8, 9, 10; size is
    //   the side of a zone (5 x 5 zones, zone 1 at the top left) and completeDivision lists the
    //   blank zones, which are never played.
    //   xPos, yPos count from the atlas's top left. The atlas's top-left 10 x 10 is
    //   GameManager's own test map (key 1000), which no stage uses.
    void MapDataSetting()
    {
        // Dictionary.Add throws ArgumentException on a repeated key, so each new stage needs a key
        // not used yet. Names repeat across stages ("Heart" is both "1" and "802"), so look stages
        // up only by key.
        mapData = new Dictionary<string, MapData>();

        // Chapter 0 keys have no leading zeros: part 0 is "1" to "3" and part 1 is "11" to "13".
        // They form one row of 10 x 10 pictures at y 0, starting at x 10, beside the test map.
        mapData.Add("1", new MapData(false, "Heart", "하트", "ハート", 10, 10, 10, 0, 0, null));
        mapData.Add("2", new MapData(false, "Mushroom", "버섯", "キノコ", 10, 10, 20, 0, 0, null));
        mapData.Add("3", new MapData(false, "Fish", "물고기", "さかな", 10, 10, 30, 0, 0, null));
        mapData.Add("11", new MapData(false, "House", "집", "いえ", 10, 10, 40, 0, 0, null));
        mapData.Add("12", new MapData(false, "Tree", "나무", "き", 10, 10, 50, 0, 0, null));
        mapData.Add("13", new MapData(false, "Cat", "고양이", "ねこ", 10, 10, 60, 0, 0, null));
        // Chapter 1: part 0 is 10 x 10 at y 10 (x 0, 10, 20), and part 1 is 15 x 15 from x 30 on
        // the same row, so it reaches down to y 25.
        mapData.Add("101", new MapData(false, "Star", "별", "ほし", 10, 10, 0, 10, 0, null));
        mapData.Add("102", new MapData(false, "Moon", "달", "つき", 10, 10, 10, 10, 0, null));
        mapData.Add("103", new MapData(false, "Flower", "꽃", "はな", 10, 10, 20, 10, 0, null));
        mapData.Add("111", new MapData(false, "Umbrella", "우산", "かさ", 15, 15, 30, 10, 0, null));
        mapData.Add("112", new MapData(false, "Boat", "배", "ふね", 15, 15, 45, 10, 0, null));
        mapData.Add("113", new MapData(false, "Cup", "컵", "カップ", 15, 15, 60, 10, 0, null));
        // Chapter 2 is six 15 x 15 pictures in one row at y 25, x 0 to 75 in steps of 15.
        mapData.Add("201", new MapData(false, "Rabbit", "토끼", "うさぎ", 15, 15, 0, 25, 0, null));
        mapData.Add("202", new MapData(false, "Apple", "사과", "りんご", 15, 15, 15, 25, 0, null));
        mapData.Add("203", new MapData(false, "Key", "열쇠", "かぎ", 15, 15, 30, 25, 0, null));
        mapData.Add("211", new MapData(false, "Bell", "종", "かね", 15, 15, 45, 25, 0, null));
        mapData.Add("212", new MapData(false, "Butterfly", "나비", "ちょうちょ", 15, 15, 60, 25, 0, null));
        mapData.Add("213", new MapData(false, "Sun", "해", "たいよう", 15, 15, 75, 25, 0, null));

        // Chapter 8 is 50 x 50 maps with 10-pixel zones in three rows of five (x 0 to 200, y 0,
        // 50, 100) of the big-map atlas, whose coordinates are separate from the normal atlas. For
        // example, "801" blanks 23 zones, leaving only zones 13 and 18 to play, while "814" blanks
        // only zone 3.
        mapData.Add("801", new MapData(true, "Sprout", "새싹", "めばえ", 50, 50, 0, 0, 10, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 14, 15, 16, 17, 19, 20, 21, 22, 23, 24, 25 }));
        mapData.Add("802", new MapData(true, "Heart", "하트", "ハート", 50, 50, 50, 0, 10, new List<int> { 16, 20, 21, 22, 23, 24, 25 }));
        mapData.Add("803", new MapData(true, "Fish", "물고기", "さかな", 50, 50, 100, 0, 10, new List<int> { 1, 2, 3, 4, 5, 21, 22, 23, 24, 25 }));
        mapData.Add("804", new MapData(true, "House", "집", "いえ", 50, 50, 150, 0, 10, new List<int> { 1, 5 }));
        mapData.Add("805", new MapData(true, "Slime", "슬라임", "スライム", 50, 50, 200, 0, 10, new List<int> { 1, 2, 4, 5, 6, 10 }));
        mapData.Add("806", new MapData(true, "Tree", "나무", "き", 50, 50, 0, 50, 10, new List<int> { 1, 5, 6, 10, 11, 15, 21, 22, 24, 25 }));
        mapData.Add("807", new MapData(true, "Moon", "달", "つき", 50, 50, 50, 50, 10, new List<int> { 1, 5, 8, 9, 10, 13, 14, 15, 21 }));
        mapData.Add("808", new MapData(true, "Star", "별", "ほし", 50, 50, 100, 50, 10, new List<int> { 1, 2, 4, 5, 6, 10, 16, 20, 21, 23, 25 }));
        mapData.Add("809", new MapData(true, "Mushroom", "버섯", "キノコ", 50, 50, 150, 50, 10, new List<int> { 1, 5, 16, 20, 21, 25 }));
        mapData.Add("810", new MapData(true, "Flower", "꽃", "はな", 50, 50, 200, 50, 10, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 22, 24, 25 }));
        mapData.Add("811", new MapData(true, "Snowman", "눈사람", "ゆきだるま", 50, 50, 0, 100, 10, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 25 }));
        mapData.Add("812", new MapData(true, "Cactus", "선인장", "サボテン", 50, 50, 50, 100, 10, new List<int> { 1, 2, 4, 5, 6, 10, 11, 15, 16, 20, 21, 25 }));
        mapData.Add("813", new MapData(true, "Mountain", "산", "やま", 50, 50, 100, 100, 10, new List<int> { 1, 2, 3, 6 }));
        mapData.Add("814", new MapData(true, "Castle", "성", "しろ", 50, 50, 150, 100, 10, new List<int> { 3 }));
        mapData.Add("815", new MapData(true, "Ghost", "유령", "おばけ", 50, 50, 200, 100, 10, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 25 }));

        // Chapter 9 is 75 x 75 maps with 15-pixel zones, placed right of chapter 8 at x 250 to 550
        // in steps of 75, rows at y 0, 75, 150.
        mapData.Add("901", new MapData(true, "Ladybug", "무당벌레", "てんとうむし", 75, 75, 250, 0, 15, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25 }));
        mapData.Add("902", new MapData(true, "Apple", "사과", "りんご", 75, 75, 325, 0, 15, new List<int> { 1, 2, 5 }));
        mapData.Add("903", new MapData(true, "Boat", "배", "ふね", 75, 75, 400, 0, 15, new List<int> { 1, 2, 4, 5, 6, 10, 11 }));
        mapData.Add("904", new MapData(true, "Umbrella", "우산", "かさ", 75, 75, 475, 0, 15, new List<int> { 16, 17, 19, 20, 21, 24, 25 }));
        mapData.Add("905", new MapData(true, "Bat", "박쥐", "こうもり", 75, 75, 550, 0, 15, new List<int> { 1, 2, 3, 4, 5, 21, 22, 23, 24, 25 }));
        mapData.Add("906", new MapData(true, "Key", "열쇠", "かぎ", 75, 75, 250, 75, 15, new List<int> { 1, 2, 3, 4, 5, 9, 10, 21, 22, 23, 24, 25 }));
        mapData.Add("907", new MapData(true, "Bell", "종", "かね", 75, 75, 325, 75, 15, new List<int> { 1, 5, 6, 10, 21, 22, 24, 25 }));
        mapData.Add("908", new MapData(true, "Cup", "컵", "カップ", 75, 75, 400, 75, 15, new List<int> { 1, 4, 5, 10, 25 }));
        mapData.Add("909", new MapData(true, "Butterfly", "나비", "ちょうちょ", 75, 75, 475, 75, 15, new List<int> { 1, 5, 21, 25 }));
        mapData.Add("910", new MapData(true, "Rabbit", "토끼", "うさぎ", 75, 75, 550, 75, 15, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 25 }));
        mapData.Add("911", new MapData(true, "Rocket", "로켓", "ロケット", 75, 75, 250, 150, 15, new List<int> { 1, 2, 4, 5, 6, 10, 11, 15, 16, 20, 21, 22, 24, 25 }));
        mapData.Add("912", new MapData(true, "Sun", "해", "たいよう", 75, 75, 325, 150, 15, new List<int> { 1, 5, 21, 25 }));
        mapData.Add("913", new MapData(true, "Balloon", "풍선", "ふうせん", 75, 75, 400, 150, 15, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 22, 24, 25 }));
        mapData.Add("914", new MapData(true, "Anchor", "닻", "いかり", 75, 75, 475, 150, 15, new List<int> { 1, 2, 4, 5, 6, 10, 21, 25 }));
        mapData.Add("915", new MapData(true, "Goblin", "고블린", "ゴブリン", 75, 75, 550, 150, 15, new List<int> { 1, 2, 3, 4, 5, 16, 20, 21, 22, 23, 24, 25 }));

        // Chapter 10 is 100 x 100 maps with 20-pixel zones, at x 625 to 1025 in steps of 100, rows
        // at y 0, 100, 200.
        mapData.Add("1001", new MapData(true, "Night Bee", "밤의 벌", "よるのはち", 100, 100, 625, 0, 20, new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25 }));
        mapData.Add("1002", new MapData(true, "Night Castle", "밤의 성", "よるのしろ", 100, 100, 725, 0, 20, new List<int> { 3 }));
        mapData.Add("1003", new MapData(true, "Night Mountain", "밤의 산", "よるのやま", 100, 100, 825, 0, 20, new List<int> { 1, 2, 3, 6 }));
        mapData.Add("1004", new MapData(true, "Night Rocket", "밤의 로켓", "よるのロケット", 100, 100, 925, 0, 20, new List<int> { 1, 2, 4, 5, 6, 10, 11, 15, 16, 20, 21, 22, 24, 25 }));
        mapData.Add("1005", new MapData(true, "Night Crocodile", "밤의 악어", "よるのワニ", 100, 100, 1025, 0, 20, new List<int> { 1, 2, 3, 4, 5, 9, 10, 19, 20, 21, 23, 24, 25 }));
        mapData.Add("1006", new MapData(true, "Night Anchor", "밤의 닻", "よるのいかり", 100, 100, 625, 100, 20, new List<int> { 1, 2, 4, 5, 6, 10, 21, 25 }));
        mapData.Add("1007", new MapData(true, "Night Snowman", "밤의 눈사람", "よるのゆきだるま", 100, 100, 725, 100, 20, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 25 }));
        mapData.Add("1008", new MapData(true, "Night Balloon", "밤의 풍선", "よるのふうせん", 100, 100, 825, 100, 20, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 22, 24, 25 }));
        mapData.Add("1009", new MapData(true, "Night Cactus", "밤의 선인장", "よるのサボテン", 100, 100, 925, 100, 20, new List<int> { 1, 2, 4, 5, 6, 10, 11, 15, 16, 20, 21, 25 }));
        mapData.Add("1010", new MapData(true, "Night Ghost", "밤의 유령", "よるのおばけ", 100, 100, 1025, 100, 20, new List<int> { 1, 5, 6, 10, 11, 15, 16, 20, 21, 25 }));
        mapData.Add("1011", new MapData(true, "Night Fish", "밤의 물고기", "よるのさかな", 100, 100, 625, 200, 20, new List<int> { 1, 2, 3, 4, 5, 21, 22, 23, 24, 25 }));
        mapData.Add("1012", new MapData(true, "Night Tree", "밤의 나무", "よるのき", 100, 100, 725, 200, 20, new List<int> { 1, 5, 6, 10, 21, 22, 24, 25 }));
        mapData.Add("1013", new MapData(true, "Night House", "밤의 집", "よるのいえ", 100, 100, 825, 200, 20, new List<int> { 1, 5 }));
        mapData.Add("1014", new MapData(true, "Night Moon", "밤의 달", "よるのつき", 100, 100, 925, 200, 20, new List<int> { 1, 5, 8, 9, 10, 13, 14, 15, 21 }));
        mapData.Add("1015", new MapData(true, "Night Devil", "밤의 악마", "よるのあくま", 100, 100, 1025, 200, 20, new List<int> { 3, 6, 10, 21, 25 }));
    }
}
