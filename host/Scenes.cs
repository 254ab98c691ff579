// The host's part of the engine: the project settings and the two scenes of the build. Each
// builder creates the objects and sets the values an inspector would hold; the game's code does
// the rest.
using System.Collections.Generic;
using MarchingBytes;
using SpriteGlow;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.U2D;
using UnityEngine.UI;

/// <summary>
/// Builds, in code, what a Unity project would keep as settings and scene assets. Register must run
/// before the first scene load, since it adds both builders to the build list. Each builder wires
/// the references the game's components read.
/// </summary>
public static class Scenes
{
    /// <summary>Layers, the pairs of layers that collide, the screen, and the scenes in build order.</summary>
    public static void Register()
    {
        // The six names take the user layers 8 to 13 in this order.
        string[] names = { "Unit", "UnitHide", "Food", "FoodFollow", "FollowColider", "Discus" };
        for (int i = 0; i < names.Length; i++) LayerMask.layerNames[8 + i] = names[i];
        // All 32 x 32 layer pairs are set to ignore each other first, so only the pairs listed
        // below collide. For example, Food never hits Food and Unit never hits Unit.
        for (int a = 0; a < 32; a++)
            for (int b = 0; b < 32; b++) Physics2D.IgnoreLayerCollision(a, b, true);
        // The helper turns collision back on for one pair, looked up by the layer names set above.
        void Collide(string a, string b) => Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b), false);
        Collide("Unit", "Food"); Collide("Unit", "FoodFollow");
        Collide("UnitHide", "Food"); Collide("UnitHide", "FoodFollow");
        // The follow collider reaches food only, not the FoodFollow layer.
        Collide("FollowColider", "Food");
        // A discus collides with units and with no other layer.
        Collide("Discus", "Unit");
        // A 720 x 1280 portrait screen, the same size the stage's CanvasScaler uses as its
        // reference resolution.
        Screen.SetResolution(720, 1280, true);
        // Loading is added first and Game second; Main loads "Loading" by name and then waits for
        // "Game".
        SceneManager.AddToBuild("Loading", BuildLoading);
        SceneManager.AddToBuild("Game", BuildGame);
    }

    /// <summary>
    /// With ui set, the object is created with a RectTransform. SetParent with false keeps the
    /// local position, rotation and scale as created.
    /// </summary>
    static GameObject Go(string name, Transform parent = null, bool ui = false)
    {
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Add defaults to a UI object, so callers pass false for world objects such as renderers and
    /// pools.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool ui = true) where T : Component => Go(name, parent, ui).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static void BuildLoading()
    {
        var atlas = new SpriteAtlas();
        var canvas = Go("Canvas", null, true);
        var loading = canvas.AddComponent<UILoadingManager>();
        // The logo holder starts one screen height (1280) below the centre, and both logo images
        // start inactive.
        loading.rt_CompanyLogo = (RectTransform)Go("CompanyLogo", canvas.transform, true).transform;
        loading.rt_CompanyLogo.localPosition = new Vector3(0, -1280, 0);
        loading.image_CompanyLogo = Add<Image>("Logo", loading.rt_CompanyLogo);
        loading.image_CompanyLogo.sprite = atlas.GetSprite("company_logo");
        loading.image_CompanyLogoText = Add<Image>("LogoText", loading.rt_CompanyLogo);
        loading.image_CompanyLogoText.sprite = atlas.GetSprite("company_logo_text");
        loading.image_CompanyLogo.gameObject.SetActive(false);
        loading.image_CompanyLogoText.gameObject.SetActive(false);
        // TapjoyUnityInit sits on its own root object, not under the canvas.
        Go("TapjoyUnity").AddComponent<TapjoyUnityInit>();
    }

    public static void BuildGame()
    {
        var camera = Go("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        // The camera starts at FOV 40, equal to MinimumCameraFOV below, with z at -10 in front of
        // the 2D scene.
        camera.AddComponent<Camera>().fieldOfView = 40;
        var cameraEffect = camera.AddComponent<CameraEffect>();
        cameraEffect.BackgroundGradient = new Gradient();
        // The gradient starts and ends on the same dark blue, with a purple key at the middle, and
        // is fully opaque throughout.
        cameraEffect.BackgroundGradient.SetKeys(new[] {
            new GradientColorKey(new Color(0.05f, 0.05f, 0.2f), 0), new GradientColorKey(new Color(0.2f, 0.05f, 0.25f), 0.5f),
            new GradientColorKey(new Color(0.05f, 0.05f, 0.2f), 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });

        var gm = Go("GameManager").AddComponent<GameManager>();
        gm.FoodScore = 10;
        gm.DiscusSpeed = 3; gm.DiscusDistance = 4;
        gm.MinimumDiscusSize = 1f; gm.MaximumDiscusSize = 2f;
        gm.MinimumCameraFOV = 40; gm.MaximumCameraFOV = 80;
        gm.MaximumScoreVariation = 600;
        // The angle values shrink from Easy (40) to Hard (10), and each difficulty's attack delay
        // range is shorter than the one before.
        gm.AngleDiffEasy = 40; gm.AngleDiffNormal = 25; gm.AngleDiffHard = 10;
        gm.AttackDelayMinEasy = 1f; gm.AttackDelayMaxEasy = 2f;
        gm.AttackDelayMinNormal = 0.7f; gm.AttackDelayMaxNormal = 1.4f;
        gm.AttackDelayMinHard = 0.4f; gm.AttackDelayMaxHard = 0.9f;
        gm.VideoAdsEndScore = 300;

        var colors = Go("ColorData").AddComponent<ColorData>();
        colors.ColorList = new List<Color> { Color.red, Color.green, Color.blue, Color.yellow, new Color(1, 0, 1), new Color(0, 1, 1) };
        // Each HDR colour is its base colour doubled, added in the same order, so index i of both
        // lists forms one pair.
        foreach (var c in colors.ColorList) colors.HDRColorList.Add(c * 2);
        colors.FoodColorDatas = new[] { new Color(1, 0.5f, 0.5f), new Color(0.5f, 1, 0.5f), new Color(0.5f, 0.5f, 1), new Color(1, 1, 0.5f) };
        gm.ColorData = colors;

        var stage = Go("StageManager").AddComponent<StageManager>();
        // The arena sprite renderer is scaled 30 x 30 and drawn with a new material on the
        // Sprites/Default shader.
        stage.panel = Add<SpriteRenderer>("Arena", stage.transform, false);
        stage.panel.transform.localScale = new Vector3(30, 30, 1);
        stage.panel.sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        stage.MaxFood = 60; stage.MaxMonster = 8;
        stage.MoveSpeed = 3; stage.BoosterSpeed = 6;

        // The character is built with no parent and left inactive, and the stage holds it.
        // PrintScreen reads its active flag to tell whether a round is being shown.
        var character = BuildUnit<UnitCharacter>("Character", null);
        character.cameraEffect = cameraEffect;
        character.gameObject.SetActive(false);
        stage.Character = character;

        var spawn = Go("SpawnManager").AddComponent<SpawnManager>();
        spawn.FoodPool = Add<EasyObjectPool>("FoodPool", spawn.transform, false);
        spawn.FoodPool.poolName = "Food";
        // The food prefab is a child of its pool and left inactive. Its collider has radius 0.5 in
        // local units, which is 0.15 after the 0.3 scale.
        var food = Go("Food", spawn.FoodPool.transform);
        food.layer = LayerMask.NameToLayer("Food");
        food.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        var foodComponent = food.AddComponent<Food>();
        foodComponent.SpriteRenderer = food.AddComponent<SpriteRenderer>();
        food.AddComponent<CircleCollider2D>().radius = 0.5f;
        food.SetActive(false);
        spawn.FoodPool.prefab = food;
        spawn.MonsterPool = Add<EasyObjectPool>("MonsterPool", spawn.transform, false);
        spawn.MonsterPool.poolName = "Monster";
        // Monsters use the same unit builder as the character and become the monster pool's
        // inactive prefab.
        var monster = BuildUnit<UnitMonster>("Monster", spawn.MonsterPool.transform);
        monster.gameObject.SetActive(false);
        spawn.MonsterPool.prefab = monster.gameObject;

        var ads = Go("AdsManager").AddComponent<AdsManager>();
        ads.AdmobAds = ads.gameObject.AddComponent<AdmobAds>();
        ads.UnityAds = ads.gameObject.AddComponent<UnityAds>();
        ads.AppLovinAds = ads.gameObject.AddComponent<AppLovinAds>();

        var iap = Go("IAPManager").AddComponent<IAPManager>();
        iap.purchaser = iap.gameObject.AddComponent<Purchaser>();
        Go("GameCenter").AddComponent<GameCenter>();
        // The EventSystem created here is the EventSystem.current that Program's pointer events
        // are built with.
        Go("EventSystem").AddComponent<EventSystem>();

        // One canvas holds the lobby, the stage and the end screen; BuildStage and BuildEnd leave
        // their screens inactive.
        var ui = Go("Canvas", null, true).AddComponent<UIManager>();
        ui.SpriteAtlas = new SpriteAtlas();
        ui.Lobby = BuildLobby(ui.transform);
        ui.Stage = BuildStage(ui.transform, ui.SpriteAtlas);
        ui.End = BuildEnd(ui.transform);
    }

    /// <summary>One builder for the Character and the Monster prefab.</summary>
    static T BuildUnit<T>(string name, Transform parent) where T : BaseUnit
    {
        // The unit's root and its main collider sit on the Unit layer.
        var root = Go(name, parent);
        root.layer = LayerMask.NameToLayer("Unit");
        var unit = root.AddComponent<T>();
        unit.UnitCollider = root.AddComponent<CircleCollider2D>();
        // The root and the follow collider each carry a TossCollision whose component points back
        // at the unit.
        root.AddComponent<TossCollision>().component = unit;

        // The FollowColider layer collides only with Food, through a radius-1.5 circle.
        var follow = Go("FollowColider", root.transform);
        follow.layer = LayerMask.NameToLayer("FollowColider");
        follow.AddComponent<CircleCollider2D>().radius = 1.5f;
        follow.AddComponent<TossCollision>().component = unit;

        unit.model = Go("Model", root.transform).transform;
        unit.spriteRenderer = unit.model.gameObject.AddComponent<SpriteRenderer>();
        unit.spriteEffect = unit.model.gameObject.AddComponent<SpriteGlowEffect>();

        unit.trail = Add<TrailRenderer>("Trail", root.transform, false);
        unit.trail.sharedMaterial = new Material(Shader.Find("Trail/Outline"));
        // subTrails is an empty array, not null.
        unit.subTrails = new TrailRenderer[0];

        unit.textMesh = Add<TextMesh>("NickName", root.transform, false);
        unit.textMesh.transform.localPosition = new Vector3(0, -0.8f, 0);
        unit.textMesh.gameObject.AddComponent<Billboard>();

        var arrow = Add<SpriteGlowEffect>("LeaderArrow", root.transform, false);
        arrow.transform.localPosition = new Vector3(0, 1.2f, 0);
        arrow.gameObject.AddComponent<SpriteRenderer>();
        // The leader arrow is the only entry in subSpriteEffecs.
        unit.subSpriteEffecs = new[] { arrow };

        unit.rotateBone = Go("RotateBone", root.transform).transform;
        // The discus hangs 0.33 above the RotateBone, so it turns with the bone.
        var discus = Add<Discus>("Discus", unit.rotateBone, false);
        discus.transform.localPosition = new Vector3(0, 0.33f, 0);
        var sprite = Go("DiscusSprite", discus.transform);
        // Only the discus sprite sits on the Discus layer, which collides with units. Its
        // TossCollision points at the discus, not at the unit.
        sprite.layer = LayerMask.NameToLayer("Discus");
        discus.SpriteGlow = sprite.AddComponent<SpriteGlowEffect>();
        discus.SpriteRenderer = sprite.AddComponent<SpriteRenderer>();
        discus.collider2D = sprite.AddComponent<CircleCollider2D>();
        sprite.AddComponent<TossCollision>().component = discus;
        unit.Discus = discus;
        return unit;
    }

    /// <summary>
    /// Every page built here starts inactive and one screen height (1280) below the centre.
    /// </summary>
    static T Page<T>(string name, Transform parent) where T : UILobbyPage
    {
        var page = Add<T>(name, parent);
        page.transform.localPosition = new Vector3(0, -1280, 0);
        page.gameObject.SetActive(false);
        return page;
    }

    /// <summary>
    /// A "button" here is a UI object with a child Text and no Image, so On counts it as on screen
    /// whenever it is active.
    /// </summary>
    static GameObject Button(string name, Transform parent, string label)
    {
        var go = Go(name, parent, true);
        Label("Label", go.transform, label);
        return go;
    }

    static UILobby BuildLobby(Transform canvas)
    {
        var lobby = Add<UILobby>("Lobby", canvas);
        // The title page is not built through Page, so it stays active at the origin while the
        // other pages start hidden.
        var title = Add<UILobbyTitlePage>("TitlePage", lobby.transform);
        lobby.TitlePage = title;
        title.InputName = Add<InputField>("NickName", title.transform);
        title.TextBestScore = Label("BestScore", title.transform);
        title.TextBestKill = Label("BestKill", title.transform);
        title.TextLastScore = Label("LastScore", title.transform);
        title.TextLastKill = Label("LastKill", title.transform);
        lobby.GoRate = Button("Rate", title.transform, "Rate us");

        lobby.SkinPage = Page<UILobbySkinPage>("SkinPage", lobby.transform);
        // Thirty skin frames, so "buy", "equip" and "adskin" accept 1 to 30.
        lobby.SkinPage.Frames = new UISkinFrame[30];
        for (int i = 0; i < 30; i++)
        {
            var frame = Add<UISkinFrame>("Skin" + (i + 1), lobby.SkinPage.transform);
            frame.ImageSkin = Add<Image>("Image", frame.transform);
            frame.TextPrice = Label("Price", frame.transform);
            frame.GoButtonBuy = Button("Buy", frame.transform, "Buy");
            frame.GoButtonEquip = Button("Equip", frame.transform, "Equip");
            frame.GoButtonCheck = Button("Check", frame.transform, "Check");
            frame.GoButtonAds = Button("Ads", frame.transform, "Ads");
            lobby.SkinPage.Frames[i] = frame;
        }

        lobby.GoldPage = Page<UILobbyGoldPage>("GoldPage", lobby.transform);
        // Three gold frames, matching Program's pack numbers 1 to 3.
        lobby.GoldPage.Frames = new UIGoldFrame[3];
        for (int i = 0; i < 3; i++)
        {
            var frame = Add<UIGoldFrame>("Pack" + (i + 1), lobby.GoldPage.transform);
            frame.ImageSprite = Add<Image>("Image", frame.transform);
            frame.TextRewardCoin = Label("RewardCoin", frame.transform);
            // Price shows "-" until something writes a price.
            frame.TextPrice = Label("Price", frame.transform, "-");
            lobby.GoldPage.Frames[i] = frame;
        }

        var option = Page<UILobbyOptionPage>("OptionPage", lobby.transform);
        lobby.OptionPage = option;
        option.ImageBG = Add<Image>("Background", option.transform);
        option.ToggleBGMOn = Add<Toggle>("BGMOn", option.transform);
        option.ToggleBGMOff = Add<Toggle>("BGMOff", option.transform);
        option.ToggleSFXOn = Add<Toggle>("SFXOn", option.transform);
        option.ToggleSFXOff = Add<Toggle>("SFXOff", option.transform);
        option.ImageSaveFrame = Add<Image>("CloudSave", option.transform);
        option.ImageLoadFrame = Add<Image>("CloudLoad", option.transform);

        lobby.TextGold = Label("Gold", lobby.transform, "0");
        return lobby;
    }

    /// <summary>
    /// The stage screen starts inactive.
    /// </summary>
    static UIStage BuildStage(Transform canvas, SpriteAtlas atlas)
    {
        var stage = Add<UIStage>("Stage", canvas);
        stage.gameObject.SetActive(false);
        // The CanvasScaler is added to the canvas itself, not to the stage object.
        stage.Scaler = canvas.gameObject.AddComponent<CanvasScaler>();
        stage.Scaler.referenceResolution = new Vector2(720, 1280);
        stage.MyScoreBoard = Add<UIMyScoreBoard>("MyScore", stage.transform);
        stage.MyScoreBoard.TextRank = Label("Rank", stage.MyScoreBoard.transform);
        stage.MyScoreBoard.TextKill = Label("Kill", stage.MyScoreBoard.transform);
        stage.MyScoreBoard.TextScore = Label("Score", stage.MyScoreBoard.transform);
        stage.ScoreBoard = Add<UIScoreBoard>("ScoreBoard", stage.transform);
        stage.ScoreBoard.TextName = new Text[5];
        stage.ScoreBoard.TextScore = new Text[5];
        for (int i = 0; i < 5; i++)
        {
            stage.ScoreBoard.TextName[i] = Label("Name" + (i + 1), stage.ScoreBoard.transform);
            stage.ScoreBoard.TextScore[i] = Label("Score" + (i + 1), stage.ScoreBoard.transform);
        }
        stage.Controller = Add<Controller>("Controller", stage.transform);
        stage.ImageController = Add<Image>("Stick", stage.transform);
        stage.ImageStickController = Add<Image>("StickKnob", stage.transform);
        // Both joystick images start inactive.
        stage.ImageController.gameObject.SetActive(false);
        stage.ImageStickController.gameObject.SetActive(false);
        stage.ImageDiscus = Add<Image>("DiscusButton", stage.transform);
        stage.ImageDiscus.sprite = atlas.GetSprite("iconmonstr-crosshair");
        stage.SliderBooster = Add<Slider>("Booster", stage.transform);
        // The booster slider starts full, at 1.
        stage.SliderBooster.value = 1;
        return stage;
    }

    /// <summary>
    /// The end screen starts inactive.
    /// </summary>
    static UIEnd BuildEnd(Transform canvas)
    {
        var end = Add<UIEnd>("End", canvas);
        end.gameObject.SetActive(false);
        end.TextCoin = Label("Coin", end.transform);
        end.TextKill = Label("Kill", end.transform);
        end.TextScroe = Label("Score", end.transform);
        end.TextKillCoin = Label("KillCoin", end.transform);
        end.TextScroeCoin = Label("ScoreCoin", end.transform);
        end.TextTotalCoin = Label("TotalCoin", end.transform);
        return end;
    }
}
