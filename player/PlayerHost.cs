/*
 * Reads KEY=VALUE arguments into PlayerPrefs, builds and loads the first scene, then reads console
 * lines until Engine.Quit is set or input ends, running each as one command. Execute splits a line
 * into a verb, an object name and the rest, finds the named active object, and either calls its
 * Button or pointer handlers, presses a key, fills an InputField, runs the engine for some
 * seconds, or prints the screen. Most commands end with one Engine.Step, so their effects show in
 * the next frame. Show and Describe print the hierarchy depth-first as indented lines, one per
 * object.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity Player's part: loads the scenes, runs frames and turns typed commands into
/// touches and keys. Arguments KEY=VALUE are saved PlayerPrefs, as on a device that played before.
/// </summary>
public static class PlayerHost
{
    public const string Usage = "commands: click NAME | down NAME | up NAME | key KEY | type NAME TEXT | wait SECONDS | show [NAME]  (NAME#2: the second of that name)";

    public static void Main(string[] args)
    {
        // Number formatting in Show, such as ToString("F2") and appended floats, then uses '.'
        // whatever the machine's culture is.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        // A count of 2 keeps any later '=' in the value, so "name=a=b" stores "a=b" under "name";
        // arguments without '=' are skipped.
        foreach (string[] pref in args.Select(a => a.Split('=', 2)).Where(p => p.Length == 2))
        {
            // "coins=100" is stored as an int, while "coins=1.5" is stored as a string.
            if (int.TryParse(pref[1], out int number)) PlayerPrefs.SetInt(pref[0], number);
            else PlayerPrefs.SetString(pref[0], pref[1]);
        }
        Start();
        Console.WriteLine(Usage);
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            // A failing command is logged and the loop goes on with the next line.
            try { Execute(line); }
            catch (Exception exception) { Engine.LogException(exception); }
        }
    }

    /// <summary>
    /// Registers the scenes and runs the first frame, which loads scene 0.
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Step();
    }

    public static void Execute(string line)
    {
        // At most three words, so TEXT keeps its spaces: "type Field hello world" gives words[2] =
        // "hello world".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string name = words.Length > 1 ? words[1] : null;
        GameObject target = name == null ? null : Find(name);
        // For wait and key, the second word is an argument, not an object; show with no name
        // prints everything.
        bool needsTarget = words[0] != "wait" && words[0] != "key" && (words[0] != "show" || name != null);
        if (needsTarget && target == null)
        {
            Console.WriteLine(name == null ? Usage : "no active object " + name);
            return;
        }
        switch (words[0])
        {
            case "click":
                Button button = target.GetComponent<Button>();
                // A Button's onClick is invoked directly and its pointer handlers are skipped.
                if (button != null) button.onClick.Invoke();
                else
                {
                    Down(target);
                    Up(target);
                }
                break;
            case "down":
                Down(target);
                break;
            case "up":
                Up(target);
                break;
            case "key":
                // The parse ignores case, so "key space" gives KeyCode.Space; break then steps
                // again, so key runs two frames.
                Input.Press(Enum.Parse<KeyCode>(name, true));
                Engine.Step();
                break;
            case "type":
                InputField field = target.GetComponent<InputField>();
                field.ActivateInputField();
                // With no TEXT given, the field is cleared.
                field.text = words.Length > 2 ? words[2] : "";
                break;
            case "wait":
                // Returns before the shared Step, because Run already advanced the frames.
                Engine.Run(float.Parse(name, CultureInfo.InvariantCulture));
                return;
            case "show":
                Console.Write(Show(name));
                return;
            default:
                Console.WriteLine(Usage);
                return;
        }
        Engine.Step();
    }

    static void Down(GameObject target)
    {
        IPointerDownHandler handler = target.GetComponent<IPointerDownHandler>();
        // The event carries default data; an object with no handler ignores the press.
        if (handler != null) handler.OnPointerDown(new PointerEventData());
    }

    static void Up(GameObject target)
    {
        IPointerUpHandler handler = target.GetComponent<IPointerUpHandler>();
        if (handler != null) handler.OnPointerUp(new PointerEventData());
    }

    /// <summary>
    /// The active object of that name; NAME#k is the k-th one.
    /// </summary>
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        // "Box#2" skips one match; a suffix that isn't a number throws FormatException, which the
        // Main loop logs.
        int skip = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        return Engine.Live().Where(g => g.name == parts[0] && g.activeInHierarchy).Skip(skip).FirstOrDefault();
    }

    /// <summary>
    /// The screen in words: the active objects (under NAME) with their text, sprite, fill and pose,
    /// then the sounds playing.
    /// </summary>
    public static string Show(string name)
    {
        var screen = new StringBuilder("scene " + Engine.SceneIndex + ", time scale " + Time.timeScale + "\n");
        GameObject top = name == null ? null : Find(name);
        // A found NAME limits the output to that subtree; otherwise every root with activeSelf is
        // printed.
        foreach (GameObject root in top != null ? new[] { top } : Engine.Live().Where(g => g.transform.parent == null && g.activeSelf).ToArray())
            Describe(root, 0, screen);
        SoundController sound = SoundController.Instance;
        screen.AppendLine("sounds playing: " + (sound == null ? "" : string.Join(", ", sound.src.Where(s => s.isPlaying).Select(s => s.clip.name + (s.loop ? " (loop)" : "")))));
        return screen.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder screen)
    {
        Transform t = go.transform;
        screen.Append(new string(' ', depth * 2)).Append(go.name).Append(" pos=").Append((Vector2)t.localPosition);
        // Rotation and scale are printed only when they differ from the default.
        if (t.localEulerAngles.z != 0f) screen.Append(" rot=").Append(t.localEulerAngles.z.ToString("F0"));
        if (t.localScale != Vector3.one) screen.Append(" scale=").Append((Vector2)t.localScale);
        if (t is RectTransform rect) screen.Append(" size=").Append(rect.sizeDelta);
        Text text = go.GetComponent<Text>();
        // Newlines are escaped so each object stays on one output line.
        if (text != null) screen.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
        Image image = go.GetComponent<Image>();
        if (image != null && image.sprite != null) screen.Append(" sprite=").Append(image.sprite.name);
        if (image != null && image.type == Image.Type.Filled) screen.Append(" fill=").Append(image.fillAmount.ToString("F2"));
        if (image != null && image.color != Color.white) screen.Append(" color=").Append(image.color);
        screen.AppendLine();
        // Only children with activeSelf are visited, so an inactive branch hides all of its
        // descendants.
        foreach (Transform child in Enumerable.Range(0, t.childCount).Select(t.GetChild))
            if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, screen);
    }
}
