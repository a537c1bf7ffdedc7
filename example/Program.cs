using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Loads "Main", runs frames until the start scene is up, then
/// turns typed commands, one a line, into the user's keyboard, mouse and UI input.
/// </summary>
public static class Program
{
    static bool quit;

    public static void Main()
    {
        Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
            Run(line.Trim());
    }

    public static void Start()
    {
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Main");
        do
            Engine.Frame();
        while (SceneManager.GetSceneByName(Scenes.Start) == null);
    }

    public static void Run(string line)
    {
        if (line.Length == 0 || line.StartsWith("#"))
            return;
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        bool isKey = Enum.TryParse(rest, out KeyCode key);
        switch (words[0])
        {
            case "frames":
                for (int i = int.Parse(rest); i > 0; i--)
                    Engine.Frame();
                break;
            case "key":
                Run("hold " + rest);
                Run("release " + rest);
                break;
            case "hold" when isKey:
                Input.Press(key);
                Engine.Frame();
                break;
            case "release" when isKey:
                Input.Release(key);
                Engine.Frame();
                break;
            case "hold":
            case "release":
            case "ui":
                string[] parts = rest.Split(' ');
                GameObject control = Find(parts[0]);
                if (control == null)
                    Console.WriteLine("no object " + parts[0]);
                else if (words[0] == "ui")
                    Click(control, parts.Length > 1 ? parts[1] : null);
                else
                    Pointer(control, words[0] == "hold");
                break;
            case "mouse":
                MoveMouse(rest);
                break;
            case "scroll":
                Input.Scroll(float.Parse(rest, CultureInfo.InvariantCulture));
                Engine.Frame();
                break;
            case "type":
                GameObject selected = EventSystem.current.currentSelectedGameObject;
                TMP_InputField field = selected == null ? null : selected.GetComponent<TMP_InputField>();
                if (field == null)
                    Console.WriteLine("no input field selected");
                else
                    field.text = rest;
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command " + words[0]);
                break;
        }
    }

    /// <summary>
    /// The first active object of the loaded scenes whose path is the name or ends with "/name".
    /// </summary>
    public static GameObject Find(string name) =>
        Objects().FirstOrDefault(o => Path(o) == name || Path(o).EndsWith("/" + name));

    static IEnumerable<GameObject> Objects() =>
        Enumerable.Range(0, SceneManager.sceneCount).SelectMany(i => SceneManager.GetSceneAt(i).GetRootGameObjects()).SelectMany(Active);

    static IEnumerable<GameObject> Active(GameObject o) => !o.activeSelf ? Enumerable.Empty<GameObject>() :
        Enumerable.Range(0, o.transform.childCount).SelectMany(i => Active(o.transform.GetChild(i).gameObject)).Prepend(o);

    static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

    static void MoveMouse(string target)
    {
        string[] xy = target.Split(' ');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            Input.MoveMouse(new Vector3(x, float.Parse(xy[1], CultureInfo.InvariantCulture), 0));
        else
        {
            GameObject o = Find(target);
            if (o == null)
            {
                Console.WriteLine("no object " + target);
                return;
            }
            Collider collider = o.GetComponent<Collider>();
            Vector3 screen = Camera.main.WorldToScreenPoint(collider == null ? o.transform.position : collider.bounds.center);
            Input.MoveMouse(new Vector3(screen.x, screen.y, 0));
        }
        Engine.Frame();
    }

    /// <summary>
    /// A real click: the pointer enters, goes down (the control acts before the scripts' Update),
    /// goes up and leaves.
    /// </summary>
    static void Click(GameObject control, string value)
    {
        Pointer(control, true, () =>
        {
            Button button = control.GetComponent<Button>();
            if (button != null && !button.interactable)
                return;
            button?.onClick.Invoke();
            if (control.GetComponent<Toggle>() is Toggle toggle)
                toggle.isOn = value == null ? !toggle.isOn : bool.Parse(value);
            if (control.GetComponent<Slider>() is Slider slider && value != null)
                slider.value = float.Parse(value, CultureInfo.InvariantCulture);
            if (control.GetComponent<Dropdown>() is Dropdown dropdown && value != null)
                dropdown.value = int.Parse(value);
        });
        Pointer(control, false);
    }

