// The console player: does the Unity player's part. It loads the first scene, runs frames at 60 per
// second of game time and reads typed commands from standard input (see README).
using System;
using System.Globalization;
using TheNextFlow.UnityPlugins;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Commands run one at a time on one thread. Each command changes input or UI state and then steps
/// the engine, so the next command sees the frame that followed the change.
/// </summary>
public static class Program {
    /// <summary>
    /// About 0.0167 s. It is the step size for every Engine call in this class, and also the
    /// shortest time a key is held.
    /// </summary>
    const float FrameTime = 1f / 60f;

    public static int Main(string[] args) {
        string data = null;
        // The loop stops one short of the end, so a trailing "--data" with no value is ignored
        // instead of indexing past the array. If the flag is given twice, the last value wins.
        for (int i = 0; i < args.Length - 1; i++) {
            if (args[i] == "--data") {
                data = System.IO.Path.GetFullPath(args[i + 1]);
            }
        }
        if (data == null) {
            data = System.IO.Path.Combine(Environment.CurrentDirectory, "PlayerData");
        }
        // The folder is created before Engine.Reset receives it. If the folder already exists,
        // nothing changes.
        System.IO.Directory.CreateDirectory(data);
        Engine.Reset(data);
        Debug.Log("Player: data folder " + data);
        SceneManager.LoadScene("AppEntry");
        // One step runs before any input is read, so the scene load gets a frame before the first
        // command looks for its objects.
        Engine.Step(FrameTime);

        string line;
        // The loop ends when the app requests quit, when standard input ends (ReadLine gives
        // null), or on a "quit" command.
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null) {
            // The line splits into at most three words, dropping empties. For example, "type
            // Canvas/Field hello world" gives "type", "Canvas/Field" and "hello world", so a third
            // word keeps its inner spaces.
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) {
                continue;
            }
            // Only real commands are echoed, and before their output, so a transcript pairs each
            // command with its result.
            Console.WriteLine("> " + line.Trim());
            // A bad key name, an unparsable number, a missing argument or a missing object only
            // prints its message, and the next line is read.
            try {
                if (words[0] == "quit") {
                    break;
                }
                Run(words);
            }
            catch (Exception ex) {
                Console.WriteLine("Player: " + ex.Message);
            }
        }
        // The same folder is reset again on the way out.
        Engine.Reset(data);
        return 0;
    }

    static void Run(string[] words) {
        switch (words[0]) {
            case "wait":
                // With no number, "wait" runs for 1 second, the default from Seconds.
                Engine.Run(Seconds(words, 1), FrameTime);
                break;
            case "key":
                // Key names parse ignoring case, so "space" and "Space" name the same KeyCode.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                Input.SetKey(key, true);
                // The hold is never shorter than one frame, so "key Escape 0" still holds for
                // FrameTime. The extra step after release lets a frame see the key up.
                Engine.Run(Math.Max(Seconds(words, 2), FrameTime), FrameTime);
                Input.SetKey(key, false);
                Engine.Step(FrameTime);
                break;
            case "drag":
                // words[1] is the horizontal distance and words[2] the duration, defaulting to 1
                // second.
                Drag(float.Parse(words[1], CultureInfo.InvariantCulture), Seconds(words, 2));
                break;
            case "click":
                Click(Rest(words));
                break;
            case "type":
                // The rest splits at its first space into path and text. "type Canvas/Field" with
                // no text sets the field to "".
                string[] pathAndText = Rest(words).Split(' ', 2);
                InputField field = Find(pathAndText[0]).GetComponent<InputField>();
                field.text = pathAndText.Length > 1 ? pathAndText[1] : "";
                Engine.Step(FrameTime);
                break;
            case "show":
                // With no path, every root is printed.
                Show(words.Length > 1 ? Rest(words) : null);
                break;
            case "choose":
                // Rest(words) is the dialog button label. Whether Choose accepted it decides which
                // message prints.
                Console.WriteLine(MobileNativePopups.Choose(Rest(words)) ? "Player: chose " + Rest(words) : "Player: no such dialog button");
                Engine.Step(FrameTime);
                break;
            default:
                Console.WriteLine("Player: commands are wait, key, drag, click, type, show, choose, quit");
                break;
        }
    }

    static string Rest(string[] words) {
        // Joins words 1 onward with single spaces, so several spaces between a path and its text
        // collapse to one. With only a command word, it returns "".
        return string.Join(" ", words, 1, words.Length - 1);
    }

    static float Seconds(string[] words, int index) {
        // Invariant culture makes "0.5" parse the same under any locale. A missing word gives 1
        // second.
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 1f;
    }

    // A touch in the lower half of the screen, from its centre: Began, then Moved by an even share of dx each
    // frame for the given time, then Ended.
    static void Drag(float dx, float seconds) {
        // Example: 0.5 s gives round(30) = 30 frames. A zero or tiny duration still gives 1 frame.
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        float x = Screen.width * 0.5f, y = Screen.height * 0.25f;
        Input.SetTouches(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
        Engine.Step(FrameTime);
        // On step i the touch is at x + dx·i/frames, so the last Moved frame lands exactly on x +
        // dx. For example, dx = 300 over 30 frames moves 10 per frame.
        for (int i = 1; i <= frames; i++) {
            Input.SetTouches(new Touch { position = new Vector2(x + dx * i / frames, y), deltaPosition = new Vector2(dx / frames, 0), phase = TouchPhase.Moved });
            Engine.Step(FrameTime);
        }
        Input.SetTouches(new Touch { position = new Vector2(x + dx, y), phase = TouchPhase.Ended });
        Engine.Step(FrameTime);
        // Called with no touches, so later frames see no touch left over.
        Input.SetTouches();
    }

    static void Click(string path) {
        GameObject go = Find(path);
        Button button = go.GetComponent<Button>();
        // A missing or disabled button is only reported, not thrown. The frame below is stepped in
        // every case.
        if (button == null) {
            Console.WriteLine("Player: " + path + " has no button");
        }
        else if (!button.interactable || !button.isActiveAndEnabled) {
            Console.WriteLine("Player: " + path + " is not interactable");
        }
        else {
            button.onClick.Invoke();
        }
        Engine.Step(FrameTime);
    }

    static GameObject Find(string path) {
        // Splits at the first '/' only: "Canvas/HomePanel/StartButton" gives root "Canvas" and
        // path "HomePanel/StartButton" under it.
        string[] parts = path.Split('/', 2);
        // Roots sharing a name are tried in order. The first whose path resolves to an active
        // object is returned.
        foreach (GameObject root in Engine.Roots) {
            if (root.name == parts[0]) {
                Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                if (t != null && t.gameObject.activeInHierarchy) {
                    return t.gameObject;
                }
            }
        }
        // Reached when no root matches or each match is missing or inactive. Main catches the
        // exception and prints it.
        throw new ArgumentException("no active object at " + path);
    }

    static void Show(string path) {
        if (path == null) {
            foreach (GameObject root in Engine.Roots) {
                Print(root.transform, root.name);
            }
        }
        else {
            Print(Find(path).transform, path);
        }
        // Dialog buttons waiting for "choose" are listed after the tree.
        if (MobileNativePopups.PendingButtons != null) {
            Console.WriteLine("dialog buttons: " + string.Join(" | ", MobileNativePopups.PendingButtons));
        }
    }

    static void Print(Transform t, string path) {
        // An inactive object is skipped along with all its children.
        if (!t.gameObject.activeInHierarchy) {
            return;
        }
        string line = path;
        Text text = t.GetComponent<Text>();
        if (text != null && text.enabled) {
            line += " \"" + text.text + "\"";
        }
        TextMeshPro tmp = t.GetComponent<TextMeshPro>();
        // An object with both a Text and a TextMeshPro shows both strings.
        if (tmp != null && tmp.enabled) {
            line += " \"" + tmp.text + "\"";
        }
        Button button = t.GetComponent<Button>();
        if (button != null) {
            line += button.interactable ? " [button]" : " [button, off]";
        }
        Console.WriteLine(line);
        // Child paths are built as parent/child, so a printed path can be passed straight back to
        // click, type or show.
        foreach (Transform child in t) {
            Print(child, path + "/" + child.name);
        }
    }
}
