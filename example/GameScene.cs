// The game's one scene, built in code as Unity would load it: objects, components, inspector references,
// prefabs (active templates under an inactive "Prefabs" holder, so clones come out active) and the game data
// from Data/Scene.json. Objects are made inactive and switched on at the end, so Awake sees a filled scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using TextFx;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds the game's single scene in code and offers name lookups into it. Load resets the
    /// engine, puts the game's static fields back, sets the prefs path, builds and then seeds
    /// Random. Make creates every top-level object inactive through Root, then wires the world, the
    /// screen canvases from back to front, the prefab templates, the overlay, the popups and the
    /// intro, and adds the GameManager last. It then runs the deferred GameManager assignments in
    /// m_After, gives each empty GI_ reference a placeholder through Fill, applies the JSON data
    /// and only then switches the roots on. Canvases and Blockers are collected during the build
    /// for hit tests elsewhere, and m_Shared is the per-type instance Fill hands to empty fields.
    /// </summary>
    public sealed class GameScene
    {
        /// <summary>
        /// Data/Scene.json beside the running program, used when Build gets no file.
        /// </summary>
        public static string DataFile => Path.Combine(AppContext.BaseDirectory, "Data", "Scene.json");
        /// <summary>
        /// Every screen canvas root is placed here, so UI offsets are local to it: VisibleAnchor's
        /// local y of 288 lands at screen y 1248.
        /// </summary>
        static readonly Vector3 ScreenCentre = new Vector3(540, 960, 0);

        public GameManager Game { get; private set; }
        public PlayerPrefsManager Prefs { get; private set; }
        public PopupManager Popups { get; private set; }
        public OverRayManager OverRay { get; private set; }
        public IntroManager Intro { get; private set; }
        public GameObject Prefabs { get; private set; }
        // Screen canvases from back to front, and the full-screen images that stop taps to what lies behind them.
        public readonly List<Transform> Canvases = new List<Transform>();
        /// <summary>
        /// Holds the white canvas image plus every public Image field whose name ends in
        /// "Disabler", each added once.
        /// </summary>
        public readonly List<GameObject> Blockers = new List<GameObject>();

        /// <summary>
        /// Every root with the active state it should take once the build is done, in creation
        /// order.
        /// </summary>
        readonly List<KeyValuePair<GameObject, bool>> m_Roots = new List<KeyValuePair<GameObject, bool>>();
        /// <summary>
        /// One instance per type, keyed by the type argument given to Share; a second Share of the
        /// same type replaces the first.
        /// </summary>
        readonly Dictionary<Type, Component> m_Shared = new Dictionary<Type, Component>();
        /// <summary>
        /// Components already visited by Fill, so none is filled twice, including through
        /// recursion.
        /// </summary>
        readonly HashSet<Component> m_Filled = new HashSet<Component>();
        /// <summary>
        /// The actions run in insertion order right after Game is set, and before Fill runs.
        /// </summary>
        readonly List<Action> m_After = new List<Action>();       // GameManager fields, set once it exists

        // A fresh engine and game state, the prefs file, the scene and a seeded Random: what a start of the app does.
        public static GameScene Load(string prefsPath, int seed, string dataFile = null)
        {
            // The engine is reset before the statics are restored, and Random is seeded only after
            // the scene is built.
            EngineHost.Reset();
            FreshStatics();
            EngineHost.PrefsPath = prefsPath;
            GameScene s = Build(dataFile);
            UnityEngine.Random.InitState(seed);
            return s;
        }

        // Each start of the app is a new process: the game's static fields go back to what the first start found.
        static Dictionary<FieldInfo, object> s_Statics;
        /// <summary>
        /// The first call only takes a snapshot, holding every static field that is neither const
        /// nor readonly, of every type in the game's assembly except open generics. Each later call
        /// writes fresh copies of that snapshot back.
        /// </summary>
        static void FreshStatics()
        {
            if (s_Statics == null)
            {
                // Open generic types are skipped because their static fields cannot be read; const
                // (IsLiteral) and readonly (IsInitOnly) fields are left out of the snapshot.
                s_Statics = typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => Copy(f.GetValue(null)));
                return;
            }
            // A new copy is written each time, so changes the game makes to a list or array never
            // reach the snapshot.
            foreach (var kv in s_Statics) kv.Key.SetValue(null, Copy(kv.Value));
        }
        /// <summary>
        /// Non-array collections are rebuilt through their type's constructor that takes a
        /// collection, arrays are cloned, and any other value is shared as it is. Both copies are
        /// shallow, so the elements themselves are shared.
        /// </summary>
        static object Copy(object v) =>
            v is System.Collections.ICollection && !(v is Array) ? Activator.CreateInstance(v.GetType(), v) : v is Array a ? a.Clone() : v;

        public static GameScene Build(string dataFile = null)
        {
            var s = new GameScene();
            s.Make(dataFile ?? DataFile);
            return s;
        }

        // Live objects by name, or by a path tail such as "ExitPanel/YesButton".
        public IEnumerable<GameObject> FindAll(string path)
        {
            // Matches from the last part backwards while walking up the parents, each name
            // exactly; levels above the first part are not checked, so "ExitPanel/YesButton"
            // matches that pair at any depth. A path longer than the object's chain of parents
            // fails.
            string[] parts = path.Split('/');
            // There is no active check here, and the query runs each time it is enumerated.
            return EngineHost.AllGameObjects.Where(g =>
            {
                Transform t = g.transform;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.gameObject.name != parts[i]) return false;
                return true;
            });
        }
        /// <summary>
        /// The first match, or null when there is none.
        /// </summary>
        public GameObject Find(string path) => FindAll(path).FirstOrDefault();

        //==================================================================== building

        void Make(string dataFile)
        {
            // With an orthographic size of 10, the camera shows 10 world units above and below its
            // centre.
            Camera cam = Root("Main Camera").AddComponent<Camera>();
            cam.tag = "MainCamera";
            cam.orthographic = true;
            cam.orthographicSize = 10;
            cam.transform.position = new Vector3(0, 0, -10);

            Root("SecureKeysManager").AddComponent<SecureKeysManager>();
            // Shared components are handed by Fill to any empty GI_ field of their type.
            Prefs = Share(Root("PlayerPrefsManager").AddComponent<PlayerPrefsManager>());
            GameObject audio = Root("AudioManager");
            audio.AddComponent<AudioSource>();
            Share(audio.AddComponent<MusicManager>());
            RankingManager ranking = Share(Root("RankingManager").AddComponent<RankingManager>());
            AdInterController fullScr = Root("FullScrAds").AddComponent<AdInterController>();
            // The object is made now, but its GameManager component is added last.
            GameObject gmObj = Root("GameManager");

            // World: the stage, the robot, the floor and the HARD gimmicks.
            GameObject gameTop = Root("GameTop");
            // Components made for the world sit under GameTop, so it moves and shows them as one.
            StageManager stage = Share(Add<StageManager>(gameTop.transform, "StageManager"));
            stage.GI_Background = Add<SpriteRenderer>(stage.transform, "Background");
            stage.GI_StageTop = Add(stage.transform, "StageTop");
            BuildStagePieces(stage.GI_StageTop.transform);
            GameObject ballTop = Add(gameTop.transform, "BitBallTop");
            GameObject robo = Add(gameTop.transform, "BitRobo", typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D));
            robo.transform.localPosition = new Vector3(0, -7, 0);
            robo.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // The stage floor leads every ball down to the robot; without bounces, the robot's collider spans
            // the width balls fall in (7 x 2 units at its scale 0.5).
            robo.GetComponent<BoxCollider2D>().size = new Vector2(14, 4);
            robo.AddComponent<BitRoboAnimeController>();
            // The floor goes with the robot: once it is destroyed, the balls fall on until a continue clears them.
            StageFloorController floor = Add<StageFloorController>(robo.transform, "Floor");
            floor.transform.localPosition = new Vector3(0, -5, 0);       // world y -9.5
            BoxCollider2D floorBox = floor.gameObject.AddComponent<BoxCollider2D>();
            floorBox.isTrigger = true;
            floorBox.size = new Vector2(80, 2);                          // 40 x 1 at the robot's scale
            StageHardController hard = Share(Add<StageHardController>(gameTop.transform, "HardStageTop"));
            hard.transform.localPosition = new Vector3(0, 1.5f, 0);
            GameObject measure = Add(gameTop.transform, "MeasureAnchor");

            // BossCanvas and ScreenRect are roots but not screen canvases, so they are not in
            // Canvases and take no part in the draw order used for hit tests.
            GameObject bossCanvas = Root("BossCanvas", typeof(Canvas));
            GameObject screenRect = Root("ScreenRect", typeof(RectTransform));

            // Screen canvases, back to front.
            GameObject bitCanvas = ScreenCanvas("BitPanelCanvas");
            GameObject bitPanel = Add(bitCanvas.transform, "BitPanel");
            bitPanel.transform.localPosition = new Vector3(0, -800, 0);
            BitPanelController bits = Share(bitPanel.AddComponent<BitPanelController>());
            bits.GI_BitButtons = new Button[8];
            // The eight bit buttons run right to left: Bit0 at x 420, Bit1 at 300, down to Bit7 at
            // -420.
            for (int i = 0; i < 8; i++) bits.GI_BitButtons[i] = Btn(bitPanel.transform, "Bit" + i, 420 - 120 * i, 0);
            OverRay = Share(ScreenCanvas("OverRayCanvas", typeof(CanvasGroup)).AddComponent<OverRayManager>());
            Popups = Share(ScreenCanvas("PopupCanvas", typeof(CanvasGroup)).AddComponent<PopupManager>());
            PowerUpManager powerUp = Share(ScreenCanvas("PowerUpCanvas", typeof(CanvasGroup)).AddComponent<PowerUpManager>());
            InfoManager info = Share(ScreenCanvas("InfoCanvas", typeof(CanvasGroup)).AddComponent<InfoManager>());
            Intro = Share(ScreenCanvas("IntroCanvas", typeof(CanvasGroup)).AddComponent<IntroManager>());
            GameObject white = ScreenCanvas("WhiteCanvas", typeof(CanvasGroup));
            // The white canvas image is the only blocker added by name; the Disabler images are
            // collected after Fill.
            Blockers.Add(Add<Image>(white.transform, "White").gameObject);

            // The Prefabs root stays inactive, so the active templates under it never run, while
            // clones made from them come out active.
            Prefabs = Root("Prefabs", false);
            // The templates must exist before the overlay, popups and intro are built, because
            // those builders look prefabs up by name.
            BuildPrefabs();

            BuildOverRay(ranking);
            BuildPopups(powerUp, info);
            BuildIntro();

            // The GameManager is added last, so its Start runs after the other scripts' Start.
            GameManager gm = Game = Share(gmObj.AddComponent<GameManager>());
            gm.GI_PlayerPrefsManager = Prefs.gameObject;
            gm.GI_AudioManager = audio;
            gm.GI_RankingManager = ranking;
            gm.GI_StageTop = gameTop;
            gm.GI_BitBallTop = ballTop;
            gm.GI_BitRobo = robo;
            gm.GI_BitPanel = bitPanel;
            gm.GI_StageManager = stage.gameObject;
            gm.GI_HardStageTop = hard.gameObject;
            gm.GI_MeasureAnchor = measure;
            gm.GI_BitPanelCanvas = bitCanvas.GetComponent<Canvas>();
            gm.GI_OverRayCanvas = OverRay.GetComponent<Canvas>();
            gm.GI_PopupCanvas = Popups.GetComponent<Canvas>();
            gm.GI_InfoCanvas = info.GetComponent<Canvas>();
            gm.GI_PowerUpCanvas = powerUp.GetComponent<Canvas>();
            gm.GI_IntroCanvas = Intro.GetComponent<Canvas>();
            gm.GI_WhiteCanvas = white.GetComponent<Canvas>();
            gm.GI_BossCanvas = bossCanvas.GetComponent<Canvas>();
            gm.GI_ScreenRect = (RectTransform)screenRect.transform;
            gm.GI_FullScrAds = fullScr.gameObject;
            gm.GI_ExitPanel = Popups.GI_ExitPanel;
            gm.GI_GameOverPanel = Popups.GI_GameOverPanel;
            gm.GI_RankGameOverText = Popups.GI_GameOverPanel.GetComponent<PopupGmOverController>().GI_RankText;   // the rank, once loaded
            gm.GI_LoginPanel = Popups.GI_BonusPanel;
            gm.GI_RectAdsPanel = Popups.GI_AdMobPanel;
            gm.GI_PopupHowTo = Popups.GI_HowToPanel.GetComponent<PopupHowToController>();
            gm.GI_LockOnPrefab = Prefab("LockOnLine");
            gm.GI_MissilePrefab = Prefab("Missile");
            gm.GI_BallPrefab1 = Prefab("BitBall1");
            gm.GI_BallPrefab2 = Prefab("BitBall2");
            gm.GI_BallPrefab3 = Prefab("BitBall3");
            gm.GI_BallPrefab4 = Prefab("BitBall4");
            gm.GI_BallPrefab5 = Prefab("BitBall5");
            gm.GI_BallPrefab6 = Prefab("BitBall6");
            gm.GI_BallPrefab8 = Prefab("BitBall8");
            gm.GI_RoboDestroyPrefab = Prefab("RoboDestroy");
            gm.GI_BallDestroyPrefab = Prefab("BallDestroy");
            gm.GI_BossDestroyPrefab = Prefab("BossDestroy");
            gm.GI_StarPrefab = Prefab("Star");
            // Each background becomes an inactive sprite pushed behind the stage at local z 10,
            // stored in the GameManager field "GI_" plus its name. A name without such a field
            // makes GetField return null and the SetValue call throw.
            foreach (string n in new[] { "BackGame", "BackTutor", "BackHard01", "BackHard02", "BackHard03", "BackHard04" })
            {
                SpriteRenderer back = Add<SpriteRenderer>(gameTop.transform, n);
                back.transform.localPosition = new Vector3(0, 0, 10);
                back.sprite = Resources.Load<Sprite>(n);
                back.gameObject.SetActive(false);
                typeof(GameManager).GetField("GI_" + n).SetValue(gm, back);
            }
            floor.GI_GameMan = gm;
            ranking.GI_GameMan = gm;
            ranking.GI_Prefs = Prefs;
            // The deferred overlay assignments run now that Game is set.
            foreach (Action a in m_After) a();

            // Hard stage gimmicks.
            hard.GI_PinNormalPrefab = Prefab("PinNormal");
            hard.GI_PinBrokenPrefab = Prefab("PinBroken");
            hard.GI_PinEffectPrefab = Prefab("PinEffect");

            // Every reference still empty gets a plain object of its own; then the data; then the scene wakes up.
            foreach (GameObject go in EngineHost.AllGameObjects)
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                    Fill(mb, mb == gm ? OverRay.transform : null, 0);
            // Every public TextFxUGUI field of the GameManager, most of them just made by Fill,
            // starts hidden.
            foreach (FieldInfo f in typeof(GameManager).GetFields())
                if (f.FieldType == typeof(TextFxUGUI)) ((TextFxUGUI)f.GetValue(gm)).gameObject.SetActive(false);   // shown by the game when due
            // Any public Image field named "…Disabler" on any component counts as a blocker,
            // whatever canvas it is on; WhyNot only lets active ones cover.
            foreach (Component c in EngineHost.AllGameObjects.SelectMany(g => g.GetComponents<Component>()))
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.FieldType == typeof(Image) && f.Name.EndsWith("Disabler") && f.GetValue(c) is Image img && !Blockers.Contains(img.gameObject))
                        Blockers.Add(img.gameObject);
            // Data goes in after Fill, so JSON can set values on the placeholders, and before
            // activation, so Awake sees it. A bad data file throws here, before any root is
            // switched on.
            ApplyData(dataFile);
            // Roots are switched on in creation order, each to its recorded state, which keeps
            // Prefabs off.
            foreach (var r in m_Roots) r.Key.SetActive(r.Value);
        }

        void BuildStagePieces(Transform top)
        {
            // A wall piece with a mirrored twin, moving with each stage; and a HARD-only arrow.
            StagePathController wall = Add<StagePathController>(top, "WallPiece");
            wall.GI_Target = Add<SpriteRenderer>(wall.transform, "Wall").gameObject;
            wall.GI_Mirror = Add<SpriteRenderer>(wall.transform, "WallMirror").gameObject;
            // Each anchor is a child posed at local (x, y) and turned rot degrees about z; for
            // example, Stage05 sits at (-4, -1) turned 35 degrees. Fill skips StagePathController,
            // so anchors not made here stay empty.
            wall.GI_Title = Anchor(wall, "Title", -5.5f, -3, 0);
            wall.GI_Tutorial = Anchor(wall, "Tutorial", -5, -2, 10);
            wall.GI_Stage01 = Anchor(wall, "Stage01", -4.5f, -2, 15);
            wall.GI_Stage03 = Anchor(wall, "Stage03", -4.5f, 0, 25);
            wall.GI_Stage05 = Anchor(wall, "Stage05", -4, -1, 35);
            wall.GI_Stage07 = Anchor(wall, "Stage07", -4.5f, 1, 20);
            wall.GI_Stage09 = Anchor(wall, "Stage09", -5, -3, 0);
            StagePathController arrow = Add<StagePathController>(top, "ArrowPiece");
            arrow.GI_HardOnly = true;
            arrow.GI_Target = Add<SpriteRenderer>(arrow.transform, "Arrow").gameObject;
            arrow.GI_Title = Anchor(arrow, "Title", 0, 14, 0);
            arrow.GI_Stage08 = Anchor(arrow, "Stage08", -3, 8, 30);
            arrow.GI_Stage09 = Anchor(arrow, "Stage09", 3, 8, -30);
        }

        /// <summary>
        /// Makes a named child of the piece at local (x, y), turned rot degrees about z.
        /// </summary>
        static GameObject Anchor(StagePathController piece, string name, float x, float y, float rot)
        {
            GameObject a = Add(piece.transform, name);
            a.transform.localPosition = new Vector3(x, y, 0);
            a.transform.localEulerAngles = new Vector3(0, 0, rot);
            return a;
        }

        void BuildPrefabs()
        {
            Transform p = Prefabs.transform;
            // One physics material is shared by all seven ball templates.
            var material = new PhysicsMaterial2D("BallMaterial");
            // One BossText template serves as GI_BossText for every ball type.
            Text bossText = Add<Text>(p, "BossText");
            Type[] balls = { typeof(BitBallControllerB1), typeof(BitBallControllerB2), typeof(BitBallControllerB3), typeof(BitBallControllerB4),
                             typeof(BitBallControllerB5), typeof(BitBallControllerB6), typeof(BitBallControllerB8) };
            foreach (Type bt in balls)
            {
                // The bit count is the last character of the type name: BitBallControllerB6 gives
                // 6 and the template "BitBall6". This is why there is no BitBall7.
                int bits = int.Parse(bt.Name.Substring(bt.Name.Length - 1));
                GameObject ball = Add(p, "BitBall" + bits, typeof(Rigidbody2D), typeof(CircleCollider2D));
                ball.GetComponent<Rigidbody2D>().sharedMaterial = material;
                ball.GetComponent<CircleCollider2D>().radius = 0.5f;
                var con = (BitBallController)ball.AddComponent(bt);
                con.GI_Shadow = Add<SpriteRenderer>(ball.transform, "Shadow").gameObject;
                con.GI_Shadow.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                con.GI_ContentTop = Add(ball.transform, "ContentTop");
                for (int i = 0; i < bits; i++)
                {
                    SpriteRenderer bit = Add<SpriteRenderer>(con.GI_ContentTop.transform, "Bit" + i);
                    // The bits are spaced 0.35 apart around x 0, with Bit0 on the right: for 3
                    // bits the x values are 0.35, 0 and -0.35. Each ball type needs public fields
                    // GI_Bit0 up to its count.
                    bit.transform.localPosition = new Vector3(0.35f * (bits - 1) / 2f - 0.35f * i, -0.25f, 0);
                    bt.GetField("GI_Bit" + i).SetValue(con, bit);
                }
                con.GI_Number = Add<SpriteRenderer>(con.GI_ContentTop.transform, "Number");
                con.GI_Number.transform.localPosition = new Vector3(0, 0.12f, 0);
                con.GI_NumberLow = Add<SpriteRenderer>(con.GI_ContentTop.transform, "NumberLow");
                con.GI_NumberHigh = Add<SpriteRenderer>(con.GI_ContentTop.transform, "NumberHigh");
                con.GI_NumberHigh.transform.localPosition = new Vector3(0, 0.15f, 0);
                con.GI_BossText = bossText.gameObject;
                con.GI_BitSpriteON = Resources.Load<Sprite>("bit_on");
                con.GI_BitSpriteOFF = Resources.Load<Sprite>("bit_off");
            }

            LockOnController lockOn = Add<LockOnController>(p, "LockOnLine");
            lockOn.gameObject.AddComponent<LineRenderer>();
            GameObject cross = Add(p, "CrossHair", typeof(Image));
            cross.AddComponent<ImageBlinker>();
            lockOn.GI_CrossHairPrefab = cross;

            MissileController missile = Add<MissileController>(p, "Missile");
            missile.gameObject.AddComponent<SpriteRenderer>();
            // The Mover carries a kinematic body and a trigger collider, so it reports overlaps
            // without being pushed by physics.
            missile.GI_Mover = Add(missile.transform, "Mover", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(MissileCollider));
            missile.GI_Mover.GetComponent<CircleCollider2D>().isTrigger = true;
            missile.GI_Mover.GetComponent<CircleCollider2D>().radius = 0.3f;
            missile.GI_Mover.GetComponent<Rigidbody2D>().isKinematic = true;

            PointController point = Add<PointController>(p, "Point");
            point.gameObject.AddComponent<Image>();
            Add(p, "Star", typeof(Image), typeof(StarController));

            foreach (string n in new[] { "RoboDestroy", "BallDestroy", "BossDestroy", "PinEffect" }) Add<ParticleSystem>(p, n);
            GameObject pin = Add(p, "PinNormal", typeof(SpriteRenderer), typeof(CircleCollider2D));
            pin.GetComponent<CircleCollider2D>().radius = 0.3f;
            GameObject broken = Add(p, "PinBroken", typeof(SpriteRenderer), typeof(BoxCollider2D));
            // The broken pin is the one template given a tag.
            broken.tag = "HARD-BROKEN";
            broken.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);

            // Intro page and its figures; the figure of the second page (BITROBO in Localize.txt) holds a star, removed as that page leaves.
            IntroBlockController page = Add(p, "IntroBlock", typeof(RectTransform), typeof(IntroBlockController)).GetComponent<IntroBlockController>();
            page.GI_TutorText = Add<Text>(page.transform, "TutorText");
            page.GI_FigureArea = (RectTransform)Add(page.transform, "FigureArea", typeof(RectTransform)).transform;
            page.GI_NextButton = Btn(page.transform, "NextButton", 0, -600);
            // The figure images are templates of their own beside IntroBlock, not children of it.
            page.GI_MacroBitBall = Add<Image>(p, "MacroBitBall").gameObject;
            page.GI_MacroBitRobo = Add<Image>(p, "MacroBitRobo").gameObject;
            page.GI_MacroLockon = Add<Image>(p, "MacroLockon").gameObject;
            page.GI_MacroBinary = Add<Image>(p, "MacroBinary").gameObject;
            page.GI_MacroHexa = Add<Image>(p, "MacroHexa").gameObject;
            Add(page.GI_MacroBitRobo.transform, "Star", typeof(Image), typeof(StarController));
        }

        void BuildOverRay(RankingManager ranking)
        {
            OverRayManager o = OverRay;
            Transform t = o.transform;
            // The local function reads Game only when called, so listeners added before the
            // GameManager exists still reach it on a click.
            GameManager G() => Game;
            o.GI_MySelf = o.GetComponent<Canvas>();
            o.GI_PopupCanvas = Popups.GetComponent<Canvas>();
            o.GI_PointPrefab = Prefab("Point");
            o.GI_StarPrefab = Prefab("Star");
            // These three are plain containers; ScopeTop is later looked up by name for the
            // GameManager.
            foreach (string n in new[] { "ScopeTop", "PointTop", "StarTop" }) Add(t, n, typeof(RectTransform));

            // Title: logo with the menu buttons the scene wires to their handlers.
            GameObject logo = UI(t, "LogoTop", 0, 520);
            logo.AddComponent<LogoController>();
            o.GI_LogoTop = (RectTransform)logo.transform;
            // The four menu buttons sit in a row 220 below the logo, at x -360, -120, 120 and 360.
            Btn(logo.transform, "ConfigButton", -360, -220).onClick.AddListener(() => G().OpenConfigPanel());
            Btn(logo.transform, "InfoButton", -120, -220).onClick.AddListener(() => G().OpenInfoPanel());
            Btn(logo.transform, "ChapterButton", 120, -220).onClick.AddListener(() => G().OpenChapterSelectPanel());
            Btn(logo.transform, "RankingButton", 360, -220).onClick.AddListener(() => ranking.ShowLeaderboardUI());

            GameObject score = UI(t, "ScorePanel", 0, 880, typeof(Image));
            o.GI_PlayButton = Btn(t, "PlayButton", 0, -250);
            o.GI_PlayX2Button = Btn(t, "PlayX2Button", 154, -250);
            o.GI_PlayX2Button.gameObject.AddComponent<UnityAdsButtonController>();
            o.GI_PlayX2Text = Add<Text>(o.GI_PlayX2Button.transform, "PlayX2Text");
            o.GI_NormalButton = Btn(t, "NormalButton", 0, -80);
            o.GI_EasyButton = Btn(t, "EasyButton", 0, -80);
            o.GI_HardButton = Btn(t, "HardButton", 0, -80);
            o.GI_TrainingImage = UI(t, "TrainingImage", 0, -80, typeof(Image)).GetComponent<Image>();
            o.GI_PauseButton = Btn(t, "PauseButton", -460, 880);
            o.GI_BombCursor = UI(t, "BombCursor", 232, -440, typeof(Image)).GetComponent<Image>();

            Image powerBaloon = UI(t, "PowerUpBaloon", -380, -640, typeof(Image)).GetComponent<Image>();
            Image adsBaloon = UI(t, "RemoveAdsBaloon", 380, -640, typeof(Image)).GetComponent<Image>();
            GameObject debug = UI(t, "DebugPanel", 0, 700, typeof(Image));
            GameObject visible = UI(t, "VisibleAnchor", 0, 288);      // screen y 1248 = world y +3 (the scan line)
            GameObject ads = UI(t, "AdsPanel", 0, -120);
            ads.AddComponent<AdsPanelManager>();

            // Index 0 is the left bomb at x -420 and index 1 the right at 420; the arrays carry
            // them into the deferred GameManager wiring.
            Button[] bombs = new Button[2];
            Image[] on = new Image[2], off = new Image[2];
            Text[] count = new Text[2];
            for (int i = 0; i < 2; i++)
            {
                string side = i == 0 ? "Left" : "Right";
                bombs[i] = Btn(t, "Bomb" + side + "Button", i == 0 ? -420 : 420, -420);
                on[i] = Add<Image>(bombs[i].transform, "Bomb" + side + "ON");
                off[i] = Add<Image>(bombs[i].transform, "Bomb" + side + "OFF");
                count[i] = Add<Text>(bombs[i].transform, "Bomb" + side + "Text");
                // Each bomb button gets three effect images, all starting hidden.
                foreach (string e in new[] { "Effect", "Effect2", "Effect3" }) Add<Image>(bombs[i].transform, e).gameObject.SetActive(false);
            }
            // Btn gives every button an Image, and that Image is what these fields take.
            o.GI_BombLeft = bombs[0].GetComponent<Image>();
            o.GI_BombRight = bombs[1].GetComponent<Image>();

            // Chapter panel between its dimmer and the overlay's front tap guard.
            o.GI_TapBackDisabler = Add<Image>(t, "TapBackDisabler");
            o.GI_ChapterTop = Add<Image>(t, "ChapterTop");
            o.GI_ChapterTop.gameObject.AddComponent<SwipeController>();
            o.GI_TapForeDisabler = Add<Image>(t, "TapForeDisabler");
            o.GI_TapBackDisabler.gameObject.SetActive(false);
            o.GI_TapForeDisabler.gameObject.SetActive(false);

            GameObject alert = Add(t, "AlertCon", typeof(Image), typeof(AlertController));
            alert.SetActive(false);
            // These are GameManager fields, and Game is still null at this point. The buttons made
            // inside are created when the action runs, still before Fill.
            m_After.Add(() =>
            {
                GameManager gm = Game;
                gm.GI_AlertCon = alert.GetComponent<AlertController>();
                gm.GI_PauseButton = o.GI_PauseButton;
                gm.GI_PowerUpBaloon = powerBaloon;
                gm.GI_PowerUpButton = Btn(powerBaloon.transform, "PowerUpButton", 0, 0);
                gm.GI_RemoveAdsBaloon = adsBaloon;
                gm.GI_RemoveAdsButton = Btn(adsBaloon.transform, "RemoveAdsButton", 0, 0);
                gm.GI_DebugPanel = debug.GetComponent<Image>();
                for (int i = 1; i <= 5; i++)
                    typeof(GameManager).GetField("GI_DebugButton" + i).SetValue(gm, Btn(debug.transform, "DebugButton" + i, -400 + 200 * (i - 1), 0));
                gm.GI_VisibleAnchor = (RectTransform)visible.transform;
                gm.GI_AdsPanel = (RectTransform)ads.transform;
                // Transform.Find with a plain name looks only at direct children of the overlay.
                gm.GI_ScopeTop = (RectTransform)t.Find("ScopeTop");
                gm.GI_ScorePanel = score.GetComponent<Image>();
                // Seven Texts under the score panel, each stored in the GameManager field "GI_"
                // plus its name.
                foreach (string n in new[] { "ScoreTitle", "ScoreTitleHigh", "ScoreText", "StarText", "RankTitle", "RankTitleHigh", "RankText" })
                    typeof(GameManager).GetField("GI_" + n).SetValue(gm, Add<Text>(score.transform, n));
                gm.GI_BombLeftButton = bombs[0];
                gm.GI_BombRightButton = bombs[1];
                gm.GI_BombLeftON = on[0];
                gm.GI_BombRightON = on[1];
                gm.GI_BombLeftOFF = off[0];
                gm.GI_BombRightOFF = off[1];
                gm.GI_BombLeftText = count[0];
                gm.GI_BombRightText = count[1];
            });
        }

        void BuildPopups(PowerUpManager powerUp, InfoManager info)
        {
            PopupManager pm = Popups;
            Transform t = pm.transform;
            // As on the other canvases, TapBackDisabler is the first child and TapForeDisabler the
            // last, so every panel made between them is drawn over the first and under the last.
            pm.GI_TapBackDisabler = Add<Image>(t, "TapBackDisabler");
            pm.GI_ConfigPanel = Panel<PopupConfigController>(t, "ConfigPanel");
            // Panel returns the Image, so the controller is fetched from the same object.
            PopupIAPController iap = Panel<PopupIAPController>(t, "RemoveAdsPanel").GetComponent<PopupIAPController>();
            pm.GI_RemoveAdsPanel = iap.GetComponent<Image>();
            pm.GI_ExitPanel = Panel<PopupExitController>(t, "ExitPanel");
            // PowerUpPanel here is a plain, inactive image with no controller.
            pm.GI_PowerUpPanel = Add<Image>(t, "PowerUpPanel");
            pm.GI_PowerUpPanel.gameObject.SetActive(false);
            PopupGmOverController over = Panel<PopupGmOverController>(t, "GameOverPanel").GetComponent<PopupGmOverController>();
            pm.GI_GameOverPanel = over.GetComponent<Image>();
            PopupHowToController howTo = Panel<PopupHowToController>(t, "HowToPanel").GetComponent<PopupHowToController>();
            pm.GI_HowToPanel = howTo.GetComponent<Image>();
            pm.GI_TutorEndPanel = Panel<PopupTutorEndController>(t, "TutorEndPanel");
            pm.GI_ReviewPanel = Panel<PopupReviewController>(t, "ReviewPanel");
            PopupBombController bomb = Panel<PopupBombController>(t, "BombPanel").GetComponent<PopupBombController>();
            pm.GI_BombPanel = bomb.GetComponent<Image>();
            pm.GI_PausePanel = Panel<PopupPauseController>(t, "PausePanel");
            PopupLoginController login = Panel<PopupLoginController>(t, "BonusPanel").GetComponent<PopupLoginController>();
            pm.GI_BonusPanel = login.GetComponent<Image>();
            pm.GI_StealthPanel = Panel<PopupStealthController>(t, "StealthPanel");
            pm.GI_HexaPanel = Panel<PopupHexaController>(t, "HexaPanel");
            PopupEasyController easy = Panel<PopupEasyController>(t, "EasyPanel").GetComponent<PopupEasyController>();
            pm.GI_EasyPanel = easy.GetComponent<Image>();
            pm.GI_HexaInfoPanel = Panel<PopupHexaInfoController>(t, "HexaInfoPanel");
            PopupBannerPanel banner = Panel<PopupBannerPanel>(t, "AdMobPanel").GetComponent<PopupBannerPanel>();
            pm.GI_AdMobPanel = banner.GetComponent<Image>();
            pm.GI_TapForeDisabler = Add<Image>(t, "TapForeDisabler");

            Prefs.GI_PopupMan = pm;
            Prefs.GI_IAPCon = iap;

            // Shop: the store's codeless buttons, their events wired to the save data as in the inspector.
            PlayerPrefsManager pr = Prefs;
            iap.GI_InfoCanvas = info.GetComponent<Canvas>();
            // Each purchase button calls the prefs method for its product on success and the
            // matching failure method on failure.
            iap.GI_PurchaseButtonAds = Purchase(iap.transform, "PurchaseButtonAds", "remove_ads", pr.SetPrefsPurchaseRemoveAds, pr.FailedRemoveAds);
            iap.GI_PurchaseButtonMax = Purchase(iap.transform, "PurchaseButtonMax", "level_max", pr.SetPrefsPurchaseLevelMax, pr.FailedLevelMax);
            iap.GI_PurchaseButtonComp = Purchase(iap.transform, "PurchaseButtonComp", "complete_pack", pr.SetPrefsPurchaseComplete, pr.FailedComplete);
            iap.GI_RestoreButton = Btn(iap.transform, "RestoreButton", 0, -500);
            // The restore button gets both a Restore-type store component and an onClick listener
            // of its own.
            IAPButton restore = iap.GI_RestoreButton.gameObject.AddComponent<IAPButton>();
            restore.buttonType = IAPButton.ButtonType.Restore;
            iap.GI_RestoreButton.onClick.AddListener(iap.TapRestoreButton);

            // The bomb panel shares the popup canvas' front guard rather than having its own.
            bomb.GI_TapForeDisabler = pm.GI_TapForeDisabler;
            bomb.GI_MovieButton = AdsButton(bomb.transform, "MovieButton");
            bomb.GI_PayButton = Btn(bomb.transform, "PayButton", 0, -200);
            foreach (string e in new[] { "Effect", "Effect2" }) Add<Image>(bomb.GI_PayButton.transform, e);
            over.GI_MovieButton = AdsButton(over.transform, "MovieButton");
            over.GI_PowUpCanvas = powerUp.GetComponent<Canvas>();
            over.GI_RankText = Add<Text>(over.transform, "RankText");
            howTo.GI_PowUpCanvas = powerUp.GetComponent<Canvas>();
            login.GI_Bonus2xButton = AdsButton(login.transform, "Bonus2xButton");
            login.GI_Bonus2xText = Add<Text>(login.GI_Bonus2xButton.transform, "Bonus2xText");
            login.GI_Bonus2xText.gameObject.AddComponent<TextLocalizer>();
            // Nest makes the FinishImage container, and the text then goes under it.
            login.GI_Finish2xText = Add<Text>(Nest(login, "GI_FinishImage"), "Finish2xText");
            login.GI_Finish2xText.gameObject.AddComponent<TextLocalizer>();
            // Each named field must be a public field of the controller's type; containers are
            // made under the controller and their contents under the container.
            Nest(login, "GI_FirstPanel", "GI_FirstBonusText");
            Nest(login, "GI_BonusPanel", "GI_StarText", "GI_BombText");
            Nest(over, "GI_ContinuePanel", "GI_ContinueButton", "GI_ContinueDisable1", "GI_ContinueDisable2", "GI_ContinueCount", "GI_ContinueAddNum");
            Nest(over, "GI_PowerupPanel", "GI_PowerupButton");
            easy.GI_SpeedIconNow = Add<SpeedIconController>(easy.transform, "SpeedIconNow").gameObject;
            easy.GI_LockOnIconNow = Add<LockOnIconController>(easy.transform, "LockOnIconNow").gameObject;
            banner.GI_RectBanner = Add<AdMobController>(banner.transform, "RectBanner").gameObject;

            // The info and power-up canvases are filled only after the popups.
            BuildInfo(info);
            BuildPowerUp(powerUp);
        }

        void BuildInfo(InfoManager info)
        {
            Transform t = info.transform;
            // The same bracket as the popup canvas: back guard first, the panel, then the front
            // guard.
            info.GI_TapBackDisabler = Add<Image>(t, "TapBackDisabler");
            info.GI_InfoPanel = Panel<PopupInfoController>(t, "InfoPanel");
            PopupInfoController panel = info.GI_InfoPanel.GetComponent<PopupInfoController>();
            panel.GI_LegalText = Add<Text>(panel.transform, "LegalText");
            panel.GI_LegalText.gameObject.AddComponent<TextLocalizer>();
            info.GI_TapForeDisabler = Add<Image>(t, "TapForeDisabler");
        }

        void BuildPowerUp(PowerUpManager powerUp)
        {
            Transform t = powerUp.transform;
            powerUp.GI_TapBackDisabler = Add<Image>(t, "TapBackDisabler");
            powerUp.GI_PowerUpPanel = Panel<PopupBaseController>(t, "PowerUpPanel");
            Transform panel = powerUp.GI_PowerUpPanel.transform;
            powerUp.GI_LockOnButton = Btn(panel, "LockOnButton", -200, 0);
            powerUp.GI_SpeedButton = Btn(panel, "SpeedButton", 200, 0);
            powerUp.GI_CloseButton = Btn(panel, "CloseButton", 0, -400);
            // Five Texts inside the panel, each stored in the PowerUpManager field "GI_" plus its
            // name.
            foreach (string n in new[] { "LockOnLevelText", "SpeedLevelText", "LockOnCostText", "SpeedCostText", "StarText" })
                typeof(PowerUpManager).GetField("GI_" + n).SetValue(powerUp, Add<Text>(panel, n));
            powerUp.GI_TapForeDisabler = Add<Image>(t, "TapForeDisabler");
        }

        void BuildIntro()
        {
            IntroManager im = Intro;
            Transform t = im.transform;
            // The intro's mascot is a robot of its own: the intro starts it with no GameManager (no damage)
            // and fades it out at the end, which must not happen to the game's robot.
            GameObject mascot = Root("IntroBitRobo", typeof(SpriteRenderer), typeof(Animator), typeof(BitRoboAnimeController));
            // The mascot is a root of its own at world y -3, and its alpha 0 makes it start
            // invisible.
            mascot.transform.position = new Vector3(0, -3, 0);
            mascot.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            im.GI_BitRobo = mascot;
            im.GI_BackTapDisabler = Add<Image>(t, "BackTapDisabler");
            im.GI_TutorTop = (RectTransform)Add(t, "TutorTop", typeof(RectTransform)).transform;
            im.GI_ForeTapDisabler = Add<Image>(t, "ForeTapDisabler");
            im.GI_IntroBlockPrefab = Prefab("IntroBlock");
            im.GI_PlayerPrefsManager = Prefs;
        }

        //==================================================================== small makers

        // A top-level object, kept inactive until the scene is complete.
        GameObject Root(string name, bool active = true)
        {
            // Deactivated at once, so nothing on it wakes during the build; the requested state is
            // applied at the end of Make.
            var go = new GameObject(name);
            go.SetActive(false);
            m_Roots.Add(new KeyValuePair<GameObject, bool>(go, active));
            return go;
        }
        /// <summary>
        /// A root, inactive like every other, with the given components added in order.
        /// </summary>
        GameObject Root(string name, Type first, params Type[] more)
        {
            GameObject go = Root(name);
            go.AddComponent(first);
            foreach (Type c in more) go.AddComponent(c);
            return go;
        }

        /// <summary>
        /// A root with a Canvas and the extra components, placed at ScreenCentre and appended to
        /// Canvases, so the call order sets the draw order.
        /// </summary>
        GameObject ScreenCanvas(string name, params Type[] comps)
        {
            GameObject go = Root(name, typeof(Canvas), comps);
            go.transform.position = ScreenCentre;
            Canvases.Add(go.transform);
            return go;
        }

        /// <summary>
        /// Gets a RectTransform when the parent has one or when any requested component is UI, so
        /// UI stays UI down the tree. Local values are kept on parenting, and a Button always gets
        /// an Image first unless one is already there.
        /// </summary>
        static GameObject Add(Transform parent, string name, params Type[] comps)
        {
            bool ui = parent is RectTransform || comps.Any(IsUI);
            var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
            go.transform.SetParent(parent, false);
            foreach (Type c in comps)
            {
                if (c == typeof(Button) && go.GetComponent<Image>() == null) go.AddComponent<Image>();
                go.AddComponent(c);
            }
            return go;
        }
        /// <summary>
        /// Adds a child carrying one component and returns that component.
        /// </summary>
        static T Add<T>(Transform parent, string name) where T : Component => Add(parent, name, typeof(T)).GetComponent<T>();
        /// <summary>
        /// RectTransform, any Graphic (such as Image or Text) and any Selectable (such as Button)
        /// count as UI.
        /// </summary>
        static bool IsUI(Type t) => typeof(RectTransform).IsAssignableFrom(t) || typeof(Graphic).IsAssignableFrom(t) || typeof(Selectable).IsAssignableFrom(t);

        static GameObject UI(Transform parent, string name, float x, float y, params Type[] comps)
        {
            // With no components given, the object still gets a RectTransform so it can be placed
            // as UI.
            GameObject go = Add(parent, name, comps.Length > 0 ? comps : new[] { typeof(RectTransform) });
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }
        /// <summary>
        /// A button with its Image, at (x, y) local to the parent.
        /// </summary>
        static Button Btn(Transform parent, string name, float x, float y) => UI(parent, name, x, y, typeof(Button)).GetComponent<Button>();

        // A popup panel: Image, CanvasGroup and its controller, hidden behind the popup canvas' guards.
        static Image Panel<T>(Transform parent, string name) where T : PopupBaseController =>
            Add(parent, name, typeof(Image), typeof(CanvasGroup), typeof(T)).GetComponent<Image>();

        /// <summary>
        /// Every ads button sits 320 below its panel's centre and carries a
        /// UnityAdsButtonController.
        /// </summary>
        static Button AdsButton(Transform parent, string name)
        {
            Button b = Btn(parent, name, 0, -320);
            b.gameObject.AddComponent<UnityAdsButtonController>();
            return b;
        }

        /// <summary>
        /// The listeners ignore the store's event arguments and only call the given actions.
        /// </summary>
        static Button Purchase(Transform parent, string name, string product, Action complete, Action failed)
        {
            Button b = Btn(parent, name, 0, 0);
            b.gameObject.AddComponent<ButtonHopper>();
            IAPButton iap = b.gameObject.AddComponent<IAPButton>();
            iap.productId = product;
            iap.buttonType = IAPButton.ButtonType.Purchase;
            iap.onPurchaseComplete.AddListener(_ => complete());
            iap.onPurchaseFailed.AddListener((_, __) => failed());
            return b;
        }

        // A container field of c and the fields of c that show and hide with it, made as its children.
        static Transform Nest(Component c, string container, params string[] inside)
        {
            // The child is named after the field without its first three characters, so
            // "GI_FinishImage" becomes "FinishImage", and it is given the field's type.
            Component box = MakeField(c, container, c.transform);
            foreach (string f in inside) MakeField(c, f, box.transform);
            return box.transform;
        }
        static Component MakeField(Component c, string field, Transform parent)
        {
            FieldInfo f = c.GetType().GetField(field);
            Component made = Add(parent, field.Substring(3), f.FieldType).GetComponent(f.FieldType);
            f.SetValue(c, made);
            return made;
        }

        /// <summary>
        /// Only direct children of Prefabs are searched.
        /// </summary>
        GameObject Prefab(string name) => Prefabs.transform.Find(name).gameObject;

        /// <summary>
        /// Keyed by T, not by the runtime type, so a component shared under a base type is found
        /// only under that base type.
        /// </summary>
        T Share<T>(T c) where T : Component
        {
            m_Shared[typeof(T)] = c;
            return c;
        }

        //==================================================================== plain references

        // Fills the GI_ references still empty: a shared object of that type, the component's own Button,
        // a blank sprite or clip by name, or a new child named after the field holding the field's type.
        void Fill(Component c, Transform under, int depth)
        {
            if (!m_Filled.Add(c) || c is StagePathController) return;     // a piece's anchors are optional: None = no pose
            // Walks from the runtime type up to, but not including, MonoBehaviour. DeclaredOnly
            // reads each level's own fields once.
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    // Fields outside the GI_ naming, fields marked HideInInspector and fields
                    // already set are skipped; a destroyed Unity object compares equal to null, so
                    // it counts as empty.
                    if (!f.Name.StartsWith("GI_") || f.IsDefined(typeof(HideInInspector)) || (v is UnityEngine.Object uo ? uo != null : v != null)) continue;
                    if (f.DeclaringType == typeof(PopupManager) && c.GetType() != typeof(PopupManager)) continue;   // unused panel slots stay empty
                    string n = f.Name.Substring(3);
                    Type ft = f.FieldType;
                    object val = null;
                    // The first rule that fits wins: a sprite or clip by name, a shared instance,
                    // the component's own Selectable, a new GameObject, or a new child holding a
                    // concrete component. Arrays, plain classes and abstract types are left empty.
                    if (ft == typeof(Sprite)) val = Resources.Load<Sprite>(SpriteName(n));
                    else if (ft == typeof(AudioClip)) val = Resources.Load<AudioClip>(n);
                    else if (m_Shared.TryGetValue(ft, out Component s)) val = s;
                    else if (typeof(Selectable).IsAssignableFrom(ft) && c.GetComponent(ft) != null) val = c.GetComponent(ft);
                    else if (ft == typeof(GameObject)) val = Add(under ?? c.transform, n);
                    else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
                    {
                        Component made = Add(under ?? c.transform, n, ft).GetComponent(ft);
                        // New scripts are filled in turn, down to four levels. Only the top level
                        // can place children under another transform, because recursive calls pass
                        // null.
                        if (made is MonoBehaviour mb && depth < 4) Fill(mb, null, depth + 1);
                        val = made;
                    }
                    // When Resources.Load finds nothing it gives null, and the field stays empty.
                    if (val != null) f.SetValue(c, val);
                }
            // Arrays are never filled by the loop above, so an IntroBitBallController with no
            // GI_Bits gets four new Bit images.
            if (c is IntroBitBallController ball && ball.GI_Bits == null)
            {
                ball.GI_Bits = new Image[4];
                for (int i = 0; i < 4; i++) ball.GI_Bits[i] = Add<Image>(ball.transform, "Bit" + i);
            }
        }

        // Number sprites are "num_00".."num_15" and "num_0A".."num_0F"; other sprites take the field's name.
        static string SpriteName(string field)
        {
            Match m = Regex.Match(field, "^(?:NumSprite_|Sprite)([0-9][0-9A-F]|[A-F])$");
            // "NumSprite_0A" and "SpriteB" both give "num_0A" and "num_0B", and "Sprite15" gives
            // "num_15"; "Sprite7" has only one digit and does not match, so it stays "Sprite7".
            return m.Success ? "num_" + m.Groups[1].Value.PadLeft(2, '0') : field;
        }

        //==================================================================== game data

        // Data/Scene.json: { "ComponentType": { "field": value, ... } } applied to every component of that type,
        // enums by name; [Serializable] classes and referenced components (e.g. a Text's "text") as nested objects.
        static void ApplyData(string file)
        {
            // Each top-level key must be a full type name in the game's assembly, and at least one
            // instance must exist, or an InvalidDataException stops the build.
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                foreach (JsonProperty comp in doc.RootElement.EnumerateObject())
                {
                    Type type = typeof(GameManager).Assembly.GetType(comp.Name) ?? throw new InvalidDataException("no component type " + comp.Name);
                    // IsInstanceOfType also matches subclasses, so an entry for a base type
                    // reaches every derived component.
                    Component[] targets = EngineHost.AllGameObjects.SelectMany(g => g.GetComponents<Component>()).Where(type.IsInstanceOfType).ToArray();
                    if (targets.Length == 0) throw new InvalidDataException("no " + comp.Name + " in the scene");
                    foreach (Component c in targets) Apply(c, comp.Value);
                }
        }

        static void Apply(object target, JsonElement e)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                // A public instance field is tried first and then a property; a name matching
                // neither throws. The current value is passed down so nested objects are edited in
                // place.
                FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                PropertyInfo q = f == null ? target.GetType().GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
                if (f == null && q == null) throw new InvalidDataException(target.GetType().Name + " has no field " + p.Name);
                if (f != null) f.SetValue(target, Value(f.FieldType, p.Value, f.GetValue(target)));
                else q.SetValue(target, Value(q.PropertyType, p.Value, q.GetValue(target)));
            }
        }

        static object Value(Type t, JsonElement v, object current)
        {
            if (t.IsEnum)
            {
                // An enum takes either its number or its member name; an unknown name throws.
                if (v.ValueKind == JsonValueKind.Number) return Enum.ToObject(t, v.GetInt32());
                string s = v.GetString();
                if (!Enum.IsDefined(t, s)) throw new InvalidDataException(t.Name + " has no member " + s);
                return Enum.Parse(t, s);
            }
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            // Every primitive is read as a double and converted, so 3 works for an int and 0.5 for
            // a float; a fraction given to an integer field is rounded by Convert.
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                // An array is rebuilt at the JSON length and replaces the old one; its elements
                // have no current value to edit.
                Array a = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) a.SetValue(Value(et, x, null), i++);
                return a;
            }
            // A destroyed Unity object counts as absent. An existing object, such as a Text made
            // by Fill, is edited in place; for a struct such as Vector3 the boxed copy is edited
            // and returned, and the caller writes it back.
            object o = current is UnityEngine.Object uo && uo == null ? null : current;
            o = o ?? Activator.CreateInstance(t);
            Apply(o, v);
            return o;
        }
    }
}
