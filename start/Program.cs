// Unity's part: loads the scene and runs its frames, driven by typed commands, one a line:
// tap NAME, key NAME, wait [SECONDS], look, quit.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // Scene.Build runs after Engine.NewScene and before Engine.Load, and the command loop
        // starts only after all three.
        Engine.NewScene();
        Scene.Build();
        Engine.Load();
        Console.WriteLine("Commands: tap NAME, key NAME, wait [SECONDS], look, quit.");
        string line;
        // The loop ends on a quit request or at the end of input, and in both cases
        // PlayerPrefs.Save runs afterwards.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            // The line splits into at most two parts, the command and the rest of the line. The
            // rest is trimmed before use as the argument.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            switch (words[0])
            {
                case "tap": Console.WriteLine(Tap(arg)); break;
                case "key":
                    // Enum.TryParse matches KeyCode names case-sensitively, so "Escape" is found
                    // but "escape" is not. The zero-length run follows either way.
                    if (Enum.TryParse(arg, out KeyCode key)) Engine.PressKey(key);
                    else Console.WriteLine("No key named " + arg + ".");
                    Engine.Run(0f);
                    break;
                case "wait":
                    // With no argument the scene runs for one second. The number is parsed with
                    // the invariant culture, so 0.5 means half a second on any locale.
                    Engine.Run(arg.Length > 0 ? float.Parse(arg, CultureInfo.InvariantCulture) : 1f);
                    Console.Write(Screen());
                    break;
                case "look": Console.Write(Screen()); break;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("Unknown command: " + words[0]); break;
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>Taps the active, interactable button or toggle of that name.</summary>
    public static string Tap(string name)
    {
        // Only the first visible, interactable match in hierarchy order is tapped. A Toggle is
        // flipped, which raises its value-changed event, and anything else is invoked as a Button.
        foreach (Selectable s in Visible<Selectable>())
            if (s.name == name && s.interactable)
            {
                if (s is Toggle toggle) toggle.isOn = !toggle.isOn;
                else ((Button)s).onClick.Invoke();
                return "Tapped " + name + ".";
            }
        return "There is no " + name + " to tap on the screen.";
    }

    /// <summary>Every visible text with its object's name, in hierarchy order, then what can be tapped.</summary>
    public static string Screen()
    {
        string screen = "----\n";
        foreach (Text t in Visible<Text>())
            if (t.enabled && t.text.Length > 0)
                screen += t.name + ": " + Regex.Replace(t.text, "</?color[^>]*>", string.Empty).Replace("\n", " ") + "\n";
        string buttons = string.Empty;
        foreach (Selectable s in Visible<Selectable>())
            if (s.interactable)
                buttons += " " + s.name + (s is Toggle toggle ? (toggle.isOn ? "[on]" : "[off]") : string.Empty);
        return screen + "Buttons:" + buttons + "\n";
    }

    static System.Collections.Generic.List<T> Visible<T>() where T : class
    {
        System.Collections.Generic.List<T> found = new System.Collections.Generic.List<T>();
        // GetComponentsInChildren leaves out inactive objects, so hidden menu contents and
        // everything under the inactive Prefabs holder never count as visible.
        foreach (GameObject root in Engine.Roots())
            found.AddRange(root.transform.GetComponentsInChildren<T>());
        return found;
    }
}
