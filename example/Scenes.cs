// The start's scenes: what each scene file of the game would hold, built in code. Each builder
// creates the objects and components that the scene's scripts look up or are handed, with the
// values a scene would hold, and wires the buttons to the scripts' public methods.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Scenes
{
    // The scene's mixer, for the start to show.
    public static AudioMixer mixer;

    public static void Register()
    {
        Engine.Register("logo", Logo);
        Engine.Register("init", Init);
        Engine.Register("menu", Menu);
        Engine.Register("gameplay", Gameplay);
    }

    static void Logo()
    {
        mixer = null;
        GameObject canvas = Ui("Canvas", null);
        Image logo = Ui("Logo", canvas.transform).AddComponent<Image>();
        Add<LogoUI>(canvas, l => { l.fadeSpeed = 1f; l.image = logo; });
    }

    static void Init()
    {
        mixer = null;
        GameObject canvas = Ui("Canvas", null);
        Image background = Ui("Background", canvas.transform).AddComponent<Image>();
        Text prompt = Label("Prompt", canvas.transform, "Which hand do you play with?", 0, 1);
        Add<FadeAlpha>(prompt.gameObject, f => { f.curve = Curve(0, 1, 0.5f, 0, 1, 1); f.duration = 1.5f; f.text = prompt; });
        InitUI init = Add<InitUI>(canvas, i => i.fadeSpeed = 2f);
        Button right = MakeButton("RightButton", canvas.transform, "Right", 1, 0, init.SetRight);
        Button left = MakeButton("LeftButton", canvas.transform, "Left", -1, 0, init.SetLeft);
        foreach (Button b in new[] { right, left })
            Add<SoftUI>(b.gameObject, s => { s.curve = Curve(0, 0, 0.5f, 1, 1, 0); s.duration = 1f; s.multiplier = 0.1f; });
        Add<LightColorUI>(canvas, l =>
        {
            l.initColor = new Color32(200, 60, 60, 255);
            l.speed = 1f;
            l.minValue = 60;
            l.maxValue = 200;
            l.images = new[] { background, right.GetComponent<Image>(), left.GetComponent<Image>() };
        });
        init.mainFade = MakeFade("Fade", canvas.transform, Color.black, 2f, true);
    }

    static void Menu()
    {
        mixer = MakeMixer(out AudioMixerSnapshot[] snapshots);
        GameObject canvas = Ui("Canvas", null);
        MenuUI menu = canvas.AddComponent<MenuUI>();
        GameObject main = Ui("MainPanel", canvas.transform);
        GameObject select = Ui("SelectPanel", canvas.transform, -5);
        Slide(main, 0, 1);
        Slide(select, -1, 0);
        MakeButton("PlayButton", main.transform, "Play", 0, 0, menu.SetSelect);
        MakeButton("QuitButton", main.transform, "Quit", 0, -0.5f, menu.SetQuit);
        MakeButton("BackButton", select.transform, "Back", 0, -1, menu.SetMain);
        Text[] times = new[] { "BestEasy", "BestNormal", "BestHard" }
            .Select((name, i) => Label(name, main.transform, "", 0, 1.5f - 0.3f * i)).ToArray();
        GameObject carousel = Ui("Levels", select.transform);
        SelectLevelUI levels = Add<SelectLevelUI>(carousel, l =>
        {
            l.curve = Curve(0, 0, 1, 1);
            l.duration = 0.5f;
            l.sensitivity = 10f;
            l.positions = new[] { new Vector3(-2, 0, 0), Vector3.zero, new Vector3(2, 0, 0) };
            l.canvasSource = canvas.AddComponent<AudioSource>();
            l.canvasSource.clip = AudioClip.Create("Swipe", 11025, 1, 44100, false);
            l.buttons = new[] { "Easy", "Normal", "Hard" }
                .Select((name, i) => MakeButton(name + "Button", carousel.transform, name, 2 * i - 2, 0, () => menu.SetLevel(i))).ToArray();
            l.enabled = false;
        });
        menu.mainUI = main;
        menu.selectUI = select;
        menu.timeLabels = times;
        menu.levelsUI = levels;
        menu.mainFade = MakeFade("Fade", canvas.transform, Color.black, 2f, true);
        menu.mixer = mixer;
        menu.snapshots = snapshots;
        menu.mainWeights = new[] { 1f, 0f, 0f };
    }

    // The level's routes, by index once RoutesManager has reversed them: 0 inner, 1 middle, 2 outer.
    static int Left(int route) => 6 - 2 * route;
    static int Right(int route) => 38 + 2 * route;
    static int Bottom(int route) => 10 - 2 * route;
    static int Top(int route) => 42 + 2 * route;
    static readonly Color coinColor = new Color(1f, 0.8f, 0f);

    static void Gameplay()
    {
        int difficulty = GameManager.Instance.gameDifficulty;
        mixer = MakeMixer(out AudioMixerSnapshot[] snapshots);
        var effects = new AudioMixerGroup { name = "Effects" };
        GameplayManager manager = new GameObject("GameplayManager").AddComponent<GameplayManager>();

        // Level
        var material = new Material { name = "Level" };
        var floor = new GameObject("Level", typeof(MeshFilter));
        MeshRenderer renderer = Add<MeshRenderer>(floor, r => r.sharedMaterial = material);
        LightColor light = Add<LightColor>(floor, l =>
        {
            l.initColor = new Color32(255, 60, 60, 255);
            l.speed = 1f;
            l.minValue = 60;
            l.maxValue = 255;
            l.renderers = new[] { renderer };
        });
        var routes = new GameObject("Routes");
        RoutesManager routesManager = routes.AddComponent<RoutesManager>();
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var coin = new GameObject("Coin");
        coin.transform.SetParent(prefabs.transform);
        GameObject detection = Child("Detection", coin, 0, 0.15f);
        detection.tag = "Score";
        // The visual keeps a collider tagged Score when the coin is taken, so the bonus finds it
        GameObject visual = Child("Visual", coin, 0, 0.15f);
        visual.tag = "Score";
        Add<Score>(coin, s =>
        {
            s.axis = Score.AnimationAxis.Y;
            s.curve = Curve(0, 0, 0.5f, 1, 1, 0);
            s.curve.preWrapMode = s.curve.postWrapMode = WrapMode.Loop;
            s.multiplier = 0.25f;
            s.detectionObject = detection;
            s.visualTransform = visual.transform;
        });
        var particles = new GameObject("BonusParticles", typeof(ParticleSystem));
        particles.transform.SetParent(prefabs.transform);
        var scores = new GameObject("Scores");
        LevelGenerator level = Add<LevelGenerator>(scores, g =>
        {
            g.createRoutes = true;
            g.gameplayManager = manager;
            g.routesManager = routes.transform;
            g.mapTexture = Map();
            g.elements = new[] { new LevelElement { prefab = coin, color = coinColor } };
        });
        level.CreateLevel();

        // Movers: the player starts on the lane of the difficulty's start place
        PlayerMovement player = Mover<PlayerMovement>("Player", "Player", new Vector3(19, 0, 10), new[] { 0, 2, 1 }[difficulty], 1, Vector3.right, routesManager, m =>
        {
            m.moveSpeed = 3f;
            m.changeTimer = 0.5f;
            m.sensitivity = 1f;
        });
        Add<Player>(player.gameObject, p =>
        {
            p.gameplayManager = manager;
            p.scoreClip = AudioClip.Create("Score", 11025, 1, 44100, false);
            p.sourceGroup = effects;
        });
        EnemyMovement[] enemies = new[]
        {
            MakeEnemy("Enemy", new Vector3(Right(1), 0, 30), 1, 1, new Vector3(0, 0, -1)),
            MakeEnemy("EnemyInner", new Vector3(Right(0), 0, 30), 0, 1, new Vector3(0, 0, -1)),
            MakeEnemy("EnemyOuter", new Vector3(20, 0, Top(2)), 2, 2, Vector3.right),
        };
        EnemyMovement MakeEnemy(string name, Vector3 at, int route, int index, Vector3 heading)
        {
            EnemyMovement enemy = Mover<EnemyMovement>(name, "Enemy", at, route, index, heading, routesManager, m =>
            {
                m.moveSpeed = 2f;
                m.changeTimer = 2f;
                m.speedAdditive = 0.05f;
                m.playerMovement = player;
            });
            Add<Enemy>(enemy.gameObject, e =>
            {
                e.canWork = true;
                e.gameplayManager = manager;
                e.dieClip = AudioClip.Create("Die", 44100, 1, 44100, false);
                e.sourceGroup = effects;
            });
            GameObject line = Child("Line", enemy.gameObject, 0, 0);
            enemy.enemyLine = Add<EnemyLine>(line, l => l.meshFilter = line.AddComponent<MeshFilter>());
            return enemy;
        }
        BonusMovement bonus = Mover<BonusMovement>("Bonus", "Bonus", Vector3.zero, 0, 0, Vector3.forward, routesManager, m =>
        {
            m.moveSpeed = 4f;
            m.changeTimer = 1f;
        });
        Add<Bonus>(bonus.gameObject, b => { b.doneTimer = 0.5f; b.gameplayManager = manager; b.particles = particles; });
        bonus.gameObject.SetActive(false);

        // Camera
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(Antialiasing)) { tag = "MainCamera" };
        camera.transform.position = new Vector3(15, 8.85f, -1.5f);
        camera.transform.LookAt(new Vector3(15, 0, 6));
        CameraMovement follow = Add<CameraMovement>(camera, c =>
        {
            c.positionDamping = 3f;
            c.rotationDamping = 3f;
            c.target = player.gameObject;
        });
        Add<FPSCounter>(camera, f => { f.minFPS = 30; f.antialiasing = camera.GetComponent<Antialiasing>(); });
        ParticleSystem ambient = new GameObject("Particles").AddComponent<ParticleSystem>();

        // UI
        GameObject canvas = Ui("Canvas", null);
        GameplayUI ui = canvas.AddComponent<GameplayUI>();
        ui.startUI = Ui("StartPanel", canvas.transform);
        Slide(ui.startUI, 0, 1);
        Label("TapLabel", ui.startUI.transform, "Tap to start", 0, 0);
        ui.gameplayUI = Ui("GameplayPanel", canvas.transform);
        Slide(ui.gameplayUI, 1, 0);
        MakeButton("PauseButton", ui.gameplayUI.transform, "Pause", 2, 1.2f, manager.SetPause);
        Text scoreLabel = Label("ScoreLabel", ui.gameplayUI.transform, "0 / 0", -2, 1.2f);
        Text timeLabel = Label("ClockLabel", ui.gameplayUI.transform, "00:00:00", 0, 1.2f);
        ui.rightTrans = Ui("MoveHelper", ui.gameplayUI.transform, 1.5f, -1).transform;
        ui.leftTrans = Ui("RunHelper", ui.gameplayUI.transform, -1.5f, -1).transform;
        ui.pauseUI = Ui("PausePanel", canvas.transform, -5);
        AnimationUI pauseSlide = Slide(ui.pauseUI, -1, 0);
        MakeButton("ResumeButton", ui.pauseUI.transform, "Resume", 0, 0, () => { pauseSlide.PlayReverse(); manager.SetGameplay(); });
        MakeButton("QuitButton", ui.pauseUI.transform, "Quit", 0, -0.5f, manager.SetQuit);
        ui.endUI = Ui("EndPanel", canvas.transform, -5);
        Slide(ui.endUI, -1, 0);
        Label("EndLabel", ui.endUI.transform, "Game over", 0, 0);
        ui.winUI = Ui("WinPanel", canvas.transform, -5);
        Slide(ui.winUI, -1, 0);
        Label("TimeLabel", ui.winUI.transform, "", 0, 0);
        GameObject record = Label("RecordLabel", ui.winUI.transform, "New record!", 0, 0.5f).gameObject;
        record.SetActive(false);
        GameObject bonusPanel = Ui("BonusPanel", canvas.transform, -5);
        ui.bonusUI = Slide(bonusPanel, -1, 0);
        Label("BonusLabel", bonusPanel.transform, "Bonus!", 0, 1);
        ui.mainFade = MakeFade("Fade", canvas.transform, Color.black, 2f, true);
        ui.bonusFade = MakeFade("BonusFade", canvas.transform, new Color(1f, 0.8f, 0f), 4f, false);
        ui.dieFade = MakeFade("DieFade", canvas.transform, new Color(1f, 0f, 0f), 1f, false);
        ui.winFade = MakeFade("WinFade", canvas.transform, Color.white, 1f, false);

        // Sound
        AudioSource music = new GameObject("Music").AddComponent<AudioSource>();
        music.clip = AudioClip.Create("Music", 44100 * 60, 2, 44100, true);
        music.loop = true;
        music.Play();
        AudioSource bonusMusic = new GameObject("BonusMusic").AddComponent<AudioSource>();
        bonusMusic.clip = AudioClip.Create("BonusMusic", 44100 * 20, 2, 44100, true);
        bonusMusic.loop = true;
        bonusMusic.playOnAwake = false;

        manager.displaySpeed = 1;
        manager.startDelay = 5f;
        manager.bonusTimer = 8f;
        manager.routesManager = routesManager;
        manager.cameraMovement = follow;
        manager.playerMovement = player;
        manager.enemy = enemies.Select(e => e.GetComponent<Enemy>()).ToArray();
        manager.enemyMovement = enemies;
        manager.bonusObject = bonus.gameObject;
        manager.bonusMovement = bonus;
        manager.gameplayUI = ui;
        manager.recordObject = record;
        manager.normalObjects = new[] { enemies[0].gameObject };
        manager.hardObjects = new[] { enemies[1].gameObject, enemies[2].gameObject };
        manager.scoreLabel = scoreLabel;
        manager.timeLabel = timeLabel;
        manager.lightColor = light;
        manager.scoreManager = scores.transform;
        manager.particles = new[] { ambient };
        manager.mainSource = music;
        manager.bonusSource = bonusMusic;
        manager.mixer = mixer;
        manager.snapshots = snapshots;
        manager.mainWeights = new[] { 1f, 0f, 0f };
        manager.pauseWeights = new[] { 0f, 1f, 0f };
        manager.quitWeights = new[] { 0f, 0f, 1f };
    }

    // Three concentric square routes, their corners marked in blue 1 (outer) to 3 (inner), and
    // coins on every other pixel of them.
    static Texture2D Map()
    {
        var map = new Texture2D(45, 48);
        byte[] blues = { 3, 2, 1 };
        for (int r = 0; r < 3; r++)
        {
            for (int x = Left(r); x <= Right(r); x++)
                for (int z = Bottom(r); z <= Top(r); z++)
                    if (x == Left(r) || x == Right(r) || z == Bottom(r) || z == Top(r))
                        map.SetPixel(x, z, coinColor);
            foreach (int x in new[] { Left(r), Right(r) })
                foreach (int z in new[] { Bottom(r), Top(r) })
                    map.SetPixel(x, z, new Color32(0, 0, blues[r], 255));
        }
        return map;
    }

    static T Mover<T>(string name, string tag, Vector3 at, int route, int index, Vector3 heading, RoutesManager routes, Action<T> set) where T : Movement
    {
        var body = new GameObject(name, typeof(Rigidbody)) { tag = tag };
        body.transform.position = at;
        body.transform.rotation = Quaternion.LookRotation(heading);
        Add<SphereCollider>(body, c => { c.isTrigger = true; c.radius = 0.4f; });
        T mover = Add<T>(body, m =>
        {
            m.rotationSpeed = 10f;
            m.translateSpeed = 5f;
            m.currentRoute = route;
            m.currentIndex = index;
            m.routesManager = routes;
            m.source = body.AddComponent<AudioSource>();
            m.source.clip = AudioClip.Create("Lane", 11025, 1, 44100, false);
            m.source.playOnAwake = false;
        });
        set(mover);
        // A detector on each side, over the neighbouring lane, small enough to pass between coins
        Add<CharacterDetection>(Child("LeftDetection", body, -2, 0.05f), d => { d.type = CharacterDetection.DetectionType.LEFT; d.movement = mover; });
        Add<CharacterDetection>(Child("RightDetection", body, 2, 0.05f), d => { d.type = CharacterDetection.DetectionType.RIGHT; d.movement = mover; });
        return mover;
    }

    // A child at a local x, with a trigger of the given radius when it is above 0.
    static GameObject Child(string name, GameObject parent, float x, float radius)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = new Vector3(x, 0, 0);
        child.transform.localRotation = Quaternion.identity;
        if (radius > 0) Add<SphereCollider>(child, c => { c.isTrigger = true; c.radius = radius; });
        return child;
    }

    static AudioMixer MakeMixer(out AudioMixerSnapshot[] snapshots)
    {
        snapshots = new[] { "Main", "Paused", "Quiet" }.Select(n => new AudioMixerSnapshot { name = n }).ToArray();
        return new AudioMixer { name = "Mixer" };
    }

    // UI positions are in canvas units: the canvas is 5 wide, so a panel 5 to the side is off it.
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var o = new GameObject(name, typeof(RectTransform));
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static Text Label(string name, Transform parent, string text, float x, float y) =>
        Add<Text>(Ui(name, parent, x, y), t => t.text = text);

    static Button MakeButton(string name, Transform parent, string text, float x, float y, UnityAction onClick)
    {
        GameObject o = Ui(name, parent, x, y);
        o.AddComponent<Image>();
        Label("Label", o.transform, text, 0, 0);
        Button button = o.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Fade MakeFade(string name, Transform parent, Color color, float speed, bool active)
    {
        GameObject o = Ui(name, parent);
        o.AddComponent<Image>().color = color;
        o.SetActive(active);
        return Add<Fade>(o, f => f.fadeSpeed = speed);
    }

    // Slides a panel along x from one end of its curve to the other, within a second.
    static AnimationUI Slide(GameObject panel, float from, float to) =>
        Add<AnimationUI>(panel, a => { a.curve = Curve(0, from, 1, to); a.duration = 1f; a.multiplier = 5f; });

    // Keys as pairs of time and value, eased.
    static AnimationCurve Curve(params float[] pairs) =>
        new AnimationCurve(Enumerable.Range(0, pairs.Length / 2).Select(i => new Keyframe(pairs[2 * i], pairs[2 * i + 1])).ToArray());

    static T Add<T>(GameObject o, Action<T> set) where T : Component
    {
        T c = o.AddComponent<T>();
        set(c);
        return c;
    }
}
