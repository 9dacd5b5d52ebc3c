using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's scene and the scripts' statics are global, so the tests share one class and
// run one at a time.
public class GameTests
{
    // Starts the game at the scene as the host does.
    static void Open(string scene)
    {
        Scenes.Register();
        Engine.Start(scene);
    }

    // Runs the host's input lines; returns what they print: sounds, logs and a status line each.
    static string Play(params string[] lines)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        foreach (var line in lines)
        {
            Game.Run(line);
            output.WriteLine(Game.Status());
        }
        return output.ToString();
    }

    static Transform Player => GameObject.FindGameObjectWithTag("Player").transform;

    [Fact]
    public void PlayLoadsTheLevelAndKeypadEnterStartsTheRun()
    {
        Open("MainMenu");
        Assert.Contains("Level | Score: 0 | RedEnergy: 0 | GreenEnergy: 0 | BlueEnergy: 0 | starttext", Play("click Main.Play"));
        Assert.DoesNotContain("starttext", Play("KeypadEnter", "wait 10"));
        Assert.True(Player.position.z > 1);
    }

    [Fact]
    public void SoundButtonFirstPressMutesAndSecondUnmutes()
    {
        Open("MainMenu");
        string muted = Play("click changesound.buttonactivate", "click Main.Play");
        Assert.Contains("sound button SoundOff", muted);
        Assert.DoesNotContain("sound:", muted);
        Open("MainMenu");
        string unmuted = Play("click changesound.buttonactivate", "click Main.Play");
        Assert.Contains("sound button SoundOn", unmuted);
        Assert.Contains("sound: BackGround", unmuted);
    }
}
