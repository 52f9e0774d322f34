using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: loads the scene, runs the frame loop, takes one typed command at a time
/// and prints the screen.
/// </summary>
public class ScenePlayer
{
    public ScenePlayer()
    {
        EngineHost.Load(GameScene.Build());
        EngineHost.RunFrames(1);
    }

    public bool Quit => EngineHost.QuitRequested;

    /// <summary>Runs one command, at least one frame, and returns what it printed and the screen.</summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string error = words.Length == 0 ? "no command" : Execute(words);
        return (error != null ? error + "\n" : "") + Screen();
    }

    string Execute(string[] words)
    {
        string command = words[0];
        if (command == "back" || command == "show" || command == "pause" || command == "resume")
        {
            if (command == "back")
                EngineHost.Back();
            else if (command != "show")
                EngineHost.Pause(command == "pause");
            EngineHost.RunFrames(1);
            return null;
        }
        if (command == "wait")
        {
            if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                return "usage: wait SECONDS";
            EngineHost.RunSeconds(seconds);
            return null;
        }
        if (!new[] { "click", "press", "release", "type", "toggle" }.Contains(command))
            return "unknown command: " + command;
        if (words.Length < 2)
            return "usage: " + command + " NAME";
        GameObject target = Find(words[1]);
        if (target == null)
            return "no active object named " + words[1];
        switch (command)
        {
            case "click":
                if (!target.GetComponent<Button>())
                    return words[1] + " is not a button";
                EngineHost.Click(target.GetComponent<Button>());
                break;
            case "press":
                EngineHost.PointerDown(target);
                break;
            case "release":
                EngineHost.PointerUp(target);
                break;
            case "type":
                if (!target.GetComponent<InputField>())
                    return words[1] + " is not an input field";
                target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                break;
            case "toggle":
                if (!target.GetComponent<Toggle>())
                    return words[1] + " is not a toggle";
                target.GetComponent<Toggle>().isOn = !target.GetComponent<Toggle>().isOn;
                break;
        }
        EngineHost.RunFrames(1);
        return null;
    }

    /// <summary>NAME is the first active object of that name in hierarchy order, NAME#N the N-th.</summary>
    public GameObject Find(string name)
    {
        int index = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
            name = name.Substring(0, hash);
        return Active().Where(go => go.name == name).Skip(index - 1).FirstOrDefault();
    }

    static System.Collections.Generic.IEnumerable<GameObject> Active()
    {
        foreach (var root in EngineHost.Roots.ToArray())
            foreach (var go in Walk(root))
                yield return go;
    }

    static System.Collections.Generic.IEnumerable<GameObject> Walk(GameObject go)
    {
        if (!go.activeInHierarchy)
            yield break;
        yield return go;
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (var child in Walk(go.transform.GetChild(i).gameObject))
                yield return child;
    }

    /// <summary>
    /// Every active Text and input field as "Name: text" (with its colour unless white), toggles
    /// as on or off, filled images as a percentage, images with a sprite as &lt;Name&gt; and
    /// buttons as [Name].
    /// </summary>
    public string Screen()
    {
        var screen = new StringBuilder("-- screen --\n");
        foreach (var go in Active())
        {
            if (go.GetComponent<Text>() is Text text && text)
                screen.Append(go.name + ": " + Plain(text.text) + Colour(text.color) + "\n");
            if (go.GetComponent<InputField>() is InputField field && field)
                screen.Append(go.name + ": " + Plain(field.text) + "\n");
            if (go.GetComponent<Toggle>() is Toggle toggle && toggle)
                screen.Append(go.name + ": " + (toggle.isOn ? "on" : "off") + "\n");
            Image image = go.GetComponent<Image>();
            if (image && image.type == Image.Type.Filled)
                screen.Append(go.name + ": " + Mathf.RoundToInt(image.fillAmount * 100) + "%\n");
            else if (image && image.sprite)
                screen.Append("<" + go.name + ">\n");
            if (go.GetComponent<Button>() is Button button && button)
                screen.Append("[" + go.name + "]" + (button.interactable ? "" : " (disabled)") + "\n");
        }
        return screen.ToString();
    }

    /// <summary>Rich-text tags are rendered away; line breaks show as \n.</summary>
    static string Plain(string text) => Regex.Replace(text, "</?(size|color|b|i)(=[^>]*)?>", "").Replace("\n", "\\n");

    static string Colour(Color c)
    {
        if (c == Color.white)
            return "";
        if (c == Color.green)
            return " (green)";
        if (c == Color.red)
            return " (red)";
        return " (#" + ((Color32Hex(c.r) << 16) | (Color32Hex(c.g) << 8) | Color32Hex(c.b)).ToString("X6") + ")";
    }

    static int Color32Hex(float channel) => (int)Math.Round(channel * 255);

    public void Close() => EngineHost.Unload();
}
