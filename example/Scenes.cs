// The three scenes that the scripts load by name, built as the editor's scene files would hold them.
// Art is blank: materials and sprites are names only. Panels, and the start text, are tagged "Panel".
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("MainMenu", MainMenu);
        Engine.AddScene("Level", Level);
        Engine.AddScene("ScoreWindow", ScoreWindow);
    }

    /// <summary>
    /// Only MAINMENUPANEL starts active, so Status lists it alone until a click shows another
    /// panel. The button starts on the SoundOn sprite and holds SoundOff as the other image.
    /// </summary>
    static void MainMenu()
    {
        var main = new GameObject("Main").AddComponent<Main>();
        main.MAINMENUPANEL = Panel("MAINMENUPANEL", true);
        main.OptionsPanel = Panel("OptionsPanel", false);
        main.gameoverpanel = Panel("gameoverpanel", false);
        var sound = new GameObject("changesound").AddComponent<changesound>();
        sound.button = new GameObject("SoundButton").AddComponent<Button>();
        sound.button.image.sprite = new Sprite("SoundOn");
        sound.SoundOff = new Sprite("SoundOff");
    }

    static void Level()
    {
        // The tag is how Status and the tests find the player. With the CharacterController's
        // default height 2 and zero centre, y = 1 puts its bottom at 0, exactly on the ground
        // plane.
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector3(0, 1, 0);
        var renderer = player.AddComponent<Renderer>();
        player.AddComponent<CharacterController>();
        var controller = player.AddComponent<playercontroller>();
        // The renderer and defaultMaterial share one Material named Default, so Status ends the
        // player entry with "Default" until another material is assigned.
        controller.defaultMaterial = renderer.material = new Material("Default");
        controller.maxRedEnergyMaterial = new Material("Red");
        controller.maxGreenEnergyMaterial = new Material("Green");
        controller.maxBlueEnergyMaterial = new Material("Blue");
        controller.forwardSpeed = 10;
        controller.jumpForce = 8;
        controller.GameOver = Sound("GameOver");
        controller.BackGround = Sound("BackGround");
        controller.CoinCollect = Sound("CoinCollect");
        controller.obstaclecollide = Sound("obstaclecollide");
        controller.powerused = Sound("powerused");
        controller.formchanged = Sound("formchanged");
        controller.pausesound = Sound("pausesound");
        controller.wrongaction = Sound("wrongaction");

        var camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 3, -5);
        camera.AddComponent<cameracontroller>().target = player.transform;

        var manager = new GameObject("PlayerManager").AddComponent<PlayerManager>();
        manager.score = Text("Score: 0");
        manager.Redd = Text("RedEnergy: 0");
        manager.Greenn = Text("GreenEnergy: 0");
        manager.Bluee = Text("BlueEnergy: 0");
        manager.starttext = Panel("starttext", true);
        manager.gameoverPanel = Panel("gameoverPanel", false);
        manager.PausePanel = Panel("PausePanel", false);
        manager.pause1 = new GameObject("pause1");
        manager.Player = player;
        // The manager plays the same AudioSource object as the controller, so both print "sound:
        // pausesound".
        manager.pausesound = controller.pausesound;

        var pause = new GameObject("Pause").AddComponent<Pause>();
        pause.PausePanel = manager.PausePanel;
        pause.mainmenupanel = manager.PausePanel;
        pause.gameoverpanel = manager.gameoverPanel;
        new GameObject("Events").AddComponent<Events>();

        var road = new GameObject("RoadManager").AddComponent<RoadManager>();
        // Prefabs stay out of Engine.objects, so neither tag lookups nor FindObjectsOfType see
        // them. Only the copies made by Instantiate join the scene, carrying tags such as "Road".
        road.RoadPrefab = new[] { Prefab("Road1", "Road"), Prefab("Road2", "Road") };
        road.PlayerTransform = player.transform;

        var coins = new GameObject("Coin").AddComponent<Coin>();
        coins.coinPrefabs = new[] { Prefab("RedCoin", "Red"), Prefab("GreenCoin", "Green"), Prefab("BlueCoin", "Blue") };
        // Coins are triggers, so CharacterController.Move sends OnTriggerEnter once when the
        // player first overlaps one. The obstacle's collider is solid and sends
        // OnControllerColliderHit on every move that overlaps it.
        foreach (var coin in coins.coinPrefabs)
            coin.AddComponent<Collider>().isTrigger = true;

        var obstacles = new GameObject("Obstacle").AddComponent<Obstacle>();
        obstacles.obstaclePrefabs = new[] { Prefab("Obstacle", "obstacle") };
        obstacles.obstaclePrefabs[0].AddComponent<Collider>();
    }

    /// <summary>
    /// The score scene holds nothing but the Events behaviour.
    /// </summary>
    static void ScoreWindow()
    {
        new GameObject("Events").AddComponent<Events>();
    }

    static GameObject Panel(string name, bool shown)
    {
        // Status lists panels by this tag, and FindGameObjectsWithTag skips inactive objects, so a
        // panel's name appears only while it is shown.
        var panel = new GameObject(name) { tag = "Panel" };
        panel.SetActive(shown);
        return panel;
    }

    static TextMeshProUGUI Text(string text)
    {
        // The object is named after its starting text; Status prints the text field, not this
        // name.
        var label = new GameObject(text).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

    /// <summary>
    /// The true argument keeps the template outside the running scene.
    /// </summary>
    static GameObject Prefab(string name, string tag) => new GameObject(name, true) { tag = tag };
}