    /// <summary>
    /// Down: the pointer enters the control and its parents and goes down on it, one frame. Up: it
    /// goes up, one frame, and leaves.
    /// </summary>
    static void Pointer(GameObject control, bool down, Action act = null)
    {
        var data = new PointerEventData(EventSystem.current);
        if (down)
        {
            Handlers<IPointerEnterHandler>(control, true).ForEach(h => h.OnPointerEnter(data));
            Input.Press(KeyCode.Mouse0);
            Engine.Frame(() =>
            {
                Handlers<IPointerDownHandler>(control, false).ForEach(h => h.OnPointerDown(data));
                act?.Invoke();
            });
            return;
        }
        Input.Release(KeyCode.Mouse0);
        Engine.Frame(() => Handlers<IPointerUpHandler>(control, false).ForEach(h => h.OnPointerUp(data)));
        Handlers<IPointerExitHandler>(control, true).ForEach(h => h.OnPointerExit(data));
    }

    static List<T> Handlers<T>(GameObject control, bool parents)
    {
        var handlers = new List<T>();
        for (Transform t = control.transform; t != null; t = parents ? t.parent : null)
            handlers.AddRange(t.gameObject.GetComponents<T>());
        return handlers;
    }

    static void Show()
    {
        var names = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
        Console.WriteLine("scenes: " + string.Join(", ", names) + " (active " + SceneManager.GetActiveScene().name + ")");
        Console.WriteLine("modes: ActiveMode=" + ModeSwitch.ActiveMode + " ActivePlanningMode=" + ModeSwitch.ActivePlanningMode + " ActiveBrowsingMode="
            + ModeSwitch.ActiveBrowsingMode + " firstPersonMode=" + ModeSwitch.firstPersonMode + " cursorOverUI=" + ModeSwitch.cursorOverUI);
        Camera main = Camera.main;
        Console.WriteLine("main camera: " + (main == null ? "none" : main.name + " " + main.transform.position));
        Console.WriteLine("locale: " + LocalizationSettings.SelectedLocale.name);
        foreach (GameObject o in Objects())
            Console.WriteLine(Describe(o));
    }

    static string Describe(GameObject o)
    {
        Transform t = o.transform;
        string line = Path(o) + " [" + o.tag + "] " + t.position;
        if (Vector3.Distance(t.localScale, Vector3.one) > 1e-4f)
            line += " scale=" + t.localScale;
        if (Vector3.Distance(t.forward, Vector3.forward) > 1e-4f)
            line += " forward=" + t.forward;
        if (o.GetComponent<TMP_Text>() is TMP_Text text)
            line += " text=\"" + text.text + "\"";
        if (o.GetComponent<TMP_InputField>() is TMP_InputField field)
            line += " text=\"" + field.text + "\"";
        if (o.GetComponent<Toggle>() is Toggle toggle)
            line += " isOn=" + toggle.isOn;
        if (o.GetComponent<Slider>() is Slider slider)
            line += " value=" + Number(slider.value);
        if (o.GetComponent<Dropdown>() is Dropdown dropdown)
            line += " value=" + dropdown.value + (dropdown.value < dropdown.options.Count ? " \"" + dropdown.options[dropdown.value].text + "\"" : "");
        if (o.GetComponent<Renderer>() is Renderer renderer && renderer.material != null)
            line += " color=" + Rgb(renderer.material.color);
        if (o.GetComponent<Light>() is Light light)
            line += " light=" + Rgb(light.color) + " spotAngle=" + Number(light.spotAngle);
        return line;
    }

    static string Number(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);

    static string Rgb(Color color) => "(" + Number(color.r) + ", " + Number(color.g) + ", " + Number(color.b) + ")";
}
