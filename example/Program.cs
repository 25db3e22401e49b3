// The example host: does the engine host's part and no more. It hands the game's scene builder to
// the engine stand-in, loads "Menu", steps frames of 1/30 s and reads one command a line (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// One simulated frame. Run turns seconds into whole frames by rounding, so "wait 1" steps 30 times
// and "wait 0.01" steps none.
const float frame = 1f / 30;
// True between the first drag and a release: the first drag presses the joystick, and later drags
// move it.
bool pointerDown = false;
// Makes float.Parse read a dot as the decimal mark, and Say print one, whatever the machine's
// locale.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;

Engine.sceneBuilder = Scenes.Build;
Engine.LoadScene("Menu");
Engine.Step(frame);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank lines and lines starting with # are skipped without an echo.
    if (a.Length == 0 || a[0].StartsWith("#")) continue;
    Say("> " + line.Trim());
    try
    {
        switch (a[0])
        {
            case "wait": Run(float.Parse(a[1])); break;
            case "key":
                // The key is held for the given seconds, then let go: "key UpArrow 0.5" holds it
                // for 15 frames.
                KeyCode key = Enum.Parse<KeyCode>(a[1]);
                Input.keys.Add(key);
                Run(float.Parse(a[2]));
                Input.keys.Remove(key);
                break;
            case "call": Call(a[1], a.Length > 2 ? a[2] : null); break;
            case "select": Select(a[1]); break;
            case "drag": Drag(new Vector2(float.Parse(a[1]), float.Parse(a[2]))); break;
            case "release": Release(); break;
            case "swipe": Swipe(float.Parse(a[1]), float.Parse(a[2]), float.Parse(a[3]), float.Parse(a[4]), float.Parse(a[5])); break;
            case "show": Show(a.Length > 1 ? a[1] : ""); break;
            case "prefs":
                foreach (var p in PlayerPrefs.all.OrderBy(p => p.Key)) Say("  " + p.Key + " = " + p.Value);
                break;
            default: Say("unknown command: " + a[0]); break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
    {
        // A missing argument (IndexOutOfRangeException), a bad number (FormatException), or an
        // unknown key or wrong argument type (ArgumentException) lands here. Any other exception
        // ends the program.
        Say("bad command: " + line.Trim());
    }
}
PlayerPrefs.Save();

// Game time, right-aligned in seven characters with three decimals, for example "  1.033".
void Say(string text) => Console.WriteLine($"{Time.time,7:0.000} {text}");

void Run(float seconds)
{
    for (int i = 0; i < Math.Round(seconds / frame); i++) Engine.Step(frame);
}

// Matches the runtime type's simple name and takes the first such component across Engine.objects;
// returns null if there is none.
Component Find(string type) =>
    Engine.objects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(c => c.GetType().Name == type);

void Call(string target, string argument)
{
    // The target is "Type.Method". A target without exactly one dot gets no component and the
    // no-object message.
    string[] parts = target.Split('.');
    Component component = parts.Length == 2 ? Find(parts[0]) : null;
    if (component == null) { Say("no object with " + parts[0] + " in the scene"); return; }
    MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == (argument == null ? 0 : 1));
    if (method == null) { Say("no method " + target); return; }
    // An int parameter gets the argument parsed as int; any other gets the raw string. A
    // mismatched type makes Invoke throw ArgumentException, which the loop reports as a bad
    // command.
    object[] args = argument == null ? new object[0]
        : new[] { method.GetParameters()[0].ParameterType == typeof(int) ? (object)int.Parse(argument) : argument };
    // Exceptions thrown inside the method arrive wrapped in TargetInvocationException and are
    // reported by their inner message.
    try { method.Invoke(component, args); }
    catch (TargetInvocationException e) { Say("exception in " + target + ": " + e.InnerException.Message); }
}

void Select(string label)
{
    GameObject selected = Engine.objects.FirstOrDefault(g => g.name == label || g.GetComponent<Text>()?.text == label);
    if (EventSystem.current == null) Say("no EventSystem in the scene");
    else if (selected == null) Say("no object " + label);
    else EventSystem.current.SetSelectedGameObject(selected);
}

void Drag(Vector2 point)
{
    var stick = (VirtureJoyStick)Find("VirtureJoyStick");
    if (stick == null) { Say("no joystick in the scene"); return; }
    var data = new PointerEventData(EventSystem.current) { position = point };
    if (!pointerDown)
    {
        stick.Selected();
        stick.OnPointerDown(data);
        pointerDown = true;
    }
    else stick.OnDrag(data);
}

void Release()
{
    var stick = (VirtureJoyStick)Find("VirtureJoyStick");
    if (stick == null) { Say("no joystick in the scene"); return; }
    stick.OnPointerUp(new PointerEventData(EventSystem.current));
    stick.UnSelected();
    pointerDown = false;
}

void Swipe(float x1, float y1, float x2, float y2, float seconds)
{
    // At least one frame. The loop runs frames + 1 steps, Began first and Ended last: a 0.1 s
    // swipe gives 3 frames and touches at t = 0, 1/3, 2/3 and 1.
    int frames = Math.Max(1, (int)Math.Round(seconds / frame));
    for (int i = 0; i <= frames; i++)
    {
        float t = (float)i / frames;
        TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : TouchPhase.Moved;
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t) } };
        Engine.Step(frame);
    }
    Input.touches = new Touch[0];
}

void Show(string prefix)
{
    Say("scene " + Engine.sceneName);
    foreach (GameObject g in Engine.objects.Where(g => g.name.StartsWith(prefix)))
    {
        Text text = g.GetComponent<Text>();
        Say($"  {g.name} {g.transform.position}" + (text != null ? " \"" + text.text + "\"" : ""));
    }
    foreach (string label in Engine.labels) Say("  label " + label);
}
