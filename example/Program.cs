/*
 * Runs the game from standard input: Main boots the engine and registers the scenes through
 * Host.Boot, loads the first scene, then echoes each line and hands it to Host.Do until input ends
 * or Application.Quit sets Engine.Quit. Host.Do splits a line into a command word and the rest. It
 * routes the command to a UI or OnGUI button click, a reflective method call, a trigger message to
 * the Player, frames of time, the network flag, a pause message or a dump of the live hierarchy.
 * Every lookup goes by name through Engine.Objects, so commands reach only what the current scene
 * built or kept.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: loads the first scene, then turns each line typed on standard input
/// into taps, touches, passing time and network changes, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Passing false keeps the prefs file from an earlier run, so saved values carry over; the
        // file is written back only at the end of Main.
        Host.Boot("PlayerPrefs.txt", false);
        // An unregistered name logs an error and leaves no scene loaded, so later commands find no
        // objects.
        Engine.Load(args.Length > 0 ? args[0] : "Splash");
        string line;
        // Quit is tested before each read, so a command that quits ends the run without waiting
        // for another line.
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Host.Do(line);
        }
        PlayerPrefs.Save();
    }
}

public static class Host
{
    const BindingFlags AnyMethod = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

    public static void Boot(string prefsFile, bool empty)
    {
        Engine.Boot(prefsFile, empty);
        Scenes.Register();
    }

    /// <summary>The object with this name, an active one first.</summary>
    public static GameObject Find(string name)
    {
        // OrderBy on a bool puts false first, so active objects (whose key is false) come ahead of
        // inactive ones; being stable, it keeps creation order among equals, so of two active
        // objects with the same name the first created wins.
        return Engine.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
    }

    public static void Do(string line)
    {
        // Single spaces separate words; rest keeps everything after the command word, so a name
        // with spaces works for click, touch and leave, while send takes its three arguments from
        // words. A blank line gives an empty command and prints the help.
        string[] words = line.Trim().Split(' ');
        string rest = line.Trim().Substring(words[0].Length).Trim();
        try
        {
            // net and wait skip this: net only flips a flag, and wait's frames run Start
            // themselves; every other command first starts components that the last frame or load
            // added, so they are initialised before the input reaches them.
            if (words[0] != "net" && words[0] != "wait")
                Engine.StartPending();
            switch (words[0])
            {
                case "click": Click(rest); break;
                // Fewer than three words throws here, and the catch below prints the exception.
                case "send": Send(words[1], words[2], words.Length > 3 ? words[3] : null); break;
                case "touch": Touch(rest, "OnTriggerEnter"); break;
                case "leave": Touch(rest, "OnTriggerExit"); break;
                // Parsed in the invariant culture and turned into whole frames by Engine.Run: 0.5
                // gives 0.5 / 0.02 = 25 frames.
                case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                // Any word but off turns the network back on.
                case "net": Application.internetReachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
                case "background":
                    foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
                        o.SendMessage("OnApplicationPause", true);
                    break;
                case "show": Show(); break;
                default: Console.WriteLine("Commands: click NAME, send NAME METHOD [ARG], touch NAME, leave NAME, wait SECONDS, net on|off, background, show"); break;
            }
        }
        catch (Exception e)
        {
            // Reflective calls wrap what the game throws in TargetInvocationException; the inner
            // exception is the one worth printing.
            Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
        }
    }

    /// <summary>A UI Button by name; where there is none, the OnGUI button with that label.</summary>
    static void Click(string name)
    {
        // Where(b => b) uses the engine's bool conversion to drop objects that have no Button.
        Button[] buttons = Engine.Objects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).Where(b => b).ToArray();
        Button button = buttons.FirstOrDefault(b => b.gameObject.activeInHierarchy && b.interactable);
        // No Button of that name at all means an OnGUI label: the click is read only by the next
        // frame's GUI pass, so one frame is run here.
        if (buttons.Length == 0)
        {
            Engine.Click(name);
            Engine.Frame();
        }
        else if (button)
            button.onClick.Invoke();
        else
            Console.WriteLine(name + " is inactive or locked: nothing happens");
    }

    /// <summary>
    /// Calls the method on the object's components, or a static one on the class of that name.
    /// ARG is a number or the name of an object whose component fits the parameter.
    /// </summary>
    static void Send(string name, string method, string arg)
    {
        GameObject go = Find(name);
        // Without an object of that name, the name is looked up as a type in the game's assembly;
        // GetType gives null for an unknown name, the filter below drops it, and the message at
        // the end is printed.
        object[] targets = go ? go.GetComponents<Component>() : new object[] { typeof(GameManager).Assembly.GetType(name) };
        bool found = false;
        foreach (object target in targets.Where(t => t != null))
        {
            Type type = target as Type ?? target.GetType();
            // Only the parameter count is matched: no ARG means none, one ARG means exactly one;
            // among several such overloads the first one reflection returns is used.
            MethodInfo m = type.GetMethods(AnyMethod).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null)
                continue;
            found = true;
            // A Component parameter gets the first fitting component of the object named by ARG,
            // or null if there is none; any other type is converted from the text, so "3" for an
            // int parameter gives 3.
            object[] args = m.GetParameters().Select(p => typeof(Component).IsAssignableFrom(p.ParameterType)
                ? Find(arg)?.GetComponents<Component>().FirstOrDefault(p.ParameterType.IsInstanceOfType)
                : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            // Every component with a matching method is called, not only the first.
            m.Invoke(m.IsStatic ? null : target, args);
        }
        if (!found)
            Console.WriteLine("No " + method + " on " + name);
    }

    /// <summary>The player's collider enters or leaves the trigger of the active object.</summary>
    static void Touch(string name, string message)
    {
        // Only an active object whose collider is enabled counts.
        Collider other = Engine.Objects.Where(o => o.name == name && o.activeInHierarchy)
            .Select(o => o.GetComponent<Collider>()).FirstOrDefault(c => c && c.enabled);
        // The message goes to every component of the object named Player; in a scene without one,
        // Find gives null and the exception this causes is printed by Do.
        if (other)
            Find("Player").SendMessage(message, other);
        else
            Console.WriteLine("No active " + name + " with an enabled collider");
    }

    static void Show()
    {
        Console.WriteLine("Scene: " + Application.loadedLevelName + ", timeScale " + Time.timeScale + ", volume " + AudioListener.volume);
        Console.WriteLine("PlayerPrefs: " + string.Join(", ", Engine.Prefs.Select(p => p.Key + "=" + p.Value)));
        // Only active root objects are listed; Show(Transform) then walks their active children.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy && o.transform.parent == null))
            Show(o.transform, "  ");
    }

    static void Show(Transform t, string indent)
    {
        string line = indent + t.name;
        Text text = t.GetComponent<Text>();
        // The colour is printed only once it differs from the default Color value.
        if (text)
            line += " \"" + text.text + "\"" + (text.color.Equals(default(Color)) ? "" : " " + text.color);
        Button button = t.GetComponent<Button>();
        if (button)
            line += button.interactable ? " [button]" : " [button, locked]";
        Image image = t.GetComponent<Image>();
        if (image)
            line += image.enabled ? " [image]" : " [image hidden]";
        Console.WriteLine(line);
        // An inactive child is skipped together with its whole subtree.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeInHierarchy)
                Show(t.GetChild(i), indent + "  ");
    }
}
