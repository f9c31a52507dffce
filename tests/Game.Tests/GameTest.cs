using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base of the tests: a fresh engine with its own data folder, the game started the way the
/// player starts it (scene AppEntry), and the log kept for checks.
/// </summary>
public abstract class GameTest : IDisposable {
    protected readonly string data = Path.Combine(Path.GetTempPath(), "snake-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> log = new List<string>();

    protected GameTest() {
        Directory.CreateDirectory(data);
        Engine.Reset(data);
        Engine.LogHook += log.Add;
    }

    public virtual void Dispose() {
        Engine.LogHook -= log.Add;
        Engine.Reset(data);
        try { Directory.Delete(data, true); } catch (IOException) { }
    }

    /// <summary>Starts the game at AppEntry and runs until the home screen of MainGame is up.</summary>
    protected void Launch(float seconds = 3) {
        SceneManager.LoadScene("AppEntry");
        Engine.Run(seconds);
    }

    /// <summary>Quits and starts again with the same saved data.</summary>
    protected void Restart(float seconds = 3) {
        Engine.Reset(data);
        Launch(seconds);
    }

    protected static GameObject Find(string path) {
        string[] parts = path.Split('/', 2);
        foreach (GameObject root in Engine.Roots) {
            if (root.name == parts[0]) {
                Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
                if (t != null) {
                    return t.gameObject;
                }
            }
        }
        return null;
    }

    protected static bool IsShown(string path) {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>Presses the button at path, as the console player's click does.</summary>
    protected static void Click(string path, float seconds = 0.1f) {
        Button button = Find(path).GetComponent<Button>();
        Assert.True(button.interactable && button.isActiveAndEnabled, path + " is not clickable");
        button.onClick.Invoke();
        Engine.Run(seconds);
    }

    protected static string TextOf(string path) {
        return Find(path).GetComponent<Text>().text;
    }

    protected static void HoldKey(KeyCode key, float seconds) {
        Input.SetKey(key, true);
        Engine.Run(seconds);
        Input.SetKey(key, false);
        Engine.Step();
    }

    protected void AssertNoException() {
        Assert.DoesNotContain(log, line => line.StartsWith("Exception: ") || line.StartsWith("Error: "));
    }

    protected bool Logged(string part) {
        return log.Any(line => line.Contains(part));
    }
}
