// The host's part of Unity: it loads the menu, runs frames of 0.02 s and takes a player's input
// as typed lines (click, hold, press, wait, look and # comments) until input ends.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line.Trim());
    }

    // Where the last word is a number it is the value or count, and the words before it the name.
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || line.StartsWith("#")) return;
        float number = 0;
        bool numbered = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        string name = string.Join(" ", words.Skip(1).Take(words.Length - (numbered ? 2 : 1)));
        switch (words[0])
        {
            case "click" when ActiveButton(name) is Button button:
                button.onClick.Invoke();
                break;
            case "hold" when name != "":
                Input.Set(name, numbered ? number : 1);
                break;
            case "press" when name != "":
                for (int i = 0; i < (numbered ? (int)number : 1); i++)
                {
                    Input.Set(name, 1);
                    Engine.RunFrame(FrameTime);
                    Input.Set(name, 0);
                    Engine.RunFrame(FrameTime);
                }
                break;
            case "wait" when numbered && name == "":
                Wait(number);
                break;
            case "look" when words.Length == 1:
                Look();
                break;
            default:
                Console.WriteLine($"not understood: {line}");
                break;
        }
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.RunFrame(FrameTime);
    }

    static Button ActiveButton(string name) =>
        Engine.Objects.Where(g => g.activeInHierarchy && g.name == name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null);

    // Each active object's path, with its text (and colour when not white), material or body's position.
    static void Look()
    {
        foreach (var gameObject in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            var text = gameObject.GetComponent<TextMeshProUGUI>();
            var material = gameObject.GetComponent<Renderer>()?.material;
            var body = gameObject.GetComponent<Rigidbody>();
            Console.WriteLine(Path(gameObject.transform)
                + (text == null ? "" : $" \"{text.text}\"" + (text.color.Equals(Color.white) ? "" : $" {text.color}"))
                + (material == null ? "" : $" [{material.name}]")
                + (body == null ? "" : $" at {body.position}"));
        }
    }

    public static string Path(Transform transform) => transform.parent == null ? transform.name : Path(transform.parent) + "/" + transform.name;
}
