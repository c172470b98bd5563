// What the tests share: the engine stand-in is static, so they run one at a time, each loading its
// scene through example/'s builders and playing it with the typed lines that example/ takes.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    static readonly string[] Names =
    {
        "Horizontal", "Vertical", "Mouse X", "Mouse Y", "Interact", "Fire", "Power",
        "Horizontal2", "Vertical2", "Mouse X2", "Mouse Y2", "Interact2", "Fire2", "Power2",
    };

    protected Play()
    {
        Console.SetOut(TextWriter.Null);
        foreach (var name in Names) Input.Set(name, 0);
        Scenes.Register();
    }

    // The fairground, once the countdown has let the players go.
    protected static void Fairground()
    {
        SceneManager.LoadScene(1);
        Wait(4.5f);
    }

    protected static void Wait(float seconds) => Program.Wait(seconds);
    protected static void Type(string line) => Program.Run(line);

    protected static GameObject Find(string path) => Engine.Objects.First(g => Program.Path(g.transform) == path);
    protected static T Find<T>(string path) where T : class => Find(path).GetComponent<T>();
    protected static bool Exists(string path) => Engine.Objects.Any(g => Program.Path(g.transform) == path);
    protected static string Text(string path) => Find<TextMeshProUGUI>(path).text;
    protected static string Indicator(string booth) => Find<Renderer>($"UIRenders/{booth}/Stand/Light").material.name;
    protected static PlayerMovement Cat => Find<PlayerMovement>("Player");
    protected static Player2Movement Dog => Find<Player2Movement>("Player2");

    // Stands the player in the booth's area, as walking there would, and presses its Interact.
    protected static void Enter(string player, string booth)
    {
        Find(player).transform.position = Find(booth).transform.position;
        Wait(0.02f);
        Type(player == "Player" ? "press Interact" : "press Interact2");
    }
}
