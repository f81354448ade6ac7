// The start program: does the host's part of the phone player. It registers the game's two scenes,
// loads the first, steps frames and takes typed commands on standard input, one a line, until the
// end of input. The game's Debug.Log lines and the `screen` listing go to standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The save folder: the first argument that is not an option, else UNITY_PERSISTENT_PATH,
        // else ./SaveData. --reward starts the build with the reward mode (BuildSetting.showRedGift),
        // --pay with its purchases offered (BuildSetting.payEnable; billing still answers unpaid).
        Engine.Reset(args.FirstOrDefault(a => !a.StartsWith("--")));
        BuildSetting.Instance.showRedGift |= args.Contains("--reward");
        BuildSetting.Instance.payEnable |= args.Contains("--pay");
        // --seed=N makes a typed session repeat exactly.
        string seed = args.FirstOrDefault(a => a.StartsWith("--seed="));
        if (seed != null)
        {
            UnityEngine.Random.InitState(int.Parse(seed.Substring(7)));
        }
        Scenes.Register();
        Engine.LoadScene(Scenes.Loading);
        // The game may quit by itself (the quit menu); else the end of input or `quit` quits it.
        bool quitting = false;
        Application.quitting += () => quitting = true;
        string line;
        while (!quitting && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() != "")
            {
                Console.WriteLine("> " + line.Trim());
                if (!Command(line.Trim(), Console.Out))
                {
                    break;
                }
            }
        }
        if (!quitting)
        {
            Application.Quit();
        }
        return 0;
    }

    /// <summary>
    /// Runs one typed command; false when the command is quit.
    /// </summary>
    public static bool Command(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "wait":
                Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "click":
                // click NAME [N]: the Nth active object of that name, in the order `screen` lists them.
                int nth;
                if (words.Length > 2 && int.TryParse(words[words.Length - 1], out nth))
                {
                    string name = string.Join(" ", words.Skip(1).Take(words.Length - 2));
                    GameObject go = Canvases().SelectMany(Active).Select(t => t.gameObject).Where(g => g.name == name).ElementAtOrDefault(nth - 1);
                    Target(go, name, output, PointerDispatcher.Click);
                }
                else
                {
                    Target(line.Substring(6).Trim(), output, go => PointerDispatcher.Click(go));
                }
                break;
            case "slide":
                // slide NAME VALUE: moves a slider.
                Target(words[1], output, go => go.GetComponentInChildren<Slider>().value = float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "type":
                // type NAME TEXT: types into an input field and ends the edit.
                Target(words[1], output, go =>
                {
                    InputField field = go.GetComponentInChildren<InputField>();
                    field.text = string.Join(" ", words.Skip(2));
                    field.onEndEdit.Invoke(field.text);
                });
                break;
            case "drag":
                Target(Scenes.SteeringArea, output, go => PointerDispatcher.Drag(go, new Vector2(float.Parse(words[1]), float.Parse(words[2]))));
                break;
            case "key":
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                Engine.Step();
                break;
            case "screen":
                // Each canvas at the root: the game's UICanvas and the reward mode's own canvases.
                foreach (Transform canvas in Canvases())
                {
                    output.WriteLine(canvas.name);
                    Screen(canvas, 1, output);
                }
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        return true;
    }

    static IEnumerable<Transform> Canvases()
    {
        return UnityEngine.Object.FindObjectsOfType<Canvas>().Select(c => c.transform).Where(t => t.parent == null);
    }

    static IEnumerable<Transform> Active(Transform parent)
    {
        foreach (Transform child in parent)
        {
            if (child.gameObject.activeSelf)
            {
                yield return child;
                foreach (Transform t in Active(child))
                {
                    yield return t;
                }
            }
        }
    }

    static void Target(string name, TextWriter output, Action<GameObject> act)
    {
        Target(GameObject.Find(name), name, output, act);
    }

    static void Target(GameObject go, string name, TextWriter output, Action<GameObject> act)
    {
        if (go == null)
        {
            output.WriteLine("no active object named " + name);
            return;
        }
        act(go);
        Engine.Step();
    }

    /// <summary>
    /// Prints each active object under the canvas with its text.
    /// </summary>
    static void Screen(Transform parent, int depth, TextWriter output)
    {
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            // Panels, pages, texts and buttons; plain containers only through their children.
            string text = child.GetComponent<Text>()?.text ?? child.GetComponent<TMPro.TextMeshProUGUI>()?.text ?? child.GetComponent<InputField>()?.text;
            if (depth < 2 || !string.IsNullOrEmpty(text) || child.GetComponent<Button>() != null || child.GetComponent<MonoBehaviour>() is MonoBehaviour own && own.GetType().Assembly == typeof(GameMgr).Assembly)
            {
                output.WriteLine(new string(' ', depth * 2) + child.name + (string.IsNullOrEmpty(text) ? "" : ": " + text));
            }
            Screen(child, depth + 1, output);
        }
    }
}
