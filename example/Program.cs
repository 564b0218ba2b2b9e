using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scenes, feeds each line of standard input as frames of
/// input or as a button's call, and prints what changed on screen.
/// </summary>
public static class Program
{
    private const float FrameTime = 1f / 60;

    private static Dictionary<string, string> shown = new Dictionary<string, string>();
    private static readonly Dictionary<CrateScript, int> crateNumbers = new Dictionary<CrateScript, int>();

    public static void Main()
    {
        Start();
        string line;
        while (!Application.quitting && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Run(line);
            foreach (string change in Changes())
            {
                Console.WriteLine("  " + change);
            }
        }
    }

    /// <summary>
    /// Registers the scenes and loads "MainMenu".
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Host.Frame(FrameTime);
    }

    /// <summary>
    /// "frames [Axis=value ...] [Key ...]" holds the axes for that many frames, each key pressed
    /// on the first; "click Script.Method [argument]" calls that handler on the scene's script as
    /// a button or slider would, then runs one frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Input.axes.Clear();
        int frames = 1;
        if (words[0] == "click")
        {
            Click(words[1].Split('.'), words.Skip(2).ToArray());
        }
        else
        {
            frames = int.Parse(words[0]);
            foreach (string[] word in words.Skip(1).Select(w => w.Split('=')))
            {
                if (word.Length == 2)
                {
                    Input.axes[word[0]] = float.Parse(word[1], CultureInfo.InvariantCulture);
                }
                else
                {
                    Input.keysDown.Add(Enum.Parse<KeyCode>(word[0]));
                }
            }
        }
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(FrameTime);
        }
    }

    private static void Click(string[] handler, string[] argument)
    {
        Type type = typeof(GameManager).Assembly.GetType(handler[0]);
        object script = typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null);
        MethodInfo method = type.GetMethod(handler[1]);
        object[] arguments = method.GetParameters().Select((p, i) => Convert.ChangeType(argument[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(script, arguments);
    }

    /// <summary>
    /// What changed on screen since the last call.
    /// </summary>
    private static List<string> Changes()
    {
        Dictionary<string, string> screen = Screen();
        List<string> changes = screen.Where(p => !shown.TryGetValue(p.Key, out string old) || old != p.Value).Select(p => p.Key + ": " + p.Value)
            .Concat(shown.Keys.Except(screen.Keys).Select(k => k + ": gone")).ToList();
        shown = screen;
        return changes;
    }

    /// <summary>
    /// UI texts, images and panels by their object's name, the radar's dots, the forklift and
    /// each crate.
    /// </summary>
    private static Dictionary<string, string> Screen()
    {
        Dictionary<string, string> screen = new Dictionary<string, string>();
        foreach (Transform canvas in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Canvas"))
        {
            Describe(canvas, screen);
        }
        ForkliftController forklift = UnityEngine.Object.FindObjectOfType<ForkliftController>();
        if (forklift != null)
        {
            screen["forklift"] = string.Format("at {0} heading {1:0} tines {2:0.00}", forklift.transform.position, forklift.transform.rotation.eulerAngles.y, forklift.Tines.localPosition.y);
        }
        foreach (CrateScript crate in UnityEngine.Object.FindObjectsOfType<CrateScript>())
        {
            if (!crateNumbers.ContainsKey(crate))
            {
                crateNumbers[crate] = crateNumbers.Count + 1;
            }
            screen["crate " + crateNumbers[crate]] = string.Format("{0} at {1} shows {2}", crate.name, crate.transform.position, crate.GetComponentInChildren<Text>().text);
        }
        return screen;
    }

    private static void Describe(Transform parent, Dictionary<string, string> screen)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            Text text = child.GetComponent<Text>();
            Image image = child.GetComponent<Image>();
            if (parent.name == "RadarPanel")
            {
                screen["radar dot " + (i + 1)] = child.activeSelf ? child.GetComponentInChildren<Text>().text + " at " + child.GetComponent<RectTransform>().anchorMin : "hidden";
            }
            else if (text != null)
            {
                if (child.activeInHierarchy)
                {
                    screen[child.name] = text.text;
                }
            }
            else
            {
                screen[child.name] = image != null ? (image.sprite == null ? "blank" : image.sprite.name) : (child.activeSelf ? "shown" : "hidden");
                Describe(child.transform, screen);
            }
        }
    }
}
