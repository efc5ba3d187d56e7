// The start: it does the engine's part for the game's scripts and no more. It makes the splash
// scene (0) and scene "main" (1) as the editor's scenes would hold them, joins their objects, runs
// the frames and takes typed commands. Art and sound are blank, named placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Run turns one typed line into input, a handler call or waiting, and each of these advances
    /// the world through Engine.Frame; Look reads the state back out as text. The fields hold the
    /// built scenes' scripts so that commands can reach them.
    /// </summary>
    public class Game
    {
        public splashScreen splash;
        public splashTile splashTile;
        /// <summary>
        /// This stays null until MakeMain has run; Look uses that to report scene 1 as still
        /// loading and to stop before the scene-1 lines.
        /// </summary>
        public gameManager main;
        public saveManager save;
        public tutorial tutorialScript;
        public wheel wheelScript;
        public spawner[] spawners;
        public Camera cam;
        /// <summary>
        /// Every object made through Panel, in the order it was made; Look lists the active ones by
        /// name as what is showing. MakeMain clears it, so a rebuilt scene 1 does not list stale
        /// objects.
        /// </summary>
        public readonly List<GameObject> panels = new List<GameObject>();
        /// <summary>
        /// MakeWheel makes one placeholder sprite per name, in this order, for the wheel's
        /// publicSprites.
        /// </summary>
        static readonly string[] shapeNames = { "circle", "triangle", "square", "pentagram", "hexagon", "sixth shape" };
        /// <summary>
        /// All parsing and formatting of numbers goes through this culture, so commands and output
        /// use '.' as the decimal point whatever the machine's locale.
        /// </summary>
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Engine.Reset comes first so that a second Game in the same process starts without the
        /// previous run's objects, time, input, shader values or scene list. The data path is set
        /// before any scene is built, so the save stub's file paths point into the profile folder.
        /// difficulty is static on gameManager, so it would otherwise carry over from an earlier
        /// run.
        /// </summary>
        public Game(string profileFolder, int seed)
        {
            Engine.Reset();
            Application.persistentDataPath = profileFolder;
            // The same seed gives the same run, since every frame is a fixed 1/60 s of scaled
            // time.
            UnityEngine.Random.InitState(seed);
            gameManager.difficulty = 1f;
            // Both scenes are registered by index and name before anything loads. Only splash is
            // loaded here; MakeMain runs when scene "main" is loaded later.
            SceneManager.Register(0, "splash", MakeSplash);
            SceneManager.Register(1, "main", MakeMain);
            SceneManager.LoadScene("splash");
        }

        /// <summary>An object under the parent; under a UI object, or when asked, it gets a RectTransform.</summary>
        static GameObject Obj(string name, Transform parent = null, bool active = true, bool rect = false)
        {
            // A RectTransform is used when asked for or when the parent is a UI object, as UI
            // children carry one. With a null parent the `is` test is false, so a root needs rect
            // set to get one.
            var g = new GameObject(name, rect || parent is RectTransform);
            g.transform.SetParent(parent);
            g.SetActive(active);
            return g;
        }

        /// <summary>
        /// Panels start hidden unless asked otherwise and are registered for Look's "showing" line.
        /// </summary>
        GameObject Panel(string name, Transform parent, bool active = false)
        {
            GameObject g = Obj(name, parent, active);
            panels.Add(g);
            return g;
        }

        /// <summary>
        /// Makes the object and adds one component in a single step, returning the component rather
        /// than the object.
        /// </summary>
        static T Add<T>(string name, Transform parent, bool active = true) where T : Component, new() =>
            Obj(name, parent, active).AddComponent<T>();

        /// <summary>
        /// Placeholders carry only a name, which is what Look prints.
        /// </summary>
        static AudioClip Clip(string name) => new AudioClip { name = name };
        static Sprite Art(string name) => new Sprite { name = name };

        void MakeSplash()
        {
            GameObject root = Obj("splash", null, true, true);
            splash = root.AddComponent<splashScreen>();
            splash.loadingWheel = (RectTransform)Obj("loadingWheel", root.transform).transform;
            // The template holder is inactive, so the trail template never wakes or shows itself.
            // Its copies are renamed "tileTrail(Clone)" by Engine.Clone, which is the name Look
            // counts.
            GameObject templates = Obj("prefabs", null, false);
            var copy = Add<Image>("tileTrail", templates.transform);
            // Copies keep this alpha of .3, as Clone copies field values.
            copy.color = new Color(1, 1, 1, .3f);
            var image = Add<Image>("splashTile", root.transform);
            image.sprite = Art("splash tile");
            // splashTile gets its own image and the trail template to copy from.
            splashTile = image.gameObject.AddComponent<splashTile>();
            splashTile.tile = image;
            splashTile.tileTrail = copy.gameObject;
        }

        void MakeMain()
        {
            // Panels from an earlier scene-1 build are dropped before the new ones are added.
            panels.Clear();
            // Each scene makes its own inactive template holder; templates under it wait to be
            // copied and never run themselves.
            GameObject templates = Obj("prefabs", null, false);

            GameObject camera = Obj("Main Camera");
            // The "MainCamera" tag is what lets Camera.main find this camera, which At and Look
            // rely on.
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            cam = camera.AddComponent<Camera>();
            cam.orthographicSize = 8;
            screenShake shake = camera.AddComponent<screenShake>();
            shake.shakeIntensity = .1f;
            shake.shakeDirection = Vector3.one;
            shake.shakeDuration = .25f;
            PostEffect post = camera.AddComponent<PostEffect>();
            post.effect = new Material { name = "crack effect" };
            var bloom = camera.AddComponent<SleekRender.SleekRenderPostProcess>();

            main = Obj("gameManager").AddComponent<gameManager>();
            main.aud = main.gameObject.AddComponent<AudioSource>();
            main.aud.clip = main.mainMenuMusic = Clip("mainMenuMusic");
            main.aud.playOnAwake = true;
            save = Obj("saveManager").AddComponent<saveManager>();
            tutorialScript = Obj("tutorial").AddComponent<tutorial>();
            var t = tutorialScript;
            // These cross-links between the three managers stand in for references the editor's
            // inspector would hold.
            save.main = t.main = main;
            main.saveScript = save;
            main.tutorialScript = t;
            main.shakeScript = shake;
            main.postScript = bloom;
            main.curBackground = Obj("background").AddComponent<SpriteRenderer>();
            // The background starts fully transparent.
            main.curBackground.color = new Color(1, 1, 1, 0);

            // An sfx template whose AudioSource plays on wake. Engine.Clone wakes each copy, and
            // Wake marks playOnAwake sources as pending, so a copy's sound is played at the end of
            // that frame.
            GameObject sfx = Obj("sfx", templates.transform);
            sfx.AddComponent<AudioSource>().playOnAwake = true;
            main.sfxObj = sfx;
            main.menuSelect = Clip("menuSelect");
            main.menuNext = Clip("menuNext");
            main.transitionSFX = Clip("transition");
            main.sliderTick = Clip("sliderTick");
            main.detailTab = Clip("detailTab");
            // Sound effects and music both start at half volume.
            main.sfxVolume = main.bgmVolume = .5f;
            main.randomMenuColors = false;
            main.menuColors = new Color[2];
            Color[] palette = { new Color(.9f, .3f, .3f), new Color(.3f, .8f, .4f), new Color(.3f, .5f, .9f), new Color(.9f, .8f, .2f), new Color(.7f, .3f, .9f) };
            // One entry per level in each list. AddComponent fills unset public arrays with empty
            // ones (Engine.FillSerialized), so Append has an array to extend. detail2 is the
            // colour two places on, wrapping: for l = 4, detail2 is palette[6 % 5], the green at
            // index 1.
            for (int l = 0; l < 5; l++)
            {
                main.bgColors = main.bgColors.Append(new gameManager.BackgroundColor { detail1 = palette[l], detail2 = palette[(l + 2) % 5] }).ToArray();
                main.backgrounds = main.backgrounds.Append(Art("background" + (l + 1))).ToArray();
                main.levelMusic = main.levelMusic.Append(Clip("levelMusic" + (l + 1))).ToArray();
                main.highscores.Add(new gameManager.Highscore());
            }

            // A rect root, so every UI object made under the canvas gets a RectTransform.
            Transform canvas = Obj("canvas", null, true, true).transform;
            main.transition = Panel("transition", canvas);

            // The main menu is the only top-level panel made active, so at the start Look shows
            // mainMenu and unlockButton.
            GameObject menu = Panel("mainMenu", canvas, true);
            main.mainMenu = menu;
            save.unlockButton = Panel("unlockButton", menu.transform, true);

            GameObject select = main.levelSelect = Panel("levelSelect", canvas);
            main.levelText = Add<TextMeshProUGUI>("levelText", select.transform);
            main.prevButton = Panel("prevButton", select.transform);
            main.nextButton = Panel("nextButton", select.transform);
            for (int l = 0; l < 5; l++)
                main.slotCountIcons.Add(Panel("countIcon" + (l + 1), select.transform));
            // Fifteen level buttons in five rows of three; a row object is made whenever i is a
            // multiple of 3. For i = 7: the button goes under row index 2 (named "row3") with
            // speedMult 2 × .25 = .5. Only i of 12 to 14, levels 13 to 15, are bonus stages.
            for (int i = 0; i < 15; i++)
            {
                if (i % 3 == 0)
                    main.rows.Add(Add<levelRow>("row" + (i / 3 + 1), select.transform));
                GameObject button = Obj("level" + (i + 1), main.rows[i / 3].transform);
                main.levels.Add(new gameManager.Level
                {
                    level = button.AddComponent<Button>(), progressAmount = 100, row = i / 3, speedMult = i / 3 * .25f,
                    bonusStage = i >= 12, completionBacker = Obj("completed", button.transform, false)
                });
            }

            GameObject play = main.gameUI = Panel("gameUI", canvas);
            main.scoreText = Add<TextMeshProUGUI>("score", play.transform);
            main.scoreAnim = main.scoreText.gameObject.AddComponent<Animator>();
            main.speedMeter = (RectTransform)Obj("speedMeter", play.transform).transform;
            main.progressMeter = (RectTransform)Obj("progressMeter", play.transform).transform;
            main.timeBar = Obj("timeBar", play.transform).transform;
            GameObject score = main.scoreDisplay = Panel("scoreDisplay", canvas);
            main.gameOverScore = Add<TextMeshProUGUI>("gameOverScore", score.transform);
            // The first header sits in the play UI and the second in the score display.
            main.levelHeaders = new[] { Add<TextMeshProUGUI>("header", play.transform), Add<TextMeshProUGUI>("scoreHeader", score.transform) };
            main.continueMenu = Panel("continueMenu", score.transform);
            main.retryMenu = Panel("retryMenu", score.transform);
            main.jumpToBonus = Panel("jumpToBonus", score.transform);

            GameObject settings = main.settings = Panel("settings", canvas);
            main.curSetting = Add<TextMeshProUGUI>("tabName", settings.transform);
            main.settingsNext = Panel("settingsNext", settings.transform);
            main.settingsPrev = Panel("settingsPrev", settings.transform);
            // One object serves as both optionsMenu and soundMenu. It is active inside the hidden
            // settings panel, so it shows whenever settings does, while the colour menu stays
            // hidden.
            main.optionsMenu = main.soundMenu = Panel("soundMenu", settings.transform, true);
            main.sfxSlider = Add<Slider>("sfxSlider", main.soundMenu.transform);
            main.bgmSlider = Add<Slider>("bgmSlider", main.soundMenu.transform);
            main.postToggle = Add<Toggle>("bloomToggle", main.soundMenu.transform);
            main.colorMenu = Panel("colorMenu", settings.transform);
            main.picker = Add<Image>("pickedColor", main.colorMenu.transform);
            main.pickerScript = main.picker.gameObject.AddComponent<CUIColorPicker>();
            main.pickerScript.result = main.picker;
            main.colorTabs = new[] { Obj("detail1Tab", main.colorMenu.transform).transform, Obj("detail2Tab", main.colorMenu.transform).transform };
            main.colorTabs[1].position = new Vector3(2, 0, 0);
            main.tabCursor = Obj("tabCursor", main.colorMenu.transform).transform;
            t.resetButton = Obj("resetTutorials", settings.transform).AddComponent<Animator>();

            GameObject highscore = main.highscore = Panel("highscore", canvas);
            // Next is shown and only the first tab icon is active, so the highscore view opens on
            // tab 1 with no previous tab.
            main.HSNext = Panel("HSNext", highscore.transform, true);
            main.HSPrev = Panel("HSPrev", highscore.transform);
            for (int i = 0; i < 5; i++)
            {
                main.tabIcons[i] = Panel("tabIcon" + (i + 1), highscore.transform, i == 0);
                main.scoreTables.Add(new gameManager.ScoreTable { scoreText = Add<TextMeshProUGUI>("row" + (i + 1) + "Scores", highscore.transform) });
            }

            save.saveUI = Panel("saveUI", canvas);
            save.saveAnim = save.saveUI.AddComponent<Animator>();
            save.unlockMenu = Panel("unlockMenu", canvas);
            save.newGame = Panel("newGameMenu", canvas);
            save.postPrompt = Panel("postPrompt", canvas);

            t.tutorialRoot = Panel("tutorialRoot", canvas);
            // Two tutorials, of 3 and 2 pages. Each is named after the array length before it is
            // appended: "tutorial0" with pages "tutorial0page1" to "tutorial0page3", then
            // "tutorial1" with two pages.
            foreach (int pages in new[] { 3, 2 })
            {
                GameObject page = Panel("tutorial" + t.tutorials.Length, t.tutorialRoot.transform);
                var tutorial = new tutorial.Tutorial { mainPage = page, pages = new GameObject[pages] };
                for (int p = 0; p < pages; p++)
                    tutorial.pages[p] = Panel(page.name + "page" + (p + 1), page.transform);
                t.tutorials = t.tutorials.Append(tutorial).ToArray();
            }
            t.prevButton = Panel("tutorialPrev", t.tutorialRoot.transform);
            // Only Next starts active, as on a first page; ButtonOf falls back to Confirm once
            // Next is hidden.
            t.nextButton = Panel("tutorialNext", t.tutorialRoot.transform, true);
            t.confirmButton = Panel("tutorialConfirm", t.tutorialRoot.transform);
            t.resetMenu = Panel("resetMenu", canvas);

            // The wheel comes last because its spawners are parented under main.gameUI, which must
            // already exist.
            MakeWheel(post, templates.transform);
        }

        void MakeWheel(PostEffect post, Transform templates)
        {
            wheel w = wheelScript = Obj("wheel").AddComponent<wheel>();
            main.wheelScript = w;
            w.main = main;
            w.anim = w.gameObject.AddComponent<Animator>();
            w.anim.next["ripple"] = "rippleReturn";
            w.anim.Play("ringIdle");
            w.bonusEnd = true;
            w.bombCrack = post;
            w.mixer = new UnityEngine.Audio.AudioMixer();
            w.bonusSFX = Clip("bonus");
            w.bombSprite = Art("bomb");
            // One sprite per entry of shapeNames, in the same order.
            w.publicSprites = shapeNames.Select(Art).ToArray();
            GameObject body = Obj("wheelBody", w.transform);
            body.tag = "Wheel";
            body.AddComponent<SphereCollider>().radius = 1.5f;
            w.bonusRing = Obj("bonusRing", w.transform, false);
            w.rings = new GameObject[5];
            w.wheels = new GameObject[5];
            // Five rings, each inactive at first; ring l holds l + 2 slots, from 2 up to 6.
            for (int l = 0; l < 5; l++)
            {
                w.rings[l] = Obj("ring" + (l + 1), w.transform, false);
                w.wheels[l] = Obj("slots" + (l + 2), w.rings[l].transform);
                for (int i = 0; i < l + 2; i++)
                {
                    GameObject slot = Obj("slot", w.wheels[l].transform);
                    slot.tag = "Slot";
                    // Slots are spaced evenly on a circle of radius 2.4, starting at the top. For
                    // the first ring (2 slots), the angles are π/2 and 3π/2, giving (0, 2.4) and
                    // (0, -2.4). For the third ring (4 slots), the slots sit at (0, 2.4), (-2.4,
                    // 0), (0, -2.4) and (2.4, 0).
                    double a = 2 * Math.PI * i / (l + 2) + Math.PI / 2;
                    slot.transform.localPosition = new Vector3((float)Math.Cos(a) * 2.4f, (float)Math.Sin(a) * 2.4f);
                    slot.AddComponent<SpriteRenderer>();
                    slot.AddComponent<SphereCollider>().radius = .5f;
                    slot.AddComponent<shapeSlot>().wheelScript = w;
                }
            }

            // The trail and tile templates live under the inactive holder; spawned tiles are
            // copies of tileObj, and copies keep its tag, colliders and clip links.
            GameObject trailObj = Obj("trail", templates);
            trailObj.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            trailObj.AddComponent<trail>();
            GameObject tileObj = Obj("tile", templates);
            tileObj.tag = "Tile";
            tileObj.AddComponent<SpriteRenderer>();
            tileObj.AddComponent<SphereCollider>().radius = .55f;
            tileObj.AddComponent<Animator>();
            shapeTile tile = tileObj.AddComponent<shapeTile>();
            tile.trailObj = trailObj;
            tile.breakParts = Obj("breakParts", templates);
            tile.setParts = Obj("setParts", templates);
            tile.tileSet = Clip("tileSet");
            tile.tileCrush = Clip("tileCrush");
            tile.atomSFX = Clip("atom");
            // Two spawners, at y = 4 and y = -4.5. They sit under gameUI, so they only get
            // messages while the play UI is active. Each one is linked to the other after both
            // exist.
            spawners = new[] { 4f, -4.5f }.Select(y =>
            {
                GameObject s = Obj("spawner", main.gameUI.transform);
                s.transform.position = new Vector3(0, y);
                spawner sp = s.AddComponent<spawner>();
                sp.tile = tileObj;
                sp.spawnSpeed = 1;
                sp.wheelScript = w;
                return sp;
            }).ToArray();
            spawners[0].other = spawners[1];
            spawners[1].other = spawners[0];
        }

        public void Frames(float seconds)
        {
            // 60 frames per second of requested time, rounded to the nearest count: 0.5 gives 30
            // frames. Each frame adds timeScale/60 to game time, so at time scale .5, "wait 1"
            // moves game time on by only .5 s.
            for (int i = 0; i < Math.Round(seconds * 60); i++)
                Engine.Frame();
        }

        void Pointer(float x, float y, bool pressed)
        {
            // Position and button state are set before the frame, so scripts read them in that
            // frame's Update.
            Input.mousePosition = new Vector3(x, y);
            Input.SetMouse(pressed);
            Engine.Frame();
        }

        /// <summary>The button that must be showing, and clickable, for a handler to be clicked.</summary>
        GameObject ButtonOf(string method, string arg)
        {
            // The default case gates on the manager's own object, which has no parent and is only
            // hidden if the game hides it.
            switch (method)
            {
                case "SelectLevel":
                    // arg is a 0-based index into the level list. A button that is not
                    // interactable gives null, which Click reports as not clickable; an arg that
                    // is not a number throws, and Program prints that as an error.
                    Button b = main.levels[int.Parse(arg)].level;
                    return b.interactable ? b.gameObject : null;
                case "NextLevel": return main.nextButton;
                case "PreviousLevel": return main.prevButton;
                case "NextHS": return main.HSNext;
                case "PrevHS": return main.HSPrev;
                case "NextPage": return tutorialScript.nextButton.activeInHierarchy ? tutorialScript.nextButton : tutorialScript.confirmButton;
                case "PrevPage": return tutorialScript.prevButton;
                default: return main.gameObject;
            }
        }

        public string Click(string method, string arg = null)
        {
            GameObject button = ButtonOf(method, arg);
            if (button == null || !button.activeInHierarchy)
                return "the " + method + " button can't be clicked now";
            // The scripts are searched in this order, and the first that declares a matching
            // method gets the call.
            foreach (MonoBehaviour target in new MonoBehaviour[] { main, save, tutorialScript, wheelScript })
            {
                // DeclaringType must be the script's own type, so inherited MonoBehaviour members
                // such as Invoke never match. Only methods whose parameters are all primitive
                // qualify; a handler that takes a string or a component is not found here.
                MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.DeclaringType == target.GetType()
                    && x.GetParameters().All(p => p.ParameterType.IsPrimitive));
                if (m == null)
                    continue;
                // The single arg is converted to every parameter's type. Without an arg each
                // parameter takes its default value; a parameter with none makes Invoke throw,
                // which Program prints as an error. For example, "click SelectLevel 3" checks the
                // fourth button, then calls SelectLevel(3).
                object[] args = m.GetParameters().Select(p => arg == null ? p.DefaultValue : Convert.ChangeType(arg, p.ParameterType, inv)).ToArray();
                m.Invoke(target, args);
                // One frame is run after the call, so a command's immediate effects are in place
                // before the next command.
                Engine.Frame();
                return "";
            }
            return "no button calls " + method;
        }

        /// <summary>Runs one typed command and returns what it prints.</summary>
        public string Run(string line)
        {
            // Repeated spaces are ignored. A missing word makes F or w[n] throw, which Program
            // prints as an error.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0)
                return "";
            float F(int i) => float.Parse(w[i], inv);
            switch (w[0])
            {
                case "start":
                    // This only raises the flag; the splash reacts in the frames that a later wait
                    // runs.
                    splash.loadActive = true;
                    return "";
                case "wait":
                    Frames(F(1));
                    return "";
                case "click":
                    return Click(w[1], w.Length > 2 ? w[2] : null);
                case "slider":
                    // Any name other than "sfx" picks the music slider.
                    Slider s = w[1] == "sfx" ? main.sfxSlider : main.bgmSlider;
                    if (!s.gameObject.activeInHierarchy)
                        return "the slider isn't showing";
                    s.value = F(2);
                    if (s == main.sfxSlider)
                        main.SfxVolume(s);
                    else
                        main.BGMVolume(s);
                    Engine.Frame();
                    return "";
                case "toggle":
                    if (!main.postToggle.gameObject.activeInHierarchy)
                        return "the bloom toggle isn't showing";
                    // The word after "toggle" is not read; the third word decides, and anything
                    // but "on" turns bloom off.
                    main.postToggle.isOn = w[2] == "on";
                    Engine.Frame();
                    return "";
                case "pick":
                    if (!main.pickerScript.gameObject.activeInHierarchy)
                        return "the colour picker isn't showing";
                    main.pickerScript.ApplyColor(new Color(F(1), F(2), F(3)));
                    Engine.Frame();
                    return "";
                case "drag":
                    // Five pointer frames from (x1,y1) to (x2,y2) in quarter steps. The first four
                    // are held and the last is released at the end point. "drag 0 0 100 40" gives
                    // held frames at (0,0), (25,10), (50,20) and (75,30), then a release at
                    // (100,40).
                    for (int i = 0; i <= 4; i++)
                        Pointer(F(1) + (F(3) - F(1)) * i / 4, F(2) + (F(4) - F(2)) * i / 4, i < 4);
                    return "";
                case "tap":
                    // Press and release happen at the same point, on two frames.
                    Pointer(F(1), F(2), true);
                    Pointer(F(1), F(2), false);
                    return "";
                case "keys":
                    foreach (string k in w.Skip(1))
                        Input.keys.Add(Enum.Parse<KeyCode>(k, true));
                    Engine.Frame();
                    Input.keys.Clear();
                    return "";
                case "look":
                    return Look();
            }
            return "unknown command: " + w[0];
        }

        string At(Vector3 world)
        {
            // This gives screen coordinates when a main camera exists; otherwise the world
            // position itself is printed. Both are rounded to whole numbers.
            Vector3 p = Camera.main?.WorldToScreenPoint(world) ?? world;
            return "(" + Math.Round(p.x) + "," + Math.Round(p.y) + ")";
        }

        public string Look()
        {
            var o = new StringBuilder();
            o.AppendLine("time " + Time.time.ToString("0.00", inv) + " s, time scale " + Time.timeScale.ToString("0.00", inv));
            // The splash line is only printed while the splash is active. Copy positions are
            // de-duplicated, so copies lying on one spot print once but still count.
            if (splash.gameObject.activeInHierarchy)
            {
                var copies = Engine.FindAll<Image>().Where(i => i.gameObject.name == "tileTrail(Clone)").ToList();
                o.AppendLine("splash: tile at " + At(splashTile.transform.position) + ", " + copies.Count + " copies at "
                    + string.Join(" ", copies.Select(c => At(c.transform.position)).Distinct()) + "; scene 1 " + (main == null ? "loading" : "made"));
            }
            if (main == null)
                return o.ToString();
            o.AppendLine("showing: " + string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
            o.AppendLine("texts: " + string.Join(" | ", Engine.FindAll<TextMeshProUGUI>().Where(x => x.text != "").Select(x => x.gameObject.name + " " + x.text)));
            // The level and sub-level are shown 1-based; time left is 1 minus timeBuffer.
            o.AppendLine("level " + (main.curLevel + 1) + "-" + (main.curSubLevel + 1) + ", score " + main.score + ", time left " + (1 - main.timeBuffer).ToString("0.00", inv)
                + ", unlocked " + main.totalUnlocked + ", save flagged " + main.saveGame);
            o.AppendLine("menu colours " + main.menuColors[0] + " " + main.menuColors[1] + ", Detail1 " + Shader.GetGlobalColor("Detail1")
                + ", Detail2 " + Shader.GetGlobalColor("Detail2") + ", Crack " + Shader.GetGlobalFloat("Crack"));
            o.AppendLine("sfx " + main.sfxVolume + ", music " + main.aud.volume + " (" + main.aud.clip?.name + "), bloom " + (main.postScript.enabled ? "on" : "off")
                + ", camera " + Camera.main.transform.position + ", effect passes " + Graphics.blits);
            // Wheel and tile lines are only printed during play, and only once the wheel has
            // slots. A tile's ghosts are listed only while their alpha is above 0.
            if (main.gameUI.activeInHierarchy && wheelScript.tiles.Length > 0)
            {
                o.AppendLine("wheel at " + Math.Round(wheelScript.transform.eulerAngles.z) + " degrees, slots: " + string.Join(", ",
                    wheelScript.tiles.Where(s => s.gameObject.activeInHierarchy).Select(s => s.shape + (s.set ? " set" : "") + " " + At(s.transform.position))));
                foreach (shapeTile tile in Engine.FindAll<shapeTile>())
                    o.AppendLine("tile: " + (tile.bomb ? "bomb" : tile.shape.ToString()) + " at " + At(tile.transform.position) + ", ghosts at "
                        + string.Join(" ", tile.trails.Where(g => g.rend.color.a > 0).Select(g => At(g.transform.position))));
            }
            o.AppendLine("sounds: " + string.Join(" ", AudioSource.played));
            // The sound log is emptied after printing, so each look lists only the sounds played
            // since the previous look.
            AudioSource.played.Clear();
            return o.ToString();
        }
    }
}
