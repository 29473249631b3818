// The host's part that Unity plays for the game: the build list, frames from standard input, and a print of the loaded objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Animations.Rigging;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    static readonly List<string> axesSet = new List<string>(), buttonsSet = new List<string>();

    static void Main()
    {
        Setup();
        SceneManager.LoadScene(0);
        Run(Console.In);
        Console.Write(Print());
    }

    /// <summary>A new run: an empty world and the build list.</summary>
    public static void Setup()
    {
        Engine.Reset();
        SceneManager.AddToBuild("StartGame", Scenes.StartGame);
        SceneManager.AddToBuild("Design", Scenes.Design);
        SceneManager.AddToBuild("Lobby", Scenes.Lobby);
    }

    /// <summary>One line a frame until the input ends or the game quits.</summary>
    public static void Run(TextReader input)
    {
        string line;
        while (!Application.quitRequested && (line = input.ReadLine()) != null) Line(line);
    }

    /// <summary>
    /// An optional frame count, then keys or mouse buttons held, Name=value for a UI element (else an
    /// input axis or button, '_' for a space), and names of buttons clicked on the first frame.
    /// </summary>
    public static void Line(string line)
    {
        var tokens = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).ToList();
        int count = 1;
        if (tokens.Count > 0 && int.TryParse(tokens[0], out count)) tokens.RemoveAt(0);
        else count = 1;

        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode))) Input.SetKey(key, false);
        axesSet.ForEach(a => Input.SetAxis(a, 0f));
        buttonsSet.ForEach(b => Input.SetButton(b, false));
        axesSet.Clear();
        buttonsSet.Clear();

        var clicks = new List<Button>();
        foreach (var token in tokens)
        {
            int eq = token.IndexOf('=');
            if (eq > 0) Set(token.Substring(0, eq), token.Substring(eq + 1));
            else if (!char.IsDigit(token[0]) && Enum.TryParse(token, out KeyCode key)) Input.SetKey(key, true);
            else if (GameObject.Find(token)?.GetComponent<Button>() is Button button) clicks.Add(button);
            else Console.WriteLine("Unknown input: " + token);
        }

        for (int i = 0; i < count && !Application.quitRequested; i++)
        {
            if (i == 0) clicks.ForEach(b => b.onClick.Invoke());
            Engine.Frame();
        }
    }

    static void Set(string name, string value)
    {
        var target = GameObject.Find(name);
        float number = float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0f;
        if (target?.GetComponent<TMP_InputField>() is TMP_InputField field) field.text = value.Replace('_', ' ');
        else if (target?.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown) dropdown.value = (int)number;
        else if (target?.GetComponent<Slider>() is Slider slider) slider.value = number;
        else if (target?.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = value == "true";
        else if (value == "true" || value == "false")
        {
            Input.SetButton(name.Replace('_', ' '), value == "true");
            buttonsSet.Add(name.Replace('_', ' '));
        }
        else
        {
            Input.SetAxis(name.Replace('_', ' '), number);
            axesSet.Add(name.Replace('_', ' '));
        }
    }

    /// <summary>
    /// Each loaded object: its path, whether it is active, its position, what else shows of it (see
    /// Shows) and any text it shows.
    /// </summary>
    public static string Print()
    {
        var text = new StringBuilder();
        foreach (var g in UnityEngine.Object.FindObjectsByType<GameObject>(FindObjectsInactive.Include, FindObjectsSortMode.None))
        {
            var path = g.name;
            for (var t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            text.Append(path).Append(g.activeInHierarchy ? " active " : " inactive ").Append(g.transform.position).Append(Shows(g));
            var shown = g.GetComponent<TMP_Text>()?.text ?? g.GetComponent<TMP_InputField>()?.text;
            if (g.GetComponent<TMP_Dropdown>() is TMP_Dropdown d && d.options.Count > 0) shown = d.options[d.value].text;
            if (!string.IsNullOrEmpty(shown)) text.Append(" \"").Append(shown).Append('"');
            text.AppendLine();
        }
        return text.ToString();
    }

    /// <summary>
    /// Its own turn and scale when not plain, its material and colour, its spring rope's length, its
    /// IK weight, whether its animator runs (with its played state and the flags that are on), a UI
    /// image's colour and size, each script that is off, and the time scale on the time controller.
    /// </summary>
    static string Shows(GameObject g)
    {
        var shows = new StringBuilder();
        if (g.transform.localRotation != Quaternion.identity) shows.Append(" turned ").Append(g.transform.localEulerAngles);
        if (g.transform.localScale != Vector3.one) shows.Append(" scaled ").Append(g.transform.localScale);
        if (g.GetComponent<Renderer>()?.material is Material material) shows.Append(' ').Append(material.name).Append(' ').Append(material.color);
        if (g.GetComponent<SpringJoint>() is SpringJoint joint) shows.Append(" rope ").Append(Number(joint.maxDistance));
        if (g.GetComponent<TwoBoneIKConstraint>() is TwoBoneIKConstraint ik) shows.Append(" weight ").Append(Number(ik.weight));
        if (g.GetComponent<Animator>() is Animator animator)
        {
            shows.Append(animator.enabled ? " animator on" : " animator off");
            if (animator.playedState != "") shows.Append(" playing ").Append(animator.playedState);
            if (animator.flagsOn.Any()) shows.Append(" flags ").Append(string.Join(",", animator.flagsOn));
        }
        if (g.GetComponent<Image>() is Image image) shows.Append(" image ").Append(image.color).Append(" size ").Append(image.rectTransform.sizeDelta);
        foreach (var script in g.GetComponentsInChildren<MonoBehaviour>(true).Where(b => b.gameObject == g && !b.enabled))
            shows.Append(" off ").Append(script.GetType().Name);
        if (g.GetComponent<TimeController>() != null) shows.Append(" time scale ").Append(Number(Time.timeScale));
        return shows.ToString();
    }

    static string Number(float value) => value.ToString("F2", CultureInfo.InvariantCulture);
}
