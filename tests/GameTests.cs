/*
 * Tests drive the game end to end by feeding Game.Run the host's own input lines, then checking
 * the status lines, printed sounds and object positions. Open registers the scenes and loads one.
 * StartLevel also strips out the random spawners, so the player meets only what a test puts down
 * with Place or Collect. Play captures the console for a batch of lines. The facts cover the
 * menus, sound, pausing, lane changes and jumps, the camera, road tiles, the spawners' waves,
 * coins, energy forms, powers and game over.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's scene and the scripts' statics are global, so the tests share one class and
// run one at a time. They play the scenes that example/ builds through the host's input lines.
public class GameTests
{
    static GameObject[] coins; // the level's red, green and blue coin prefabs
    static GameObject obstacle; // the level's obstacle prefab

    /// <summary>
    /// FindGameObjectWithTag gives null when no active object is tagged Player, for example in
    /// MainMenu, so this throws there.
    /// </summary>
    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;

    // Starts the game at the scene, as the host does.
    static void Open(string scene)
    {
        // AddScene overwrites by name, so registering again is harmless. Load removes every
        // earlier object and routine, giving each test a fresh scene.
        Scenes.Register();
        Engine.Start(scene);
    }

    // Runs the host's input lines; returns what they print: sounds, logs and a status line each.
    static string Play(params string[] lines)
    {
        var output = new StringWriter();
        // Console output is left redirected. Sounds and Debug.Log write to the console during a
        // line, so they land in the text ahead of that line's status.
        Console.SetOut(output);
        foreach (var line in lines)
        {
            Game.Run(line);
            output.WriteLine(Game.Status());
        }
        return output.ToString();
    }

    // Opens the level, switches off the random spawners but the one kept, takes away what they
    // placed, and starts the run.
    static void StartLevel(Type spawnerKept = null)
    {
        Open("Level");
        // The prefabs are read before their spawners are destroyed, and later Place calls copy
        // them.
        coins = ((Coin)Object.FindObjectsOfType(typeof(Coin))[0]).coinPrefabs;
        obstacle = ((Obstacle)Object.FindObjectsOfType(typeof(Obstacle))[0]).obstaclePrefabs[0];
        foreach (var (spawner, tags) in new[] { (typeof(Coin), new[] { "Red", "Green", "Blue" }), (typeof(Obstacle), new[] { "obstacle" }) })
        {
            if (spawner == spawnerKept)
                continue;
            // A destroyed spawner converts to false, so Behaviours skips it, and Resume drops its
            // routines on their next turn.
            Object.Destroy(((Component)Object.FindObjectsOfType(spawner)[0]).gameObject);
            // Only the placed copies carry these tags in the scene, so the prefabs survive the
            // sweep.
            foreach (var placed in tags.SelectMany(GameObject.FindGameObjectsWithTag))
                Object.Destroy(placed);
        }
        // The run starts on KeypadEnter, as KeypadEnterStartsTheRunAndEscapeBeforeItDoesNothing
        // shows.
        Play("KeypadEnter");
    }

    // Places a copy of one of the level's prefabs in the player's lane, that far ahead of it.
    static GameObject Place(GameObject prefab, float ahead) =>
        Object.Instantiate(prefab, new Vector3(Player.position.x, 1, Player.position.z + ahead), Quaternion.identity);

    // Places that many coins one after another in the player's way and runs until it has them.
    static string Collect(GameObject coin, int count)
    {
        // Coin i stands 2·i ahead, so three coins sit at 2, 4 and 6.
        for (int i = 1; i <= count; i++)
            Place(coin, 2 * i);
        // The wait allows 10 frames per coin plus 10, which is 40 frames for three coins.
        return Play($"wait {10 * count + 10}");
    }

    // Runs the level with the spawner on: each thing that it places stands 30 ahead of the player in
    // one of the lanes, all of which it uses, and, where apart, no two within 0.5; none stays over
    // 100 away.
    static void CheckWaves(string[] tags, float[] lanes, bool apart)
    {
        // Things already placed before the loop count as seen, and their lanes count as used.
        var seen = tags.SelectMany(GameObject.FindGameObjectsWithTag).ToList();
        var used = seen.Select(thing => thing.transform.position.x).ToHashSet();
        for (int frame = 0; frame < 2000; frame++)
        {
            Engine.Frame();
            var placed = tags.SelectMany(GameObject.FindGameObjectsWithTag).ToArray();
            foreach (var thing in placed.Except(seen).ToArray())
            {
                Assert.Contains(thing.transform.position.x, lanes);
                // Compared to three decimal places, since positions are floats built from sums.
                Assert.Equal(Player.position.z + 30, thing.transform.position.z, 3);
                if (apart)
                    Assert.DoesNotContain(placed, other => other != thing && Vector3.Distance(other.transform.position, thing.transform.position) < 0.5f);
                seen.Add(thing);
                used.Add(thing.transform.position.x);
            }
            // Checked every frame, so anything left more than 100 away must be gone within the
            // same frame.
            Assert.All(placed, thing => Assert.InRange(Vector3.Distance(thing.transform.position, Player.position), 0, 100));
        }
        Assert.True(Player.position.z > 300);
        // used is a set, so repeats collapse. Sorting it must give exactly the lanes, which are
        // listed in ascending order, for example -2, 0, 2.
        Assert.Equal(lanes, used.Order());
    }

    [Fact]
    public void MainMenuShowsAndHidesOptionsQuitsAndPlays()
    {
        Open("MainMenu");
        // A panel's name shows in Status only while it is active.
        Assert.Contains("OptionsPanel", Play("click Main.Options"));
        Assert.DoesNotContain("OptionsPanel", Play("click Main.Close"));
        Play("click Main.Quit");
        Assert.True(Engine.quit);
        Open("MainMenu");
        // Main.Play's load takes effect at the end of the click's frame, so the same status line
        // already shows the level.
        Assert.Contains("Level | Score: 0", Play("click Main.Play"));
    }

    [Fact]
    public void SoundButtonFirstPressMutesAndSecondUnmutes()
    {
        Open("MainMenu");
        // The mute shows on the first status line. The second line loads the level, whose
        // background sound must not print.
        string muted = Play("click changesound.buttonactivate", "click Main.Play");
        Assert.Contains("sound button SoundOff", muted);
        Assert.DoesNotContain("sound:", muted);
        Open("MainMenu");
        // Open rebuilds the button, but AudioListener.volume is static and Load leaves it as the
        // first press set it, so this press acts as the second one.
        string unmuted = Play("click changesound.buttonactivate", "click Main.Play");
        Assert.Contains("sound button SoundOn", unmuted);
        Assert.Contains("sound: BackGround", unmuted);
    }

    [Fact]
    public void KeypadEnterStartsTheRunAndEscapeBeforeItDoesNothing()
    {
        Open("Level");
        string before = Play("Escape", "wait 10");
        Assert.DoesNotContain("pause", before, StringComparison.OrdinalIgnoreCase);
        // The player has not moved from where Scenes placed it.
        Assert.Contains("starttext | player (0.0, 1.0, 0.0)", before);
        Assert.DoesNotContain("starttext", Play("KeypadEnter", "wait 10"));
        Assert.True(Player.position.z > 1);
    }

    [Fact]
    public void EscapePausesAndEscapeOrResumeGoesOn()
    {
        StartLevel();
        string paused = Play("wait 5", "Escape");
        Assert.Contains("sound: pausesound", paused);
        Assert.Contains("PausePanel", paused);
        float z = Player.position.z;
        Play("wait 10");
        // With time stopped, FixedUpdate is skipped and Time.deltaTime is 0, so nothing that moves
        // by them can move.
        Assert.Equal(z, Player.position.z);
        Assert.DoesNotContain("PausePanel", Play("Escape", "wait 5"));
        Assert.True(Player.position.z > z);
        Play("Escape");
        z = Player.position.z;
        Assert.DoesNotContain("PausePanel", Play("click Pause.Resumee", "wait 5"));
        Assert.True(Player.position.z > z);
    }

    [Fact]
    public void PauseMenuRestartsTheLevelOrLoadsTheMainMenuOrTheScores()
    {
        StartLevel();
        Collect(coins[0], 1);
        Play("Escape", "click Pause.Restartt");
        // The restart's load happens at the end of the click's frame. One more frame leaves the
        // new player unmoved, because the run waits for KeypadEnter again.
        Assert.Contains("Level | Score: 0 | RedEnergy: 0 | GreenEnergy: 0 | BlueEnergy: 0 | starttext | player (0.0, 1.0, 0.0)", Play("wait 1"));
        Assert.StartsWith("MainMenu", Play("click Pause.MainMenu"));
        // The previous line left MainMenu, so the level is opened again.
        Open("Level");
        Assert.StartsWith("ScoreWindow", Play("click Pause.Score"));
    }

    [Fact]
    public void ArrowsAndADChangeLaneWithinTheOuterLanesAndUpJumpsFromTheGround()
    {
        StartLevel();
        // Lanes are 2.5 apart and the outer ones hold: Right gives 2.5, D stays at 2.5, Left gives
        // 0, A gives -2.5, Left stays at -2.5, and D gives 0.
        foreach (var (key, x) in new[] { ("RightArrow", 2.5f), ("D", 2.5f), ("LeftArrow", 0f), ("A", -2.5f), ("LeftArrow", -2.5f), ("D", 0f) })
        {
            Play(key);
            Assert.Equal(x, Player.position.x, 3);
        }
        Play("UpArrow", "wait 15");
        Assert.True(Player.position.y > 2);
        Play("UpArrow", "wait 30"); // in the air: no second jump
        // After the wait the jump is over and the player rests at y = 1, its bottom on the ground.
        Assert.Equal(1, Player.position.y, 3);
    }

    [Fact]
    public void CameraFollowsThePlayerAlongZOnly()
    {
        StartLevel();
        var camera = ((Component)Object.FindObjectsOfType(typeof(cameracontroller))[0]).transform;
        Play("RightArrow", "UpArrow", "wait 10");
        // Neither the lane change nor the jump moved the camera off x 0 and y 3.
        Assert.Equal((0f, 3f), (camera.position.x, camera.position.y));
        Play("wait 100");
        Assert.InRange(camera.position.z, Player.position.z - 6, Player.position.z - 5);
    }

    [Fact]
    public void RoadAddsATileAtTheFrontAndDropsTheOldestOncePastZ35()
    {
        StartLevel();
        // Road tiles are found by tag and sorted by z.
        float[] Tiles() => GameObject.FindGameObjectsWithTag("Road").Select(tile => tile.transform.position.z).OrderBy(z => z).ToArray();
        while (Player.position.z <= 35)
        {
            // The five tiles stay unchanged for every frame while the player is at or behind z 35.
            Assert.Equal(new float[] { 0, 30, 60, 90, 120 }, Tiles());
            Engine.Frame();
        }
        Assert.Equal(new float[] { 30, 60, 90, 120, 150 }, Tiles());
    }

    [Fact]
    public void CoinSpawnerPlacesWavesAheadInThreeLanesApartAndDropsThoseLeftBehind()
    {
        StartLevel(typeof(Coin));
        CheckWaves(new[] { "Red", "Green", "Blue" }, new[] { -2f, 0, 2 }, true);
    }

    [Fact]
    public void ObstacleSpawnerPlacesWavesAheadInTheLeftLanesAndDropsThoseLeftBehind()
    {
        StartLevel(typeof(Obstacle));
        Play("RightArrow");
        CheckWaves(new[] { "obstacle" }, new[] { -2f, 0 }, false);
    }

    [Fact]
    public void CoinsScoreAndFillTheirColoursEnergyUpToFive()
    {
        StartLevel();
        // Six red coins score six, but red energy stops at five.
        string red = Collect(coins[0], 6);
        Assert.Contains("sound: CoinCollect", red);
        Assert.Contains("Score: 6 | RedEnergy: 5 | GreenEnergy: 0 | BlueEnergy: 0", red);
        Collect(coins[1], 1);
        Assert.Contains("Score: 8 | RedEnergy: 5 | GreenEnergy: 1 | BlueEnergy: 1", Collect(coins[2], 1));
        Assert.Contains("RedEnergy: 4", Play("J")); // the form costs a point of the five, not of six
    }

    [Fact]
    public void FullBarsTakeTheirFormsForAPointAndAFormEndsAtZero()
    {
        StartLevel();
        Assert.Contains("sound: wrongaction", Play("J"));
        Collect(coins[0], 5);
        Collect(coins[1], 5);
        Collect(coins[2], 5);
        string blue = Play("L");
        Assert.Contains("sound: formchanged", blue);
        Assert.Contains("BlueEnergy: 4 | player", blue);
        Assert.EndsWith(") Blue\n", blue);
        Assert.Contains("GreenEnergy: 4 | BlueEnergy: 4 | player", Play("K"));
        Assert.Contains("Score: 15 | RedEnergy: 4", Play("J"));
        // In its own colour's form a coin scores 2 and fills nothing.
        Assert.Contains("Score: 17 | RedEnergy: 4", Collect(coins[0], 1));
        string wrong = Play("K");
        Assert.Contains("sound: wrongaction", wrong);
        Assert.EndsWith(") Red\n", wrong);
        Play("Space", "Space", "Space");
        // Splitting at " (" keeps the status up to the player's coordinates.
        Assert.EndsWith("RedEnergy: 0 | GreenEnergy: 4 | BlueEnergy: 4 | player", Play("Space").Split(" (")[0]);
        Assert.EndsWith(") Default\n", Play("wait 1"));
    }

    [Fact]
    public void RedPowerClearsTheObstaclesUpTo30AheadForAPointAPress()
    {
        StartLevel();
        Assert.Contains("sound: wrongaction", Play("Space"));
        Collect(coins[0], 5);
        Play("J");
        // The obstacles stand 3 behind, 5 ahead and 31 ahead; only the one 5 ahead lies within the
        // 30 that the power covers.
        var (behind, near, far) = (Place(obstacle, -3), Place(obstacle, 5), Place(obstacle, 31));
        string used = Play("Space");
        Assert.Contains("sound: powerused", used);
        Assert.Contains("RedEnergy: 3", used);
        // A destroyed object converts to false, so this reads which ones are still in the scene.
        Assert.True(behind && !near && far);
    }

    [Fact]
    public void GreenPowerArmsOneBonusForTheNextCoin()
    {
        StartLevel();
        Collect(coins[1], 5);
        Play("K");
        Assert.Contains("GreenEnergy: 3", Play("Space", "Space"));
        Assert.Contains("Score: 10 | RedEnergy: 2 | GreenEnergy: 3", Collect(coins[0], 1));
        Play("Space");
        Assert.Contains("Score: 20 | RedEnergy: 2 | GreenEnergy: 2", Collect(coins[1], 1));
    }

    [Fact]
    public void BluePowerArmsAShieldThatTakesTheNextObstacle()
    {
        StartLevel();
        Collect(coins[2], 5);
        Play("L", "Space");
        var hit = Place(obstacle, 2);
        string shielded = Play("wait 10");
        // The shield took the obstacle, so its object was destroyed.
        Assert.False(hit);
        Assert.EndsWith("BlueEnergy: 3 | player", shielded.Split(" (")[0]);
        Assert.EndsWith(") Blue\n", shielded);
        // A shield armed with the last point holds the form until it takes an obstacle.
        for (int shield = 0; shield < 3; shield++)
        {
            Play("Space");
            hit = Place(obstacle, 2);
            shielded = Play("wait 10");
        }
        Assert.False(hit);
        Assert.EndsWith("BlueEnergy: 0 | player", shielded.Split(" (")[0]);
        Assert.EndsWith(") Default\n", shielded);
    }

    [Fact]
    public void AnObstacleTakesTheFormAndIsForgivenThenTheNextEndsTheGame()
    {
        StartLevel();
        Collect(coins[0], 5);
        Play("J");
        Place(obstacle, 2);
        string first = Play("wait 15");
        Assert.Contains("sound: obstaclecollide", first);
        Assert.EndsWith(") Default\n", first);
        Place(obstacle, 2);
        string over = Play("wait 10");
        Assert.Contains("sound: GameOver", over);
        Assert.Contains("gameoverPanel", over);
        // Status ends with "time stopped" only while Time.timeScale is 0.
        Assert.EndsWith("time stopped\n", over);
    }

    [Fact]
    public void GameOverReplayResetsTheLevelAndQuitQuits()
    {
        StartLevel();
        Collect(coins[0], 1);
        Place(obstacle, 2);
        Assert.Contains("time stopped", Play("wait 10"));
        Play("click Events.ReplayGame");
        // The exact line also shows time running again, since "time stopped" is absent.
        Assert.Equal("Level | Score: 0 | RedEnergy: 0 | GreenEnergy: 0 | BlueEnergy: 0 | starttext | player (0.0, 1.0, 0.0) Default\n", Play("wait 1"));
        Play("click Events.QuitGame");
        Assert.True(Engine.quit);
    }
}
