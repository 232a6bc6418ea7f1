// The console host that stands where the Unity player stands: it starts a scene, runs frames and
// carries out typed commands (see README).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "menu";
        TextReader input = Console.In;
        // Flags are read in pairs, and a flag with no word after it is ignored: "--scene runner
        // --script" sets the scene to runner and leaves input on the console. A repeated flag
        // takes its last value.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--scene")
                scene = args[i + 1];
            else if (args[i] == "--script")
                input = new StreamReader(args[i + 1]);
        }
        Game.Start(scene);
        string line;
        // The loop ends at the end of input, at a line that trims to "quit", or once
        // Host.QuitRequested is set. Game.Stop runs in each of these cases.
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            if (line.Trim() == "quit")
                break;
            // Run adds its own newlines, so a command with no output prints nothing.
            Console.Write(Game.Run(line));
        }
        Game.Stop();
        return 0;
    }
}

public static class Game
{
    /// <summary>
    /// Made by the first Start and reused by later Starts until Stop clears it.
    /// </summary>
    private static GameServer.Server _server;

    /// <summary>Starts the game at a scene, as opening that scene and pressing play would.</summary>
    public static void Start(string scene)
    {
        if (_server == null)
        {
            _server = new GameServer.Server();
            try
            {
                // The address is the "server" key of the Resources "settings" JSON, or "" when
                // absent. If starting fails, _server stays assigned, so Stop still calls Stop on
                // it.
                _server.Start(utils.JSON.Parse(Resources.Load<TextAsset>("settings").text).GetKey("server", ""));
            }
            catch (System.Net.HttpListenerException)
            {
                // Another server stand-in already listens at that address.
            }
        }
        // Scene builders are registered on every Start, before the loading scene is opened.
        Scenes.Register();
        // Opening a game scene first passes through loading, which comes back to it.
        LoadingContext.LoadScene = scene;
        UnityEngine.SceneManagement.SceneManager.LoadScene("loading");
        // Two frames run before Start returns, so the first command acts after them.
        Host.Frames(2);
    }

    public static void Stop()
    {
        _server?.Stop();
        _server = null;
    }

    /// <summary>Carries out one typed command and returns what it prints.</summary>
    public static string Run(string line)
    {
        // Empty words are dropped, so "click  play" reads as "click play". A command that lacks a
        // required word throws instead of printing an error.
        var w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return "";
        switch (w[0])
        {
            case "frames":
                Host.Frames(int.Parse(w[1]));
                return "";
            case "wait":
                // Invariant culture makes "0.5" parse the same under any system locale.
                Host.Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                return "";
            case "click":
                // The optional third word is an integer passed to Host.Click, 0 when absent.
                return After(Host.Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 0), "no button " + w[1]);
            case "key":
                // Enum.Parse is case-sensitive, so the key name must match a KeyCode name exactly.
                // Any third word other than "down" releases the key.
                Host.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]), w[2] == "down");
                return After(true, "");
            case "touch":
                // The optional x and y default to 0.
                return After(Host.Touch(w[1], w[2], w.Length > 3 ? float.Parse(w[3], CultureInfo.InvariantCulture) : 0,
                    w.Length > 4 ? float.Parse(w[4], CultureInfo.InvariantCulture) : 0), "no object " + w[1]);
            case "mouse":
                Host.SetMouse(new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture),
                    float.Parse(w[2], CultureInfo.InvariantCulture), 0), w[3] == "down");
                return After(true, "");
            case "pause":
                Host.Pause(w[1] == "true");
                return After(true, "");
            case "screen":
                return Screen();
            default:
                return "unknown command: " + w[0] + "\n";
        }
    }

    /// <summary>
    /// Every input command runs exactly one frame after acting, so a following "screen" shows its
    /// effect. The error is printed only when done is false.
    /// </summary>
    private static string After(bool done, string error)
    {
        Host.Frames(1);
        return done ? "" : error + "\n";
    }

    /// <summary>The current screen: its active objects with their texts, images and buttons.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        var manager = ScreenManager.CurManager;
        if (manager == null || manager.CurScreen == null)
            return "no screen\n";
        sb.Append("screen: ").Append(manager.CurScreen.name).Append('\n');
        // Only active direct children of the manager that hold a GuiScreen are listed. An open
        // overlay is therefore listed beside the screen beneath it.
        foreach (Transform t in manager.transform)
        {
            if (t.gameObject.activeSelf && t.GetComponent<GuiScreen>() != null)
                Print(t, 1, sb);
        }
        return sb.ToString();
    }

    private static void Print(Transform t, int depth, StringBuilder sb)
    {
        var info = new StringBuilder();
        var text = t.GetComponent<Text>();
        if (text != null)
            info.Append(" \"").Append(text.text).Append('"');
        var image = t.GetComponent<Image>();
        // An image is noted only when it is partly filled or off. "0.##" trims the fill, so 0.5
        // prints "fill=0.5" and 0.333 prints "fill=0.33".
        if (image != null && (image.fillAmount < 1 || !image.enabled))
            info.Append(image.enabled ? " fill=" + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : " (image off)");
        var button = t.GetComponent<Button>();
        if (button != null)
            info.Append(button.interactable ? " [button]" : " [button off]");
        var slider = t.GetComponent<Slider>();
        if (slider != null)
            info.Append(" value=").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        var toggle = t.GetComponent<Toggle>();
        if (toggle != null)
            info.Append(toggle.isOn ? " [on]" : " [off]");
        // Each depth adds two spaces of indent, so depth 2 gives "    Title \"Hi\" [button]".
        sb.Append(' ', depth * 2).Append(t.name).Append(info).Append('\n');
        foreach (Transform c in t)
        {
            // An inactive child is skipped together with its whole subtree.
            if (c.gameObject.activeSelf)
                Print(c, depth + 1, sb);
        }
    }
}
