/*
 * Builds the battle scene in code when it wakes: a camera, sound, the central server and its
 * soldier spawner, two rows of towers, a floating-text canvas, the player UI with store, console
 * and debug controls, and a pet. Templates for units, bullets, effects and UI pieces are made
 * under a disabled Prefabs root and handed to the scripts' public fields. Node, Picture, Panel,
 * Label and Circle make single pieces; Hero, Soldier, Bullet, Tower and Bar assemble units from
 * them. Awake must assign prefabs before any template is made. Store and Controls run after the
 * UIManager exists because they parent panels to it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 对战场景：创建 Unity 场景和预制体里的物体，并设置脚本读取的字段。图片和声音都是空白占位
/// </summary>
public class Game : MonoBehaviour
{
    /// <summary>
    /// Dropdown entries follow this order, so the selected index follows it too. roles[0] is the
    /// caption shown at start, and each name also becomes its option's sprite name through Art.
    /// </summary>
    private static readonly string[] roles = { "无双剑姬", "无极剑圣", "洛克萨斯之手", "寒冰射手", "德邦总管", "德玛西亚之力" };

    /// <summary>
    /// Set first in Awake. Hero, Soldier, Bullet, Store and Controls all parent templates to it, so
    /// none of them may run before Awake assigns it.
    /// </summary>
    private Transform prefabs; //预制体（不激活，只有克隆体运行）

    void Awake()
    {
        prefabs = new GameObject("Prefabs").transform;
        // Deactivated before anything is added, so every template parented here is inactive in
        // hierarchy from the moment it is made.
        prefabs.gameObject.SetActive(false);

        GameObject server = new GameObject("CentralServer");
        GameObject cameraObject = new GameObject("MainCamera");
        // The MainCamera tag is what Camera.main finds, and Program's mouse command uses
        // Camera.main to turn world points into pixels.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        // At z -10 it sees the sprites at z 0. Orthographic size 5 makes the view 10 world units
        // tall.
        cameraObject.AddComponent<Camera>().orthographicSize = 5;
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // Arrays of 19, 8, 5 and 7 clips, named ui0 to ui18, attack0 to attack7, steam0 to steam4
        // and ex0 to ex6.
        soundManager.audioClips = Clips("ui", 19);
        soundManager.attackSound = Clips("attack", 8);
        soundManager.steamSound = Clips("steam", 5);
        soundManager.exSound = Clips("ex", 7);

        // 预制体
        GameObject hit = Picture("AttackHit", prefabs, 0, 0);
        hit.AddComponent<AttackHIt>();
        GameObject hero = Hero(hit);
        // Soldier bullets get no hit animation; both tower bullets share one HitAni template.
        GameObject soldierBullet = Bullet("SoldierButtle", null);
        GameObject hitAni = Picture("HitAni", prefabs, 0, 0);
        hitAni.AddComponent<HitAni>();
        GameObject buttleBlue = Bullet("ButtleBlue", hitAni);
        GameObject buttleRed = Bullet("ButtleRed", hitAni);
        GameObject laser = Picture("Laser", prefabs, 0, 0);
        laser.transform.localScale = new Vector3(0.5f, 0.05f, 1);
        GameObject warning = Picture("WarningImage", prefabs, 0, 0);
        warning.AddComponent<WarningImage>();

        CentralServer central = server.AddComponent<CentralServer>();
        // Every template assigned to the central server in this block sits under the disabled
        // root, except MousePoint.
        central.playerPrecast = hero;
        central.soldierBlue = Soldier("SoldierBlue", soldierBullet);
        central.soldierRed = Soldier("SoldierRed", soldierBullet);
        central.hitobj = hit;
        central.danceOfTheBattle = Picture("DanceoftheBattle", prefabs, 0, 0);
        DanceoftheBattle dance = central.danceOfTheBattle.AddComponent<DanceoftheBattle>();
        // A trigger of radius 2; the four arrow sprites sit one unit from its centre, one in each
        // direction.
        Circle(central.danceOfTheBattle, 2, true);
        dance.up = Picture("Up", dance.transform, 0, 1);
        dance.down = Picture("Down", dance.transform, 0, -1);
        dance.left = Picture("Left", dance.transform, -1, 0);
        dance.right = Picture("Right", dance.transform, 1, 0);
        central.swordqueen = Picture("IconSwordQueen", prefabs, 0, 0);
        central.blademaster = Picture("IconBladeMaster", prefabs, 0, 0);
        central.dles = Picture("IconDles", prefabs, 0, 0);
        central.athey = Picture("IconAthey", prefabs, 0, 0);
        central.zhaoxin = Picture("IconZhaoxin", prefabs, 0, 0);
        central.geran = Picture("IconGeran", prefabs, 0, 0);
        central.edgeRed = Picture("EdgeRed", prefabs, 0, 0);
        central.edgeOnself = Picture("EdgeOnself", prefabs, 0, 0);
        central.soldierEdgeBlue = Picture("SoldierEdgeBlue", prefabs, 0, 0);
        central.soldierEdgeRed = Picture("SoldierEdgeRed", prefabs, 0, 0);
        central.testSkill = Picture("Blade", prefabs, 0, 0);
        central.testSkill.AddComponent<Skills>().hitobj = hit;
        Circle(central.testSkill, 0.3f, true);
        central.iso = Picture("Afterimage", prefabs, 0, 0);
        central.magicButtle = Picture("MagicButtle", prefabs, 0, 0);
        central.magicButtle.GetComponent<SpriteRenderer>().color = new Color(0.6f, 0.4f, 1, 1);
        // No sprite, only a trigger of radius 4.
        central.magicRadar = new GameObject("MagicRadar");
        central.magicRadar.transform.SetParent(prefabs, false);
        central.magicRadar.AddComponent<MagicButtleControl>();
        Circle(central.magicRadar, 4, true);
        central.radiaSkillClli = Picture("SkillRadiaCll", prefabs, 0, 0);
        central.radiaSkillClli.AddComponent<SkillRadiaCll>().circle = Picture("ShockWave", prefabs, 0, 0);
        // AniBoom goes under the ShockWave template, not under SkillRadiaCll itself.
        Picture("AniBoom", central.radiaSkillClli.GetComponent<SkillRadiaCll>().circle.transform, 0, 0);
        Circle(central.radiaSkillClli, 1.5f, true);
        central.qEffect = Picture("QEffect", prefabs, 0, 0);
        central.qEffect.AddComponent<AddQEffect>();
        central.skillC = new GameObject("SkillC");
        central.skillC.transform.SetParent(prefabs, false);
        central.skillC.AddComponent<TestCSkill>().sword = Picture("Sword", prefabs, 0, 0);
        // The same 46 by 46 size as the skill slots below, with a 60% black tint; its Text child
        // starts empty.
        central.coolingIcon = Panel("CoolingIcon", prefabs, 0, 0, 46, 46);
        central.coolingIcon.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
        central.coolingIcon.AddComponent<CoolingIcon>().texts = Label("Text", central.coolingIcon.transform, 0, 0, "");
        // A null parent puts MousePoint at the scene root, so unlike the templates it is active
        // from the first frame.
        central.mousePositionSprite = Picture("MousePoint", null, 0, 0);

        Movements movements = server.AddComponent<Movements>();
        // Movements shares the CentralServer object. Its Q template is a trigger of radius 3 with
        // a Lightning sprite.
        movements.skill_q = new GameObject("Skill_Q");
        movements.skill_q.transform.SetParent(prefabs, false);
        Skill_Q q = movements.skill_q.AddComponent<Skill_Q>();
        Circle(q.gameObject, 3, true);
        q.hitobj = hit;
        q.q1 = Picture("Lightning", prefabs, 0, 0);

        // 防御塔
        central.RedDT = new List<GameObject>();
        // Index i gives tower RedDT{i} at (redX[i], redY[i]) with ID -(i+1). So i = 4 gives RedDT4
        // at (17, 2) with ID -5, and i = 5 gives RedDT5 at (17, -2) with ID -6.
        float[] redX = { 5, 8, 11, 14, 17, 17, 20 };
        float[] redY = { 0, 0, 0, 0, 2, -2, 0 };
        for (int i = 0; i < redX.Length; i++)
        {
            // Red IDs run from -1 to -7, so blue IDs start at -8 to keep all twelve distinct.
            central.RedDT.Add(Tower("RedDT", i, -(i + 1), redX[i], redY[i], buttleBlue, buttleRed, laser, warning));
        }
        central.BlueDT = new List<GameObject>();
        // Blue towers sit on y 0 from x -5 to -20, as BlueDT0 to BlueDT4 with IDs -8 to -12.
        float[] blueX = { -5, -8, -11, -14, -20 };
        for (int i = 0; i < blueX.Length; i++)
        {
            central.BlueDT.Add(Tower("BlueDT", i, -(i + 8), blueX[i], 0, buttleBlue, buttleRed, laser, warning));
        }
        // One base position, at (-18, 0), between the last blue tower and the blue spawn point.
        central.tenPlayerPosition = new List<Transform> { new GameObject("BlueBase").transform };
        central.tenPlayerPosition[0].position = new Vector3(-18, 0, 0);

        SoldierFactory factory = server.AddComponent<SoldierFactory>();
        factory.centralServer = central;
        // Spawn points sit at x -16 for blue and x 18 for red, both on the lane at y 0.
        factory.blueSoldierPoint = new GameObject("BlueSoldierPoint").transform;
        factory.blueSoldierPoint.position = new Vector3(-16, 0, 0);
        factory.RedSoldierPoint = new GameObject("RedSoldierPoint").transform;
        factory.RedSoldierPoint.position = new Vector3(18, 0, 0);

        // 飘字
        GameObject canvas = new GameObject("Canvas");
        // World space, so text on this canvas is placed in world units.
        canvas.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        TextControl texts = canvas.AddComponent<TextControl>();
        texts.textPrecast = new GameObject("DamageText");
        texts.textPrecast.transform.SetParent(prefabs, false);
        texts.textPrecast.AddComponent<RectTransform>();
        texts.textPrecast.AddComponent<Text>();
        texts.textPrecast.AddComponent<Texts>();
        texts.textss = new GameObject("CritNumber");
        texts.textss.transform.SetParent(prefabs, false);
        texts.textss.AddComponent<CritNumberControl>();
        // sprites[i] is the sprite for digit i. CritNumber gets ten disabled Image children named
        // 0 to 9, 0.6 apart, with child i at x = 0.6·i (digit 3 at 1.8).
        texts.sprites = new Sprite[10];
        for (int i = 0; i < 10; i++)
        {
            texts.sprites[i] = Art("digit" + i);
            Panel(i.ToString(), texts.textss.transform, i * 0.6f, 0, 0.6f, 0.8f).GetComponent<Image>().enabled = false;
        }

        // 界面
        GameObject ui = new GameObject("PlayerUI");
        // A 1280 by 720 area, matching the first screen option; the child positions below are
        // pixels within it.
        ui.AddComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        ui.AddComponent<Canvas>();
        ui.AddComponent<GraphicRaycaster>();
        UIManager manager = ui.AddComponent<UIManager>();
        manager.soundManager = sound;
        manager.abilityValues = new List<GameObject>();
        for (int i = 0; i < 8; i++)
        {
            // Eight labels at x 20, from y 220 down in steps of 20, so Ability7 sits at y 80.
            manager.abilityValues.Add(Label("Ability" + i, ui.transform, 20, 220 - i * 20, "").gameObject);
        }
        manager.skills = new List<GameObject>();
        for (int i = 0; i < 7; i++)
        {
            // Seven 46-pixel slots 50 apart, from x 420 to 720 at y 40.
            manager.skills.Add(Panel("Skill" + i, ui.transform, 420 + i * 50, 40, 46, 46));
        }
        manager.items = new List<GameObject>();
        manager.sixText = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            // Six item slots from x 820 to 1070. Each gets a hidden Count label at (15, -15)
            // inside it, and items[i] pairs with sixText[i].
            manager.items.Add(Panel("Item" + i, ui.transform, 820 + i * 50, 40, 46, 46));
            manager.sixText.Add(Label("Count", manager.items[i].transform, 15, -15, "").gameObject);
            manager.sixText[i].SetActive(false);
        }
        // Starts empty.
        manager.itemButtonPool = new List<GameObject>();
        manager.goldText = Label("Gold", ui.transform, 1160, 40, "0").gameObject;
        manager.levelText = Label("Level", ui.transform, 380, 40, "0").gameObject;
        // HPBase and HP share the same 300 by 16 rect at (640, 90), with HP tinted green. MP sits
        // 18 pixels below, and HPText takes the same spot as HP.
        manager.baseWidth = Panel("HPBase", ui.transform, 640, 90, 300, 16);
        manager.playersHP = Panel("HP", ui.transform, 640, 90, 300, 16);
        manager.playersHP.GetComponent<Image>().color = Color.green;
        manager.playersMP = Panel("MP", ui.transform, 640, 72, 300, 16);
        manager.playersMP.GetComponent<Image>().color = Color.blue;
        manager.playerHPText = Label("HPText", ui.transform, 640, 90, "").gameObject;
        manager.playerrecordBar = Panel("RecordBar", ui.transform, 640, 400, 600, 300);
        manager.playerrecordBar.SetActive(false);
        manager.iconmoveing = Panel("IconMoving", ui.transform, 0, 0, 46, 46);
        manager.iconmoveing.SetActive(false);
        manager.bufficon1 = Node("BuffIcon1", ui.transform, 420, 100);
        manager.bufficon2 = Node("BuffIcon2", ui.transform, 450, 100);
        // SkillLibrary gets its own root object. Store fills its templates, so it must exist
        // before that call.
        SkillLibrary library = new GameObject("SkillLibrary").AddComponent<SkillLibrary>();
        library.uibars = ui;
        library.canvas = canvas;
        Store(manager, library);

        GameObject fps = Label("FPSText", ui.transform, 60, 700, "").gameObject;
        central.gameObjectText = fps;
        central.playerUIBar = ui;
        central.skillLibrary = library.gameObject;

        // 选择英雄
        GameObject dropdown = Panel("RoleDropdown", ui.transform, 640, 600, 200, 30);
        Dropdown roleList = dropdown.AddComponent<Dropdown>();
        foreach (string role in roles)
        {
            roleList.options.Add(new Dropdown.OptionData(role, Art(role)));
        }
        roleList.captionText = Label("Label", dropdown.transform, 0, 0, roles[0]);
        central.selectedRoldValue = roleList.captionText.gameObject;
        central.UpdateSelectedOfRole(); //未改动下拉框时，创建的英雄就是它显示的那个
        GameObject roleImage = Panel("RoleImage", ui.transform, 640, 500, 120, 120);
        SwitchImage switchImage = roleImage.AddComponent<SwitchImage>();
        switchImage.dropdown = dropdown;
        // Both listeners drop the new index. They run in the order they are added, so the central
        // server is updated before the image.
        roleList.onValueChanged.AddListener(n => central.UpdateSelectedOfRole());
        roleList.onValueChanged.AddListener(n => switchImage.UpdateImage());
        GameObject events = new GameObject("EventSystem");
        // Unity routes pointer and keyboard UI events through an EventSystem with an input module.
        events.AddComponent<EventSystem>();
        events.AddComponent<StandaloneInputModule>();

        CameraControl cameraControl = cameraObject.AddComponent<CameraControl>();
        cameraControl.centralServer = server;
        cameraControl.showtext = canvas;
        cameraControl.audioManager = sound;
        cameraControl.displayDirection = Picture("DisplayDirection", null, 0, 0);
        cameraControl.rec = Picture("MapRect", cameraObject.transform, 0, 0); //小地图上的主相机视野框，随主相机移动
        // Local z 10 under a camera at z -10 places the frame at world z 0, alongside the sprites.
        cameraControl.rec.transform.localPosition = new Vector3(0, 0, 10);
        // Runs last, because it needs the CameraControl and UIManager made above.
        Controls(central, cameraControl, manager, soundManager);
    }

    // 小地图、分辨率、速度滑条、控制台、作弊码、技能说明和宠物
    void Controls(CentralServer central, CameraControl cameraControl, UIManager manager, SoundManager soundManager)
    {
        // A second camera at the same spot with size 22, so its view is 44 world units tall,
        // against 10 for the main camera.
        GameObject map = new GameObject("MapCamera");
        map.transform.position = new Vector3(0, 0, -10);
        map.AddComponent<Camera>().orthographicSize = 22;
        map.AddComponent<MapCamera>();

        GameObject screens = Panel("ScreenDropdown", manager.transform, 1160, 700, 160, 30);
        Dropdown screenList = screens.AddComponent<Dropdown>();
        // Option text has the form "W X H". The caption starts on the first option and is handed
        // to CameraControl as setScreeds; the listener ignores the index.
        foreach (string size in new[] { "1280 X 720", "800 X 600", "1024 X 768", "1366 X 768", "2560 X 1600", "1920 X 1080", "1600 X 900", "800 X 450" })
        {
            screenList.options.Add(new Dropdown.OptionData(size, null));
        }
        screenList.captionText = Label("Label", screens.transform, 0, 0, "1280 X 720");
        cameraControl.setScreeds = screenList.captionText.gameObject;
        screenList.onValueChanged.AddListener(n => cameraControl.SetScreen());

        // Both sliders are made, wired and hidden, and each listener drops the slider value. CMD
        // below gets the same two objects.
        central.attackcontrol = Panel("AttackSpeed", manager.transform, 1100, 300, 200, 20);
        central.attackcontrol.AddComponent<Slider>().onValueChanged.AddListener(v => central.setAttackSpeeds());
        central.attackcontrol.SetActive(false);
        central.movementcontrol = Panel("MovementSpeed", manager.transform, 1100, 260, 200, 20);
        central.movementcontrol.AddComponent<Slider>().onValueChanged.AddListener(v => central.SetMovementSpeed());
        central.movementcontrol.SetActive(false);

        GameObject console = Panel("Cmd", manager.transform, 640, 200, 600, 30);
        // The console strip is fully transparent; its Input panel, with an empty Text label,
        // starts hidden.
        console.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        CmdControl cmdControl = console.AddComponent<CmdControl>();
        cmdControl.sever = central;
        cmdControl.inputText = Panel("Input", console.transform, 0, 0, 600, 30);
        Label("Text", cmdControl.inputText.transform, 0, 0, "");
        cmdControl.inputText.SetActive(false);

        // CMD lives on its own root object and holds the two sliders plus a hidden TestGun at the
        // scene root. TestGun's bullet template sits under the disabled root.
        CMD cheats = new GameObject("CMD").AddComponent<CMD>();
        cheats.testAttackSpeed = central.attackcontrol;
        cheats.testMovementSpeed = central.movementcontrol;
        cheats.testGun = Picture("TestGun", null, 0, 0);
        cheats.testGun.SetActive(false);
        ToAngles gun = cheats.testGun.AddComponent<ToAngles>();
        gun.soundManager = soundManager;
        gun.testBullet = Picture("TestBullet", prefabs, 0, 0);
        gun.testBullet.AddComponent<TestBullet>();

        GameObject describe = Panel("AbilityDescribe", manager.transform, 0, 0, 200, 60);
        describe.SetActive(false);
        AbilityDescribe abilityDescribe = describe.AddComponent<AbilityDescribe>();
        // ToArray copies the eight ability labels as they are now; items added to abilityValues
        // later do not reach the describe panel.
        abilityDescribe.icons = manager.abilityValues.ToArray();
        abilityDescribe.text = Label("Text", describe.transform, 0, 0, "").gameObject;
        abilityDescribe.CameraControl = cameraControl;

        // 宠物：外层跟随英雄，子图片按移动方向转向
        DragonRotate dragon = Node("Dragon", null, -20, 2).AddComponent<DragonRotate>();
        dragon.server = central;
        // Only the outer Dragon sets b. The inner DragonImage has its own DragonRotate with b left
        // as that class sets it, and both components get the server.
        dragon.b = true;
        Picture("DragonImage", dragon.transform, 0, 0).AddComponent<DragonRotate>().server = central;
    }

    // 商店面板、物品图标和物品技能
    void Store(UIManager manager, SkillLibrary library)
    {
        // A hidden 700 by 500 store panel. The item bar, price text and grid button templates go
        // under the disabled root; the remaining pieces go under the panel.
        manager.storeBar = Panel("Store", manager.transform, 640, 400, 700, 500);
        manager.storeBar.SetActive(false);
        DragImage store = manager.storeBar.AddComponent<DragImage>();
        store.playerUI = manager.gameObject;
        Transform panel = store.transform;
        store.itemPos = Node("ItemPos", panel, -300, 200);
        store.itembar = Panel("ItemBar", prefabs, 0, 0, 46, 46);
        store.itemtext = Label("PriceText", prefabs, 0, 0, "").gameObject;
        store.gridButtons = Panel("GridButton", prefabs, 0, 0, 46, 46);
        store.gridButtons.AddComponent<StoreItemButton>();
        manager.itemsIcon = new List<GameObject>();
        // Sixteen icon panels under the disabled root. manager.itemsIcon and store.icons are the
        // same list object.
        for (int i = 0; i < 16; i++)
        {
            manager.itemsIcon.Add(Panel("Icon" + i, prefabs, 0, 0, 46, 46));
        }
        store.icons = manager.itemsIcon;
        store.iconsX = Panel("IconX", prefabs, 0, 0, 46, 46);
        store.itemClassBar = new List<GameObject>();
        foreach (string bar in new[] { "AllBar", "APBar", "ARBar", "MABar" })
        {
            // Four hidden category nodes at the panel centre, in the order All, AP, AR, MA.
            store.itemClassBar.Add(Node(bar, panel, 0, 0));
            store.itemClassBar[store.itemClassBar.Count - 1].SetActive(false);
        }
        store.sixText = new List<GameObject>();
        for (int i = 0; i < 6; i++)
        {
            // Six transparent slots from x -250 to 250 at y -200. Each has a StoreItemSix pointing
            // back to the store and a hidden Count label, and haveItemsGrid[i] pairs with
            // sixText[i].
            GameObject have = Panel("Have" + i, panel, -250 + i * 100, -200, 46, 46);
            have.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            have.AddComponent<StoreItemSix>().master = store;
            store.haveItemsGrid.Add(have);
            store.sixText.Add(Label("Count", have.transform, 15, -15, "").gameObject);
            store.sixText[i].SetActive(false);
        }
        store.buyButton = Panel("BuyButton", panel, 250, -120, 80, 30);
        store.toColorGrid = Panel("ToColorGrid", panel, 0, 0, 50, 50);
        store.htoColorGrid = Panel("HToColorGrid", panel, 0, 0, 50, 50);
        store.htoColorGrid.SetActive(false);
        store.selectednode = Panel("SelectedNode", panel, 0, 150, 60, 60);
        store.mosueEnterDescribes = Panel("Describe", panel, 0, 0, 250, 150);
        store.medText = Label("MedText", store.mosueEnterDescribes.transform, 0, 0, "").gameObject;
        store.mosueEnterDescribes.SetActive(false);
        // Nine nodes in three rows: one at the top (0, 150), three at y 50 and five at y -50. For
        // example, i = 4 gives Pyramid4 at (-200, -50).
        float[] x = { 0, -100, 0, 100, -200, -100, 0, 100, 200 };
        float[] y = { 150, 50, 50, 50, -50, -50, -50, -50, -50 };
        store.pyramid = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            store.pyramid[i] = Node("Pyramid" + i, panel, x[i], y[i]);
        }

        // The hydra wave is a trigger of radius 2.5, with a circle template scaled to 0.2 and a
        // boom template.
        library.radiaskills = Picture("HydraWave", prefabs, 0, 0);
        SkillRadiationCll wave = library.radiaskills.AddComponent<SkillRadiationCll>();
        Circle(wave.gameObject, 2.5f, true);
        wave.circle = Picture("HydraCircle", prefabs, 0, 0);
        wave.circle.transform.localScale = new Vector3(0.2f, 0.2f, 1);
        wave.circle.AddComponent<SkillRadiationImage>();
        wave.boom = Picture("HydraBoom", prefabs, 0, 0);
        // LifeBack has no sprite; its buff icon template is a 26 by 26 panel carrying
        // BuffsControl.
        library.lifeBack = new GameObject("LifeBack");
        library.lifeBack.transform.SetParent(prefabs, false);
        IncreaseVitality vitality = library.lifeBack.AddComponent<IncreaseVitality>();
        vitality.icon = Panel("BuffIcon", prefabs, 0, 0, 26, 26);
        vitality.icon.AddComponent<BuffsControl>();
    }

    GameObject Hero(GameObject hit)
    {
        // Tag Player and layer 10, the same layer soldiers use. The body is a solid circle of
        // radius 0.3 with a Rigidbody2D.
        GameObject hero = Picture("Player", prefabs, 0, 0);
        hero.tag = "Player";
        hero.layer = 10;
        Circle(hero, 0.3f, false);
        hero.AddComponent<Rigidbody2D>();
        Data data = hero.AddComponent<Data>();
        hero.AddComponent<PlayerAI>().hitobj = hit;
        GameObject direction = Node("Direction", hero.transform, 0, 0);
        // The arrow sits 0.49 above the Direction node, so turning Direction swings it around the
        // hero. Angel1 and Angel2 share that spot with their sprites turned off.
        SwordAnimation sword = Picture("DirectionAngleArrow", direction.transform, 0, 0.49f).AddComponent<SwordAnimation>();
        sword.effect = Node("Trail", sword.transform, 0, 0);
        sword.effect.AddComponent<TrailRenderer>();
        Picture("Angel1", direction.transform, 0, 0.49f).GetComponent<SpriteRenderer>().enabled = false;
        Picture("Angel2", direction.transform, 0, 0.49f).GetComponent<SpriteRenderer>().enabled = false;
        // The HP bar sits 0.6 above the hero and the power bar 0.5; both rely on Bar's children
        // being named Up and Back.
        data.hpBar = LifeBar(hero.transform, 0.6f);
        GameObject powerLine = Bar("PowerLine", hero.transform, 0.5f);
        PowerBarControl power = powerLine.AddComponent<PowerBarControl>();
        power.front = powerLine.transform.Find("Up").gameObject;
        power.back = powerLine.transform.Find("Back").gameObject;
        // An attack-range trigger of 1.2 with an empty target list. The mouse pick circle of 0.4
        // is a little larger than the body.
        GameObject range = Node("AttackDistance", hero.transform, 0, 0);
        range.AddComponent<PlayerRadar>().target = new List<GameObject>();
        Circle(range, 1.2f, true);
        InMouse(hero, 0.4f);
        return hero;
    }

    GameObject Soldier(string name, GameObject bullet)
    {
        // Body 0.25, attack radar trigger 3.5, pick circle 0.3. The life bar is made but not
        // stored, unlike the hero's.
        GameObject soldier = Picture(name, prefabs, 0, 0);
        soldier.tag = "Soldier";
        soldier.layer = 10;
        Circle(soldier, 0.25f, false);
        soldier.AddComponent<Rigidbody2D>();
        soldier.AddComponent<Data>();
        LifeBar(soldier.transform, 0.4f);
        GameObject radar = Node("AttackDistance", soldier.transform, 0, 0);
        radar.AddComponent<SoldierRadar>();
        Circle(radar, 3.5f, true);
        Picture("Cir", soldier.transform, 0, 0);
        Picture("Ani", soldier.transform, 0, 0);
        InMouse(soldier, 0.3f);
        // SoldierBehaviors is added last, once the radar it is given exists.
        SoldierBehaviors behaviors = soldier.AddComponent<SoldierBehaviors>();
        behaviors.buttle = bullet;
        behaviors.radar = radar;
        return soldier;
    }

    GameObject Bullet(string name, GameObject hitAni)
    {
        GameObject bullet = Picture(name, prefabs, 0, 0);
        bullet.AddComponent<Buttles>().hitAni = hitAni;
        // A trigger of radius 0.1.
        Circle(bullet, 0.1f, true);
        bullet.AddComponent<Rigidbody2D>(); //塔没有刚体，子弹要有才能碰到塔
        return bullet;
    }

    GameObject Tower(string tag, int n, int id, float x, float y, GameObject buttleBlue, GameObject buttleRed, GameObject laser, GameObject warning)
    {
        // A null parent puts towers at the scene root, so they are active from the start. The name
        // is the tag plus the index, for example RedDT3.
        GameObject tower = Picture(tag + n, null, x, y);
        tower.tag = tag;
        // Blue towers go on layer 11; red ones stay on the default layer 0.
        tower.layer = tag == "BlueDT" ? 11 : 0;
        // Solid body 0.6, radar 3.5, pick circle 0.7, life bar 0.9 above. Each tower gets both
        // bullet templates plus the shared laser and warning.
        Circle(tower, 0.6f, false);
        tower.AddComponent<Data>().ID = id;
        LifeBar(tower.transform, 0.9f);
        GameObject radar = Node("Radar", tower.transform, 0, 0);
        radar.AddComponent<Radar>();
        Circle(radar, 3.5f, true);
        InMouse(tower, 0.7f);
        Behaviors behaviors = tower.AddComponent<Behaviors>();
        behaviors.radarGameObject = radar;
        behaviors.buttlebule = buttleBlue;
        behaviors.buttlered = buttleRed;
        behaviors.lasers = laser;
        behaviors.warningImage = warning;
        return tower;
    }

    // 血条：Back 为背景，Up 为前景
    GameObject Bar(string name, Transform parent, float y)
    {
        // Both children are scaled to (1, 0.1, 1), so they form thin strips; Up is added after
        // Back.
        GameObject bar = Node(name, parent, 0, y);
        Picture("Back", bar.transform, 0, 0).transform.localScale = new Vector3(1, 0.1f, 1);
        Picture("Up", bar.transform, 0, 0).transform.localScale = new Vector3(1, 0.1f, 1);
        return bar;
    }

    GameObject LifeBar(Transform unit, float y)
    {
        GameObject hpLine = Bar("HPLine", unit, y);
        LIfeBarControl life = hpLine.AddComponent<LIfeBarControl>();
        // Find goes by child name, so renaming Up or Back in Bar breaks this lookup.
        life.front = hpLine.transform.Find("Up").gameObject;
        life.back = hpLine.transform.Find("Back").gameObject;
        return hpLine;
    }

    // 鼠标选取用的碰撞体
    void InMouse(GameObject unit, float radius)
    {
        // Every pick collider uses tag inMouse and layer 9, as a trigger circle sized for its
        // unit.
        GameObject inMouse = Node("inMouse", unit.transform, 0, 0);
        inMouse.tag = "inMouse";
        inMouse.layer = 9;
        Circle(inMouse, radius, true);
    }

    AudioClip[] Clips(string name, int count)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
        {
            // Each clip is a single mono sample at 44100 Hz, named with its index, for example
            // ui0.
            clips[i] = AudioClip.Create(name + i, 1, 1, 44100, false);
        }
        return clips;
    }

    // 空白占位图
    public static Sprite Art(string name)
    {
        // A 1×1 texture with the pivot at the bottom-left. The name is set so that Program's show
        // command prints it.
        Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    public static GameObject Node(string name, Transform parent, float x, float y)
    {
        GameObject node = new GameObject(name);
        // SetParent with false keeps local values, so the position set next is relative to the
        // parent. A null parent leaves the node at the scene root.
        node.transform.SetParent(parent, false);
        node.transform.localPosition = new Vector3(x, y, 0);
        return node;
    }

    public static GameObject Picture(string name, Transform parent, float x, float y)
    {
        GameObject picture = Node(name, parent, x, y);
        // The sprite takes the object's name.
        picture.AddComponent<SpriteRenderer>().sprite = Art(name);
        return picture;
    }

    public static CircleCollider2D Circle(GameObject owner, float radius, bool trigger)
    {
        // The radius is in the owner's local units. A trigger circle senses overlaps without
        // blocking movement.
        CircleCollider2D circle = owner.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
        return circle;
    }

    // 界面物体，位置以像素计
    public static GameObject Panel(string name, Transform parent, float x, float y, float width, float height)
    {
        GameObject panel = Node(name, parent, x, y);
        // Width and height go to sizeDelta, and the Image gets a sprite named after the panel.
        panel.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        panel.AddComponent<Image>().sprite = Art(name);
        return panel;
    }

    public static Text Label(string name, Transform parent, float x, float y, string text)
    {
        GameObject label = Node(name, parent, x, y);
        label.AddComponent<RectTransform>();
        // Labels get no size, and the text is set exactly as given, possibly empty.
        Text t = label.AddComponent<Text>();
        t.text = text;
        return t;
    }
}
