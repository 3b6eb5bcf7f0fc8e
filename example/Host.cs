/*
 * Drives the game from text: Main builds the scene through Scene.Build, then passes each line of
 * standard input to Run until the input ends or Player.quit is set. If the input ran out first,
 * Main quits the player itself. Run splits a line into words, carries out the named command on
 * objects looked up by name, and then advances one frame, unless the command failed or the game
 * has quit. Call imitates a UI event through reflection. Show, with Under and Describe, turns the
 * active objects' non-default component state into text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Plays Unity's part: builds the scene, then reads one command a line from standard input and
/// runs a frame after each, until the input ends or the game quits.
/// </summary>
public static class Host
{
    public static void Main()
    {
        Scene.Build();
        Console.WriteLine("Started. Commands: wait S, key NAME, call OBJECT METHOD [ARG], slide OBJECT V, toggle OBJECT, move OBJECT Y, show [OBJECT]");
        string line;
        // Player.quit is tested before each read, so a command that quits the game, such as a call
        // that reaches Application.Quit, stops the loop without reading more input.
        while (!Player.quit && (line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            Console.Write(Run(line));
        }
        // Player.Quit writes the saved values to Player.prefsFile, so input that simply ends still
        // saves them; a game that quit itself has already saved.
        if (!Player.quit)
        {
            Player.Quit();
        }
    }

    /// <summary>
    /// Finds an object by name, active or not.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Searches Player.Objects, which keeps inactive objects too, unlike GameObject.Find. With
        // duplicate names the earliest created object wins, and a missing name throws, which Run
        // prints as a message.
        return Player.Objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);
    }

    public static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Runs one command and then a frame; returns what it prints.
    /// </summary>
    public static string Run(string line)
    {
        // Runs of spaces are ignored. A blank line gives no words, so FirstOrDefault yields null
        // and the null case still lets one frame pass.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        try
        {
            switch (words.FirstOrDefault())
            {
                case "wait":
                    // Runs one frame fewer than the time asks, because Run adds a frame
                    // afterwards: wait 1 gives 1 / 0.02 = 50 frames, 49 here plus 1 after, and
                    // wait 0 gives just the one frame.
                    for (int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime); frames > 1 && !Player.quit; frames--)
                    {
                        Player.Frame();
                    }
                    break;
                case "key":
                    // Enum.Parse accepts only the KeyCode names, case-sensitively. The key waits
                    // in Player.pressed and reads as down during the frame that Run runs next.
                    Player.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words.Skip(3).FirstOrDefault());
                    break;
                case "slide":
                    // Parsed with the invariant culture, so a fraction needs a dot. The slider
                    // clamps the value and fires its listeners only when the clamped value differs
                    // from the current one.
                    Get<Slider>(words[1]).value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "toggle":
                    Get<Toggle>(words[1]).isOn = !Get<Toggle>(words[1]).isOn;
                    break;
                case "move":
                    Find(words[1]).transform.position = new Vector3(0, float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                    break;
                case "show":
                    output = Show(words.Length > 1 ? Find(words[1]) : null);
                    break;
                case null:
                    break;
                default:
                    return "unknown command: " + line + "\n";
            }
        }
        catch (Exception e)
        {
            // Any failure, such as a missing word or a bad number, returns its message and skips
            // the frame, so game time does not move.
            return e.Message + "\n";
        }
        if (!Player.quit)
        {
            Player.Frame();
        }
        return output;
    }

    // What a UI event does: calls the public method on the first of the object's components, or
    // the object itself, that has it, with the argument made into the parameter's type.
    static void Call(GameObject target, string method, string arg)
    {
        // RectTransform comes first, since every GameObject adds it when constructed, then the
        // other components in the order added, and the GameObject last. The first receiver with a
        // public instance method of that name handles the call.
        foreach (var receiver in target.GetComponents<Component>().Cast<object>().Append(target))
        {
            var info = receiver.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (info == null)
            {
                continue;
            }
            var parameters = info.GetParameters();
            object value = null;
            if (parameters.Length == 1 && arg != null)
            {
                var type = parameters[0].ParameterType;
                // For a component-typed parameter the argument names an object, and that object's
                // first component of the type is passed. Other types go through
                // Convert.ChangeType, so 0.5 becomes a float for a float parameter.
                value = typeof(Component).IsAssignableFrom(type)
                    ? typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type).Invoke(Find(arg), null)
                    : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
            }
            try
            {
                // An exception thrown inside the method is printed to standard error with the
                // receiver type and method name. The command still counts as done, so Run goes on
                // to its frame.
                info.Invoke(receiver, parameters.Length == 1 ? new[] { value } : null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message} ({receiver.GetType().Name}.{method})");
            }
            return;
        }
        throw new MissingMethodException("no " + method + " on " + target.name);
    }

    /// <summary>
    /// What a player would see of the active objects, under root or everywhere, and the player's
    /// state.
    /// </summary>
    public static string Show(GameObject root)
    {
        var lines = new List<string>();
        foreach (var gameObject in Player.Objects.Where(g => g.activeInHierarchy && (root == null || Under(g, root))))
        {
            var parts = gameObject.GetComponents<Component>().Select(Describe).Where(p => p != "");
            lines.Add(gameObject.name + (parts.Any() ? ": " + string.Join(", ", parts) : ""));
        }
        if (root != null)
        {
            // With a root, the list can be empty only when root itself is inactive in the
            // hierarchy, because Under counts root as under itself and an active root is listed.
            return lines.Any() ? string.Join("\n", lines) + "\n" : root.name + ": hidden\n";
        }
        // GetFloat leaves 0 for a parameter the mixer has never been given, so each volume shows 0
        // until a controller sets it.
        Scene.Mixer.GetFloat("MusicVolume", out float musicVolume);
        Scene.Mixer.GetFloat("SFXVolume", out float sfxVolume);
        lines.Add($"player: screen {Screen.width}x{Screen.height} {Screen.fullScreenMode}, music volume {musicVolume}, sfx volume {sfxVolume}{(Player.quit ? ", quit" : "")}");
        return string.Join("\n", lines) + "\n";
    }

    static bool Under(GameObject gameObject, GameObject root)
    {
        for (var t = gameObject.transform; t != null; t = t.parent)
        {
            if (t.gameObject == root)
            {
                return true;
            }
        }
        return false;
    }

    static string Describe(Component component)
    {
        var parts = new List<string>();
        switch (component)
        {
            case RectTransform rect:
                if (rect.anchoredPosition.x != 0 || rect.anchoredPosition.y != 0) parts.Add($"at ({rect.anchoredPosition.x}, {rect.anchoredPosition.y})");
                if (rect.position.y != 0) parts.Add($"y {rect.position.y}");
                if (rect.localScale.x != 1) parts.Add($"scale {rect.localScale.x}");
                // Rotation is taken modulo 360 and shown with at most one decimal, so an angle of
                // 450 prints as turned 90°.
                if (rect.eulerAngles.z != 0) parts.Add($"turned {rect.eulerAngles.z % 360:0.#}°");
                break;
            case Graphic graphic:
                if (graphic is Text text) parts.Add($"\"{text.text}\"");
                if (graphic is Image image && image.sprite != null) parts.Add("sprite " + image.sprite.name);
                if (graphic is Image filled && filled.fillAmount != 1) parts.Add($"fill {filled.fillAmount:0.##}");
                // Color does not override Equals, so the fields are compared one by one and any
                // alpha other than 1 lists the colour too.
                if (!graphic.color.Equals(new Color(1, 1, 1))) parts.Add("colour " + graphic.color);
                if (graphic.material != null) parts.Add("material " + graphic.material.name);
                break;
            case Slider slider:
                parts.Add($"slider {slider.value}");
                break;
            case Toggle toggle:
                parts.Add(toggle.isOn ? "toggle on" : "toggle off");
                break;
            case AudioSource source:
                if (source.isPlaying) parts.Add($"playing {source.clip?.name} at {source.time:0.00}s");
                break;
            case VideoPlayer video:
                if (video.isPlaying) parts.Add("playing video " + video.clip?.name);
                break;
            case Animator animator:
                if (animator.triggers.Any()) parts.Add("triggers " + string.Join(" ", animator.triggers));
                break;
            case Camera camera:
                parts.Add("background " + camera.backgroundColor);
                break;
        }
        return string.Join(", ", parts);
    }
}
