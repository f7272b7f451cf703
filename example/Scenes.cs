/*
 * Builds the menu and race scenes in code and registers them by build index, creating every object
 * the game scripts look up and wiring their fields to each other. BuildMenu sets up MenuController
 * with its car models, screens, leaderboard rows and two props. BuildRace creates the HUD,
 * game-over screen, car, zombies, limits, hurdles, bullets, tracks, environments, camera rig and
 * settings. Several objects are shared between components: the steering objects go to both
 * CarController and Button_Manager, the seven sound sources go to the game, the car and the
 * settings, and the headlights go to Button_Manager. Objects are built before the fields that
 * point to them are set. Templates are passed through Engine.Prefab before they are stored.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's two scenes, built in code as the engine would load them: every object and field that
/// the scripts reach. Art and sound are empty placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>Build index 0 the menu; 1 (Play) and 2 (Restart) the race.</summary>
    public static void Register()
    {
        Engine.Register(0, BuildMenu);
        // Build indexes 1 and 2 share one builder, so Play and Restart produce identical races.
        Engine.Register(1, BuildRace);
        Engine.Register(2, BuildRace);
    }

    public static void BuildMenu()
    {
        GameObject menu = NewObject("Menu");
        MenuController controller = menu.AddComponent<MenuController>();
        controller.cars = new GameObject[4];
        // The four menu car models are inactive children of Menu, named CarModel0 to CarModel3.
        for (int i = 0; i < 4; i++)
            controller.cars[i] = NewObject("CarModel" + i, menu.transform, false);
        // Screens have no parent and start inactive.
        controller.loadingScreen = NewObject("LoadingScreen", null, false);
        controller.settingScreen = NewObject("SettingScreen", null, false);
        controller.leaderBoard_Mode_Screen = NewObject("LeaderboardModeScreen", null, false);
        controller.leaderBoardScreen = NewObject("LeaderboardScreen", null, false);
        controller.registerUserScreen = NewObject("RegisterScreen", null, false);
        // The input field is a child of the register screen, so it is hidden whenever that screen
        // is inactive.
        controller.register_InputField = NewObject("RegisterInput", controller.registerUserScreen.transform).AddComponent<InputField>();
        controller.audioSource = NewObject("MenuSound").AddComponent<AudioSource>();
        controller.buttonClick = new AudioClip { name = "Click" };
        controller.audioSource_BG = NewObject("MenuMusic").AddComponent<AudioSource>();
        // Row gives children 0, 1 and 2 named Position, Username and Score.
        controller.userPostion_Row = Row("PlayerRow", controller.leaderBoardScreen.transform);
        controller.row_Parent = NewObject("Rows", controller.leaderBoardScreen.transform);
        // The row template is tagged "Row".
        controller.leaderboard_Row = Engine.Prefab(Row("Row", null));
        controller.leaderboard_Row.tag = "Row";
        foreach (bool left in new[] { true, false })
        {
            // There is one prop on each side: left at x -20 and right at x 20, both at z 60. The
            // left and right flags are always opposite.
            ProbController prop = NewObject("MenuProp", null, true, new Vector3(left ? -20 : 20, 0, 60)).AddComponent<ProbController>();
            prop.car = menu;
            prop.menu = true;
            prop.left = left;
            prop.right = !left;
        }
    }

    public static void BuildRace()
    {
        var sounds = new GameObject[7];
        // Seven sound sources are created. Index 2 goes to the game, index 3 to the car, and the
        // whole array to Button_Manager.
        for (int i = 0; i < 7; i++)
            sounds[i] = NewObject("Sound" + i);
        foreach (GameObject sound in sounds)
            sound.AddComponent<AudioSource>();
        var click = new AudioClip { name = "Click" };

        GameObject gameControllerObject = NewObject("Game Controller");
        GameController game = gameControllerObject.AddComponent<GameController>();
        // The truck starts 8 units behind the origin.
        GameObject zombieTruck = NewObject("ZombieTruck", null, true, new Vector3(0, 0, -8));

        // HUD
        GameObject steerButtons = NewObject("SteerButtons");
        GameObject steerAccelerometer = NewObject("SteerAccelerometer");
        Image nosBar = NewObject("NosBar").AddComponent<Image>();
        Image nosBar2 = NewObject("NosBar2").AddComponent<Image>();
        Image healthBar = NewObject("HealthBar").AddComponent<Image>();
        game.timer = Label("Timer", null);
        // The timer and the mission label start hidden.
        game.timer.gameObject.SetActive(false);
        game.timerIcon = NewObject("TimerIcon", null, false);
        game.missionLabel = Label("MissionLabel", null);
        game.missionLabel.gameObject.SetActive(false);
        // Two bullet counters are created, and the second one is a child of the steering buttons.
        game.bulletLeft = new[] { Label("BulletsLeft", null), Label("BulletsLeftFire", steerButtons.transform) };

        // Game over screen
        game.gameOverScreen = NewObject("GameOverScreen", null, false);
        Transform gameOver = game.gameOverScreen.transform;
        game.totalScore = Label("TotalScore", gameOver);
        game.totalZombiesKill = Label("TotalKills", gameOver);
        game.totalDistanceText = Label("TotalDistance", gameOver);
        game.totalCashText = Label("TotalCash", gameOver);
        game.missionStatusText = Label("MissionStatus", gameOver).gameObject;
        game.missionStatusText.SetActive(false);
        game.highScore = NewObject("HighScore", gameOver, false);
        game.playAgainButton = NewObject("PlayAgainButton", gameOver);
        game.menuButton = NewObject("MenuButton", gameOver);

        // The car: models 0-3 as children 0-3, then the body that zombies reach
        GameObject car = NewObject("Car");
        // The car gets a solid collider, and the zombie-facing Body below gets a trigger.
        car.AddComponent<Collider>();
        CarController carController = car.AddComponent<CarController>();
        carController.gameController = gameControllerObject;
        carController.zombieTruck = zombieTruck;
        carController.nosBar = nosBar;
        carController.nosBar2 = nosBar2;
        carController.steer_Buttons = steerButtons;
        carController.steer_Accelorometer = steerAccelerometer;
        carController.audioSource = sounds[3].GetComponent<AudioSource>();
        carController.carHit_Side = new AudioClip { name = "CarHitSide" };
        carController.carHit_Front = new AudioClip { name = "CarHitFront" };
        carController.carHit_Zombie = new[] { new AudioClip { name = "ZombieHit" } };
        carController.score = Label("Score", null);
        carController.speed = Label("Speed", null);
        carController.distance = Label("Distance", null);
        carController.zombiekilled = Label("Kills", null);
        carController.selectedCar = new GameObject[4];
        carController.carBodys = new GameObject[4];
        carController.nosEffect = new GameObject[4];
        game.bulletPlaceHolder = new Transform[4];
        var headLights = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject model = NewObject("CarModel" + i, car.transform, false);
            model.AddComponent<AudioSource>();
            carController.selectedCar[i] = model;
            carController.carBodys[i] = NewObject("CarBody", model.transform);
            Transform gunMount = carController.carBodys[i].transform;
            // Three nested Mounts are built, and the guns go under the innermost one. The path is
            // Car/CarModeli/CarBody/Mount/Mount/Mount/Gun0 to Gun2, all guns inactive.
            for (int level = 0; level < 3; level++)
                gunMount = NewObject("Mount", gunMount).transform;
            for (int gun = 0; gun < 3; gun++)
                NewObject("Gun" + gun, gunMount, false);
            carController.nosEffect[i] = NewObject("NosEffect", model.transform, false);
            // Because NewObject sets the position after parenting, (0, 1, 3) is a world position
            // here.
            game.bulletPlaceHolder[i] = NewObject("Muzzle", model.transform, true, new Vector3(0, 1, 3)).transform;
            headLights[i] = NewObject("HeadLights", model.transform);
        }
        // Body is created after the loop, so it follows the four models as child 4.
        GameObject body = NewObject("Body", car.transform);
        body.AddComponent<Collider>().isTrigger = true;
        CarHealthController health = body.AddComponent<CarHealthController>();
        health.healthBar = healthBar;
        health.gameController = gameControllerObject;
        carController.carBody = body;
        GameObject traffic = NewObject("Traffic");
        traffic.tag = "Traffic";
        traffic.AddComponent<Collider>();
        // The one-item array means Random.Range(0, 1) in SpawnTraffic always picks this template.
        car.AddComponent<SpawnTraffic>().trafficCars = new[] { Engine.Prefab(traffic) };

        for (int i = 1; i <= 8; i++)
        {
            // X cycles 0, 3, -3 (for example i = 2 gives (2 % 3 - 1) * 3 = 3). Z steps by 40, from
            // 40 to 320.
            GameObject zombie = NewObject("Zombie", null, true, new Vector3((i % 3 - 1) * 3, 0, 40 * i));
            zombie.tag = "Zombie";
            zombie.AddComponent<ZombieController>();
            zombie.AddComponent<Collider>().isTrigger = true;
            NewObject("ZombieModel", zombie.transform);
            NewObject("Blood", zombie.transform, false);
        }
        foreach (int side in new[] { -8, 8 })
        {
            // Trigger limits are placed at x -8 and x 8.
            GameObject limit = NewObject(side < 0 ? "LimitLeft" : "LimitRight", null, true, new Vector3(side, 0, 0));
            limit.tag = "Limit";
            limit.AddComponent<Collider>().isTrigger = true;
        }

        // Hurdles, bullets and sound of the gun
        GameObject explosion = Engine.Prefab(NewObject("Explosion"));
        game.hurdles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject hurdle = NewObject("Hurdle");
            hurdle.tag = "Hurdle";
            hurdle.AddComponent<Collider>();
            hurdle.AddComponent<HurdleController>().explosion = explosion;
            game.hurdles[i] = Engine.Prefab(hurdle);
        }
        GameObject bullet = NewObject("Bullet");
        bullet.tag = "Bullet";
        bullet.AddComponent<BulletController>();
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<Collider>();
        game.bulletPrefab = Engine.Prefab(bullet);
        game.bulletSound = new AudioClip { name = "Shot" };
        game.audioSource = sounds[2].GetComponent<AudioSource>();
        game.car = car;

        // Track pieces, 250 long, and the three environments with props on both sides
        game.enviormentGroundMaterial = new[] { new Material { name = "CityGround" }, new Material { name = "WildGround" } };
        var tracks = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // The pieces are 250 long and start at z 0, 250, 500 and 750.
            tracks[i] = NewObject("Track" + i, null, true, new Vector3(0, 0, 250 * i));
            tracks[i].AddComponent<TrackController>().car = car;
            tracks[i].AddComponent<MeshRenderer>();
        }
        // The first two pieces form track1 and the last two form track2.
        game.track1 = new[] { tracks[0], tracks[1] };
        game.track2 = new[] { tracks[2], tracks[3] };
        game.enviorments = new GameObject[3];
        string[] enviormentNames = { "City", "Forest", "Desert" };
        for (int i = 0; i < 3; i++)
        {
            game.enviorments[i] = NewObject(enviormentNames[i]);
            foreach (bool left in new[] { true, false })
            {
                // Each environment gets a prop on each side at x -20 or 20 and z 100. Exactly one
                // of city, forest or desert is true, matching the index.
                ProbController prop = NewObject(enviormentNames[i] + "Prop", game.enviorments[i].transform, true, new Vector3(left ? -20 : 20, 0, 100)).AddComponent<ProbController>();
                prop.car = car;
                prop.left = left;
                prop.right = !left;
                prop.city = i == 0;
                prop.forest = i == 1;
                prop.desert = i == 2;
            }
        }

        // Camera rig: CameraScript on the parent, the main camera as its child
        GameObject rig = NewObject("CameraRig", null, true, new Vector3(0, 5, -13));
        rig.AddComponent<CameraScript>().target = car.transform;
        // Its world position equals the rig's, so it sits at zero local offset.
        GameObject mainCamera = NewObject("Main Camera", rig.transform, true, new Vector3(0, 5, -13));
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        // IntroAnimation, added below, takes the animator's part by setting animEnd after 3
        // seconds.
        mainCamera.AddComponent<Animator>();
        CameraFollow follow = mainCamera.AddComponent<CameraFollow>();
        follow.target = car.transform;
        follow.zombieTruck = zombieTruck.transform;
        follow.car = car;
        follow.height = 5;
        follow.distance = 13;
        mainCamera.AddComponent<IntroAnimation>().cameraFollow = follow;
        game.cameraFollwer = mainCamera;

        // Pause, settings, lights and sound
        Button_Manager buttons = NewObject("Button Manager").AddComponent<Button_Manager>();
        buttons.pausedScreen = NewObject("PausedScreen", null, false);
        // These are the race's own settings and loading screens, separate from the menu scene's
        // objects of the same names.
        buttons.settingScreen = NewObject("SettingScreen", null, false);
        buttons.loadingScreen = NewObject("LoadingScreen", null, false);
        Transform settings = buttons.settingScreen.transform;
        buttons.steer_Buttons = steerButtons;
        buttons.steer_Accelorometer = steerAccelerometer;
        buttons.dayModeButton = NewObject("DayButton", settings);
        buttons.nightModeButton = NewObject("NightButton", settings);
        buttons.dayDirectionalLight = NewObject("DayLight");
        buttons.nightDirectionalLight = NewObject("NightLight");
        buttons.dayAmbientColor = new Color(1, 1, 1);
        buttons.nightAmbientColor = new Color(0.2f, 0.2f, 0.3f);
        buttons.dayFogColor = new Color(0.8f, 0.8f, 0.8f);
        buttons.nightFogColor = new Color(0.1f, 0.1f, 0.2f);
        buttons.daySkybox = new Material { name = "DaySky" };
        buttons.nightSkybox = new Material { name = "NightSky" };
        buttons.carsHeadLights = headLights;
        buttons.steerButton_Button = NewObject("SteerChoiceButtons", settings);
        buttons.steerButton_Accelerometer = NewObject("SteerChoiceAccelerometer", settings);
        buttons.musicToggle = NewObject("MusicToggle", settings).AddComponent<Toggle>();
        buttons.soundToggle = NewObject("SoundToggle", settings).AddComponent<Toggle>();
        // The sliders and music are stored as GameObjects, so the component is added on a separate
        // line.
        buttons.musicSlider = NewObject("MusicSlider", settings);
        buttons.musicSlider.AddComponent<Slider>();
        buttons.soundSlider = NewObject("SoundSlider", settings);
        buttons.soundSlider.AddComponent<Slider>();
        buttons.musicAudioSource = NewObject("Music");
        buttons.musicAudioSource.AddComponent<AudioSource>();
        buttons.soundAudioSource = sounds;
        buttons.buttonClick = click;
    }

    static GameObject NewObject(string name, Transform parent = null, bool active = true, Vector3 position = default)
    {
        var gameObject = new GameObject(name);
        // The parent is set before the position, so position is always a world position. SetActive
        // comes last, after the object is fully placed.
        gameObject.transform.parent = parent;
        gameObject.transform.position = position;
        gameObject.SetActive(active);
        return gameObject;
    }

    static Text Label(string name, Transform parent)
    {
        // Labels start active; callers hide them when needed.
        return NewObject(name, parent).AddComponent<Text>();
    }

    /// <summary>A leaderboard row: position, username and score texts as children 0, 1 and 2.</summary>
    static GameObject Row(string name, Transform parent)
    {
        GameObject row = NewObject(name, parent);
        // The order of this array fixes the child indexes 0, 1 and 2.
        foreach (string column in new[] { "Position", "Username", "Score" })
            Label(column, row.transform);
        return row;
    }
}

/// <summary>
/// Plays the end of the race's intro animation, as the engine's animator does: about 3 s after the
/// race loads it sets CameraFollow.animEnd.
/// </summary>
public class IntroAnimation : MonoBehaviour
{
    public CameraFollow cameraFollow;

    void Start()
    {
        // The method is named as a string, so renaming EndIntro would stop the camera from being
        // released.
        Invoke("EndIntro", 3);
    }

    void EndIntro()
    {
        cameraFollow.animEnd = true;
    }
}
