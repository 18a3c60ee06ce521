// The engine's part: builds in code what the Gameplay scene holds, one mission of two levels, with
// blank placeholders for art and sound.
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Holds the objects that Build makes and that Program drives afterwards; nothing in it runs by
/// itself.
/// </summary>
public class GameplayScene
{
    public GameSceneController sceneController;
    public LevelManager levelManager;
    public ActionCamera actionCamera;
    public InputControl inputControl;
    public FPSPlayer player;
    /// <summary>
    /// One target per level, at the same index as the level in mission.Level.
    /// </summary>
    public ShipEnemy[] targets = new ShipEnemy[2];
    /// <summary>
    /// One hostage per level, indexed like targets.
    /// </summary>
    public RoumerWalk[] hostages = new RoumerWalk[2];

    /// <summary>
    /// The position is in world space, not relative to the parent, so callers that want an offset
    /// from a parent add it themselves, as Enemy does. An object made inactive also hides its
    /// children, as with the HUD.
    /// </summary>
    public static GameObject Make(string name, Transform parent, Vector3 position, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Always made at the world origin; it is used where only the component matters, not the
    /// position.
    /// </summary>
    static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Make(name, parent, Vector3.zero, active).AddComponent<T>();
    }

    /// <summary>
    /// Only the name is set, and it is what identifies the sound when one is played.
    /// </summary>
    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// Each call varies only the step distance, time scale, bullet speed and field of view. The
    /// camera offset and bullet scale are the same for every stage.
    /// </summary>
    static ActionCamera.ActionCamSettings Stage(float stepDistance, float timeScale, float bulletSpeed, int fieldOfView)
    {
        return new ActionCamera.ActionCamSettings { Stepdistance = stepDistance, SteptimeScale = timeScale, BulletSpeed = bulletSpeed,
            FieldOfView = fieldOfView, StepCamDistance = new Vector3(0.3f, 0.2f, -1.5f), StepBulletScale = new Vector3(0.15f, 0.15f, 0.15f) };
    }

    // An enemy facing the player, with a hit sphere tagged EnemyBody on its body.
    public static ShipEnemy Enemy(string name, type kind, Transform parent, Vector3 position, Vector3 playerPosition)
    {
        GameObject go = Make(name, parent, position);
        // The target point uses the enemy's own height, so the enemy turns only around the
        // vertical axis and stays upright. For example, an enemy at (8, 0, 45) with the player at
        // the origin looks toward (0, 0, 0).
        go.transform.LookAt(new Vector3(playerPosition.x, position.y, playerPosition.z));
        go.AddComponent<Animator>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<AudioSource>();
        ShipEnemy enemy = go.AddComponent<ShipEnemy>();
        enemy.enemy_Type = kind;
        enemy.RandomTextures = false;
        enemy.AlertMotions = ShipEnemy.AlertBehaviour.OTHER;
        // The offset is turned by the enemy's rotation, so the muzzle sits 1.4 up and 0.6 ahead in
        // the direction the enemy faces. This step needs the LookAt above to have run first.
        enemy.Muzzle = Make("Muzzle", go.transform, go.transform.position + go.transform.rotation * new Vector3(0f, 1.4f, 0.6f));
        // This offset is not rotated, so the gun sits straight above the enemy's position
        // whichever way it faces.
        enemy.GunObject = Make("Gun", go.transform, position + new Vector3(0f, 1.2f, 0f));
        // The waypoints sit 3 m to either side along x. They are children of the level, not of the
        // enemy, so they stay put when the enemy walks.
        enemy.Waypoints = new Transform[] { Make(name + " waypoint 1", parent, position + new Vector3(3f, 0f, 0f)).transform,
            Make(name + " waypoint 2", parent, position + new Vector3(-3f, 0f, 0f)).transform };
        enemy.FireSound = Clip("gunshot");
        enemy.DeadSound = Clip("death cry");
        enemy.hitSounds = new AudioClip[] { Clip("hit") };
        enemy.AlertAnnouncings = new AudioClip[] { Clip("alert shout") };
        // The name "Body" matters, because Program finds the aim point with Find("Body"). The
        // EnemyBody tag is one of the two that InputControl.Fire treats as an enemy hit.
        GameObject body = Make("Body", go.transform, position + new Vector3(0f, 1f, 0f));
        body.tag = "EnemyBody";
        body.AddComponent<SphereCollider>();
        // Links the hit sphere back to the enemy it belongs to.
        body.AddComponent<HitPoint>()._Parent = enemy;
        return enemy;
    }

