using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays the game's scene, or the wheel's, at 60 frames a second from key commands, one a line:
/// press KEY… (down for one frame, then up), hold KEY… N (N frames), wait N, click [BUTTON] and
/// show. KEY is a KeyCode name.
/// </summary>
public class Session
{
    #region Constants

    public const float FRAME_LENGTH = 1.0f / 60.0f;

    #endregion

    public Game Game { get; private set; }

    /// <summary>
    /// True once the game asked to quit; no frame runs after that.
    /// </summary>
    public bool HasQuit { get { return Application.quitRequested; } }

    /// <summary>
    /// Builds the game's scene, or the wheel's, and runs its first frame, so Start has run before
    /// the first command.
    /// </summary>
    public Session(bool wheel = false)
    {
        if (wheel)
        {
            WheelScene.Build();
        }
        else
        {
            Game = GameScene.Build();
        }
        Frames(1);
    }

    /// <summary>
    /// Runs one command; false once the game has quit. A line that can't be read is reported as an
    /// unknown command.
    /// </summary>
    public bool Execute(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return !HasQuit;
        }

        try
        {
            Command(words, line);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Unknown command: " + line);
        }
        return !HasQuit;
    }

    private void Command(string[] words, string line)
    {
        switch (words[0])
        {
            case "press":
                Hold(words.Skip(1).Select(Key).ToArray(), 1);
                break;
            case "hold":
                Hold(words.Skip(1).Take(words.Length - 2).Select(Key).ToArray(), int.Parse(words[words.Length - 1]));
                break;
            case "wait":
                Frames(int.Parse(words[1]));
                break;
            case "click":
                Click(words.Length > 1 ? words[1] : null);
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Holds the keys down for the given frames, then lets them go in one more frame.
    /// </summary>
    private void Hold(KeyCode[] keys, int frames)
    {
        Array.ForEach(keys, key => EngineHost.SetKey(key, true));
        Frames(frames);
        Array.ForEach(keys, key => EngineHost.SetKey(key, false));
        Frames(1);
    }

    private void Frames(int count)
    {
        for (int i = 0; i < count && !HasQuit; i++)
        {
            EngineHost.RunFrame(FRAME_LENGTH);
        }
    }

    private static KeyCode Key(string name)
    {
        return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    /// <summary>
    /// Clicks the selected button, or the active button of the given name.
    /// </summary>
    private void Click(string name)
    {
        Button button = name == null
            ? (EventSystem.current && EventSystem.current.currentSelectedGameObject ? EventSystem.current.currentSelectedGameObject.GetComponent<Button>() : null)
            : UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name);
        if (button == null)
        {
            Console.WriteLine("No button to click.");
            return;
        }
        Console.WriteLine("Click: " + button.name);
        button.onClick.Invoke();
    }

    /// <summary>
    /// What the screen shows: the active texts, sprites and images, the player and the open puzzle;
    /// in the wheel's scene, the wheel's angular velocity and motion amount.
    /// </summary>
    private void Show()
    {
        ExampleWheelController wheel = UnityEngine.Object.FindObjectOfType<ExampleWheelController>();
        if (wheel)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Wheel: angular velocity {0}, _MotionAmount {1:F3}",
                wheel.GetComponent<Rigidbody>().angularVelocity, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount")));
            return;
        }
        foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("Text " + text.name + ": " + text.text);
        }
        foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.sprite))
        {
            Console.WriteLine("Image " + image.name + ": " + image.sprite.name + " " + image.color);
        }
        foreach (var sprite in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.sprite))
        {
            Console.WriteLine("Sprite " + sprite.name + ": " + sprite.sprite.name + " " + sprite.color);
        }
        foreach (var mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>())
        {
            Console.WriteLine("TextMesh " + mesh.name + ": " + mesh.text);
        }
        Player player = UnityEngine.Object.FindObjectOfType<Player>();
        if (player)
        {
            Console.WriteLine("Player at " + player.transform.position + ", " + player.State);
        }
        Puzzle open = UnityEngine.Object.FindObjectsOfType<Puzzle>().FirstOrDefault(p => p.IsOpen);
        Console.WriteLine("Open puzzle: " + (open ? open.name : "none"));
    }
}
