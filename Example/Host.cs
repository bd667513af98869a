using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the host needs from a scene it built: the board it shows, its current screen and the
/// colours in use.
/// </summary>
public abstract class ExampleScene
{
    public abstract GameObject[,] Board { get; }

    public abstract string ScreenName { get; }

    public abstract string Colours { get; }

    public static string Hex(Color color)
    {
        Color32 c = color;
        return "#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
    }
}

/// <summary>
/// Does the part of Unity's player that the scripts don't: runs the frame loop and turns typed
/// commands, one a line, into taps, swipes, button presses and printed screens.
/// </summary>
public class Host
{
    readonly ExampleScene _scene;
    readonly TextWriter _output;

    public Host(ExampleScene scene, TextWriter output)
    {
        _scene = scene;
        _output = output;
    }

    /// <summary>
    /// Reads commands until the end of input, "quit" or the game's own Application.Quit, then saves
    /// PlayerPrefs as Unity does on quitting.
    /// </summary>
    public void RunAll(TextReader input)
    {
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line);
        }
        PlayerPrefs.Save();
    }

    public void Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "wait":
                    Simulation.Run(ParseFloat(words[1]));
                    break;
                case "tap":
                    Tap(ParseFloat(words[1]), ParseFloat(words[2]), words.Length > 3 ? words[3] : null);
                    break;
                case "swipe":
                    Swipe(ParseFloat(words[1]), ParseFloat(words[2]), words[3]);
                    break;
                case "press":
                    Press(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "network":
                    if (words[1] != "on" && words[1] != "off")
                    {
                        throw new ArgumentException("network is on or off");
                    }
                    Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                    Simulation.Step();
                    break;
                case "type":
                    Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? string.Join(" ", words.Skip(2)) : "";
                    Simulation.Step();
                    break;
                case "board":
                    _output.Write(BoardText());
                    break;
                case "ui":
                    _output.Write(UiText());
                    break;
                default:
                    _output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            _output.WriteLine("bad command: " + line + " (" + e.Message + ")");
        }
    }

    static float ParseFloat(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static Vector3 ScreenPointOfCell(float x, float y)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        return new Vector3(point.x, point.y, 0);
    }

    void Tap(float x, float y, string key)
    {
        KeyCode keyCode = KeyCode.None;
        if (key != null)
        {
            keyCode = (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
            Input.SimulateKey(keyCode, true);
        }
        Input.SimulateMousePress(ScreenPointOfCell(x, y));
        Simulation.Step();
        Input.SimulateMouseRelease();
        Simulation.Step();
        if (key != null)
        {
            Input.SimulateKey(keyCode, false);
        }
        // A finger's tap, and the pause before the next touch, outlast a piece's selection preview.
        Simulation.Run(0.3f);
    }

    void Swipe(float x, float y, string direction)
    {
        Vector3 step;
        switch (direction)
        {
            case "up": step = Vector3.up; break;
            case "down": step = Vector3.down; break;
            case "left": step = Vector3.left; break;
            case "right": step = Vector3.right; break;
            default: throw new ArgumentException("direction is up, down, left or right");
        }
        // A finger takes a moment to travel, long enough for the touch's own selection preview.
        Input.SimulateTouch(ScreenPointOfCell(x, y), TouchPhase.Began);
        Simulation.Run(0.5f);
        Input.SimulateTouch(ScreenPointOfCell(x + step.x * 2, y + step.y * 2), TouchPhase.Ended);
        Simulation.Step();
    }

    /// <summary>
    /// An active object by name, else an inactive child of an active one: a button in Unity may
    /// target an object that its method then activates.
    /// </summary>
    static GameObject Find(string name)
    {
        GameObject obj = GameObject.Find(name);
        if (obj != null)
        {
            return obj;
        }
        foreach (Transform parent in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                {
                    return child.gameObject;
                }
            }
        }
        throw new ArgumentException("no object named " + name);
    }

    /// <summary>
    /// What a UI button's OnClick does in Unity: calls a public method of a component on the object.
    /// </summary>
    void Press(string objectName, string methodName, string argument)
    {
        GameObject obj = Find(objectName);
        foreach (MonoBehaviour component in obj.GetComponents<MonoBehaviour>())
        {
            MethodInfo method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (method == null)
            {
                continue;
            }
            object[] arguments = argument == null ? new object[0] :
                new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            try
            {
                object result = method.Invoke(component, arguments);
                if (result is IEnumerator routine)
                {
                    component.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                // Unity logs what a button's handler throws, and the game goes on.
                Debug.LogException(e.InnerException);
            }
            Simulation.Step();
            return;
        }
        throw new ArgumentException(objectName + " has no public method " + methodName);
    }

    /// <summary>
    /// The board as the screen shows it, top row first, from the objects standing on each cell.
    /// </summary>
    public string BoardText()
    {
        GameObject[,] board = _scene.Board;
        if (board == null)
        {
            return "no board\n";
        }
        int width = board.GetLength(0), height = board.GetLength(1);
        string[,] cells = new string[width, height];
        foreach (Transform transform in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            int x = (int)Math.Round(transform.position.x), y = (int)Math.Round(transform.position.y);
            if (x < 0 || y < 0 || x >= width || y >= height || transform.GetComponent<SpriteRenderer>() == null)
            {
                continue;
            }
            string mark = CellMark(transform.gameObject);
            if (mark != null && Rank(mark) > Rank(cells[x, y]))
            {
                cells[x, y] = mark;
            }
        }
        var text = new StringBuilder();
        for (int y = height - 1; y >= 0; y--)
        {
            for (int x = 0; x < width; x++)
            {
                text.Append(cells[x, y] ?? " .");
            }
            text.Append('\n');
        }
        return text.ToString();
    }

    static string CellMark(GameObject obj)
    {
        Box box = obj.GetComponent<Box>();
        BoxLevelEditor editorBox = obj.GetComponent<BoxLevelEditor>();
        if (obj.tag == "Blocks" || (box != null && box.DidExtension) || (editorBox != null && editorBox.DidExtension))
        {
            return " #";
        }
        if (box != null || editorBox != null)
        {
            bool warp = box is WarpPiece || editorBox is WarpElementLevelEditor;
            int range = box != null ? box.extendBox : editorBox.extendBox;
            return (warp ? "w" : " ") + range;
        }
        if (obj.name == "PreviewCircle")
        {
            return obj.GetComponent<SpriteRenderer>().enabled ? " o" : null;
        }
        return obj.tag == "Finish" ? " G" : null;
    }

    static int Rank(string mark)
    {
        return mark == null ? 0 : mark == " G" ? 1 : mark == " o" ? 2 : 3;
    }

    /// <summary>
    /// The current screen, each active Text as "name: text", each active Image as "name: image",
    /// its colour and its sprite or fill where one is set, and the colours in use.
    /// </summary>
    public string UiText()
    {
        var text = new StringBuilder();
        text.Append("screen: " + _scene.ScreenName + "\n");
        foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled).OrderBy(t => t.name, StringComparer.Ordinal))
        {
            text.Append(label.name + ": " + label.text.Replace("\n", " ") + "\n");
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.enabled).OrderBy(i => i.name, StringComparer.Ordinal))
        {
            text.Append(image.name + ": image " + ExampleScene.Hex(image.color) + (image.sprite != null ? ", sprite " + image.sprite.name : "")
                + (image.fillSet ? ", fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + "\n");
        }
        text.Append("colours: " + _scene.Colours + "\n");
        return text.ToString();
    }
}
