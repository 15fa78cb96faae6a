// The host: does Unity's part for the game (starts scene 0 like a device, runs frames, passes taps and keys).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Start();
        IEnumerable<string> commands = args.Length > 0 ? args : ReadLines();
        foreach (string command in commands)
        {
            if (!Run(command) || Host.IsQuitting)
                break;
        }
    }

    /// <summary>Registers the scenes in build order and loads scene 0, as a device starts the game.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Host.StartGame();
        Engine.Frame();
    }

    /// <summary>Runs one command; false when the run should end.</summary>
    public static bool Run(string command)
    {
        string[] parts = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return true;
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "frames": Engine.Frames(int.Parse(arg)); break;
            case "seconds": Engine.Seconds(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
            case "tap": Tap(arg); break;
            case "type": Type(arg); break;
            case "key": Host.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Engine.Frame(); break;
            case "button": VirtualInput.Press(arg); Engine.Frame(); break;
            case "swipe": Swipe(arg); break;
            case "dialog": Dialog(int.Parse(arg)); break;
            case "pause": Host.ApplicationPause(true); Engine.Frame(); break;
            case "resume": Host.ApplicationPause(false); Engine.Frame(); break;
            case "screen": Console.Write(Host.Dump()); break;
            case "offline": case "online": Host.InternetReachability = parts[0] == "online" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; break;
            case "screen-size": int[] size = Array.ConvertAll(arg.Split(), int.Parse); Host.SetScreen(size[0], size[1], size[2]); break;
            case "scene": OpenScene(arg); break;
            case "menu": Menu(arg); break;
            case "quit": return false;
            default: Console.WriteLine("Unknown command: " + command); break;
        }
        return true;
    }

    /// <summary>Plays from the named scene, as Unity's editor does with the scene open: a new session.</summary>
    private static void OpenScene(string name)
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(name);
        Engine.Frame();
    }

    private static IEnumerable<string> ReadLines()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            yield return line;
    }

    private static void Tap(string name)
    {
        GameObject target = Host.Find(name);
        tk2dUIItem item = target != null ? target.GetComponent<tk2dUIItem>() : null;
        GameObject blocker = item != null ? Host.Blocker(target) : null;
        if (item == null)
            Console.WriteLine("Nothing to tap: " + name);
        else if (blocker != null)
            Console.WriteLine("Tap on " + name + " blocked by " + blocker.name);
        else
            item.SimulateClick();
        Engine.Frame();
    }

    private static void Type(string arg)
    {
        string[] parts = arg.Split(' ', 2);
        GameObject target = Host.Find(parts[0]);
        tk2dUITextInput input = target != null ? target.GetComponent<tk2dUITextInput>() : null;
        if (input == null)
            Console.WriteLine("No text input: " + parts[0]);
        else
            input.Text = parts.Length > 1 ? parts[1] : "";
        Engine.Frame();
    }

    /// <summary>"left|right|up [seconds [start height 0..1]]": a flick of two frames from mid-screen unless told.</summary>
    private static void Swipe(string arg)
    {
        string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds = a.Length > 1 ? float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture) : 0f;
        float height = a.Length > 2 ? float.Parse(a[2], System.Globalization.CultureInfo.InvariantCulture) : 0.5f;
        int steps = Math.Max(2, (int)Math.Round(seconds / Engine.FrameTime));
        Vector2 from = new Vector2(Screen.width / 2f, Screen.height * height);
        Vector2 way = a[0] == "left" ? new Vector2(-Screen.width * 0.4f, 0)
            : a[0] == "right" ? new Vector2(Screen.width * 0.4f, 0) : new Vector2(0, Screen.height * 0.3f);
        for (int i = 0; i <= steps; i++)
        {
            Vector2 at = from + way * ((float)i / steps);
            Host.Touches(new Touch { fingerId = 0, position = at, phase = i == 0 ? TouchPhase.Began : i < steps ? TouchPhase.Moved : TouchPhase.Ended });
            Host.Mouse(at, i == 0, i < steps, i == steps);
            Engine.Frame();
        }
    }

    private static void Dialog(int index)
    {
        if (Dialogs.Open == null)
            Console.WriteLine("No dialog is open");
        else
            Dialogs.Answer(index);
        Engine.Frame();
    }

    private static void Menu(string arg)
    {
        string[] parts = arg.Split(' ', 2);
        string item = parts.Length > 1 ? parts[1].Trim().Trim('"') : "";
        GameObject target = Host.Find(parts[0]);
        MethodInfo method = null;
        Component owner = null;
        foreach (Component component in target != null ? target.GetComponents<Component>() : new Component[0])
        {
            for (Type type = component.GetType(); type != null && method == null; type = type.BaseType)
                method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == item));
            if (method != null)
            {
                owner = component;
                break;
            }
        }
        if (method == null)
            Console.WriteLine("No menu item " + item + " on " + parts[0]);
        else
            method.Invoke(owner, null);
        Engine.Frame();
    }
}