    // The level to play is LevelManager's selection, set before the scene loads.
    public static GameplayScene Build()
    {
        Frames.Clear();
        GameplayScene scene = new GameplayScene();
        // InputControl and UI_Aim store themselves on GameController.Instance in their Start, and
        // Program reads levelControl and inputContol from it later.
        GameController gameController = Add<GameController>("GameController", null);
        Add<IntegrationManager>("IntegrationManager", null);

        GameObject player = Make("Player", null, Vector3.zero);
        player.tag = "Player";
        scene.player = player.AddComponent<FPSPlayer>();
        player.AddComponent<SphereCollider>();
        GameObject mainCamera = Make("Main Camera", player.transform, new Vector3(0f, 0.8f, 0f));
        mainCamera.AddComponent<Camera>();
        GameObject weaponCamera = Make("Weapon Camera", player.transform, new Vector3(0f, 0.8f, 0f));
        weaponCamera.AddComponent<Camera>();
        // Both guns go to LevelManager at index 0 and 1, but only the sniper at index 0 gets a
        // WeaponBehavior.
        GameObject[] guns = { Make("Sniper", weaponCamera.transform, Vector3.zero), Make("Rifle", weaponCamera.transform, Vector3.zero) };
        gameController.weaponBehave = guns[0].AddComponent<WeaponBehavior>();

        Transform canvas = Make("Canvas", null, Vector3.zero).transform;
        // The HUD starts hidden, and the level timer text lives under it.
        GameObject hud = Make("HUD", canvas, Vector3.zero, false);
        Text timerText = Add<Text>("Timer", hud.transform);
        GameObject objectiveDialogue = Make("ObjectiveDialogue", canvas, Vector3.zero);
        objectiveDialogue.AddComponent<UIElementAnimationController>().enabled = false;
        AutoTyping typing = Add<AutoTyping>("ObjectiveText", objectiveDialogue.transform);
        // AutoTyping looks up a Text on its own object for every letter it types. Without this
        // component, typing the briefing would fail.
        typing.gameObject.AddComponent<Text>();
        // The same AutoTyping is shared with GameSceneController and LevelManager, so all three
        // write to and read one briefing text.
        gameController.A_Typing = typing;
        Add<UI_Aim>("Aim", canvas);

        GameSceneController gsc = scene.sceneController = Add<GameSceneController>("GameSceneController", null);
        gsc.ObjectiveDia = objectiveDialogue;
        gsc.UIHud = hud;
        // This dialogue and LevelComplete both start inactive. Program's loop watches activeSelf
        // on both to know when the level has ended.
        gsc.LevelFailedDia = Make("LevelFailed", canvas, Vector3.zero, false);
        gsc.levelfainedHintDetail = Add<Text>("Hint", gsc.LevelFailedDia.transform);
        gsc.levelComplete = Make("LevelComplete", canvas, Vector3.zero, false);
        gsc.goldText = Add<Text>("Gold", gsc.levelComplete.transform);
        gsc.scoreText = Add<Text>("Score", gsc.levelComplete.transform);
        gsc.headShotText = Add<Text>("HeadShot", gsc.levelComplete.transform);
        gsc.PauseDia = Make("Pause", canvas, Vector3.zero, false);
        gsc.pauseHintDetail = Add<Text>("Hint", gsc.PauseDia.transform);
        gsc.fovSlider = Add<Slider>("Zoom", hud.transform);
        gsc.SliderText = Add<Text>("ZoomText", hud.transform);
        gsc.autoTyping = typing;
        // Both audio sources are children of the scene controller. The clips after them are only
        // handed over, not attached to a source.
        gsc.GameplayMusic = Add<AudioSource>("GameplayMusic", gsc.transform);
        gsc.GameplayMusic.clip = Clip("gameplay music");
        gsc.gamePlaySounds = Add<AudioSource>("GameplaySounds", gsc.transform);
        gsc.buttonPressSound = Clip("button press");
        gsc.typingSound = Clip("typing");
        gsc.levelCompleteMusic = Clip("level complete music");
        gsc.LevelFailedMusic = Clip("level failed music");
        gsc.levelLoadFadeObj = Make("LevelLoadFade", null, Vector3.zero);
        gsc.levelLoadFadeObj.AddComponent<LevelLoadFade>();
        Frames.Prefab(gsc.levelLoadFadeObj);

        LevelManager lm = scene.levelManager = Add<LevelManager>("LevelManager", null);
        lm.MainCamera = mainCamera.transform;
        lm.Guns = guns;
        lm.levelObjectiveSpriteMain = Add<Image>("ObjectiveImage", objectiveDialogue.transform).gameObject;
        lm.objectiveTitle = Add<Text>("ObjectiveTitle", objectiveDialogue.transform);
        lm.autoTyping = typing;
        lm.objectiveCamera = Add<Camera>("Objective Camera", null, false).transform;
        lm.weaponCamera = weaponCamera;
        // LevelManager gets the same fade object as the scene controller, not a copy.
        lm.levelLoadFadeObj = gsc.levelLoadFadeObj;

        ActionCamera ac = scene.actionCamera = Add<ActionCamera>("ActionCamera", null);
        ac.Bullet = Make("Bullet", null, Vector3.zero);
        // The single slot is left null.
        ac.Bullet.AddComponent<BulletTravel>().BulletPoints = new Transform[1];
        SphereCollider bulletSphere = ac.Bullet.AddComponent<SphereCollider>();
        bulletSphere.radius = 0.1f;
        // The trigger flag is needed because overlaps are reported only when at least one of the
        // two spheres is a trigger. This lets the bullet register reaching the enemy's hit sphere.
        bulletSphere.isTrigger = true;
        Frames.Prefab(ac.Bullet);
        ac.BulletParticles = Make("BulletParticles", null, Vector3.zero);
        Frames.Prefab(ac.BulletParticles);
        ac.MainCamera = mainCamera;
        ac.Camera = Add<Camera>("Bullet Camera", null, false).gameObject;
        ac.touchpaid = Make("TouchPad", canvas, Vector3.zero);
        // Shots start here, 0.6 m up and 1 m ahead of the player. Program turns this point toward
        // the target, and InputControl casts its ray from it along its forward direction.
        ac.BulletInstTransform = Make("GunPoint", player.transform, new Vector3(0f, 0.6f, 1f)).transform;
        ac.cameraInstTransform = Make("BulletCameraPoint", player.transform, new Vector3(0.5f, 1f, -1f)).transform;
        ac.CanvasObj = canvas.gameObject;
        ac.ActionGun = Make("ActionGun", null, Vector3.zero, false);
        ac.BulletFireSound = Clip("sniper shot");
        ac.bulletMovingSound = Clip("bullet whoosh");
        ac.ActionCamAudioSource = ac.gameObject.AddComponent<AudioSource>();
        ac.ActionCamAudioSource2 = ac.gameObject.AddComponent<AudioSource>();
        ac.lastStepDistanceMaxi = 5f;
        ac.lastStepDistanceMini = 10f;
        // Six stages, ordered by step distance from 0 to 90. The other arguments are each stage's
        // time scale, bullet speed and field of view.
        ac.actioncamsettings = new ActionCamera.ActionCamSettings[] { Stage(0f, 0.3f, 20f, 40), Stage(10f, 0.5f, 30f, 35),
            Stage(25f, 0.8f, 40f, 30), Stage(45f, 0.8f, 40f, 30), Stage(65f, 0.5f, 30f, 25), Stage(90f, 0.25f, 10f, 20) };

        scene.inputControl = Add<InputControl>("InputControl", null);
        scene.inputControl.canvasScope = Make("Scope", canvas, Vector3.zero, false);

        // Every per-level array has two entries, matching the two passes of the loop below. Entry
        // j of each belongs to level j + 1.
        Missions mission = new Missions();
        mission.currentMission = Make("Mission 1", null, Vector3.zero, false);
        mission.Level = new GameObject[2];
        mission.levelObjects = new GameObject[2];
        mission.objectiveObjects = new GameObject[2];
        mission.TargetEnemy = new Transform[2];
        mission.levelObjectiveSprite = new Sprite[] { new Sprite { name = "harbour boss" }, new Sprite { name = "dock sniper" } };
        mission.levelObjectiveText = new string[] { "Take out the boss on the harbour walk.", "A gunman guards the dock. Stop him." };
        mission.titles = new string[] { "Harbour Boss", "Dock Guard" };
        mission.levelHintText = new string[] { "Aim for the body and fire before time runs out.", "Shoot the gunman before he spots you." };
        lm.mission = new Missions[] { mission };
        // The enemies face the origin, because Vector3.zero is passed as the player position. Each
        // level's start point is also at the origin.
        Vector3[] targetPositions = { new Vector3(0f, 0f, 40f), new Vector3(8f, 0f, 45f) };
        for (int j = 0; j < 2; j++)
        {
            // The level is made inactive, under a mission object that is itself inactive, so none
            // of it shows until it is switched on.
            Transform level = Make("Level " + (j + 1), mission.currentMission.transform, Vector3.zero, false).transform;
            mission.Level[j] = level.gameObject;
            mission.levelObjects[j] = Make("Play objects", level, Vector3.zero, false);
            mission.objectiveObjects[j] = Make("Objective props", level, Vector3.zero, false);
            // Level 1 gets a Walker target and level 2 a Shooter.
            ShipEnemy target = scene.targets[j] = Enemy("Target", j == 0 ? type.Walker : type.Shooter, level, targetPositions[j], Vector3.zero);
            mission.TargetEnemy[j] = target.transform;
            // The hostage's run point is 7 m further along -x. The hostage runs there at its
            // default speed of 2 when it is told to flee.
            GameObject hostage = Make("Hostage", level, new Vector3(-8f, 0f, 20f));
            hostage.AddComponent<Animator>();
            hostage.AddComponent<NavMeshAgent>();
            // The sphere lets a stray shot hit the hostage. InputControl then finds the RoumerWalk
            // through GetComponentInParent and fails the level.
            hostage.AddComponent<SphereCollider>();
            scene.hostages[j] = hostage.AddComponent<RoumerWalk>();
            scene.hostages[j].R_Type = RoumerType.Hostage;
            scene.hostages[j].runPoint = Make("Hostage run point", level, new Vector3(-15f, 0f, 20f)).transform;

            LevelContol lc = level.gameObject.AddComponent<LevelContol>();
            lc.player = player.transform;
            lc.playerPostion = Make("Start point", level, Vector3.zero).transform;
            // Gold is 120 for level 1 and 180 for level 2. Score is 300 and 400.
            lc.levelGold = 120 + 60 * j;
            lc.levelScore = 300 + 100 * j;
            lc.enemies = new GameObject[] { target.gameObject };
            lc.roumer = new GameObject[] { hostage };
            // This matches the one enemy listed above.
            lc.totalKill = 1;
            lc.camX = 0f;
            lc.camY = 2f;
            lc.camZ = -6f;
            lc.LevelTime = 60;
            lc.timerText = timerText;
            lc.lastCameraPos = new Vector3(0f, 0.5f, -1f);
        }
        return scene;
    }
}
