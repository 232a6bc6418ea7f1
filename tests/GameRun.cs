using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the game through the example host, in a load context of its own, so that every
/// test begins with the engine's and the game's static state fresh and a save folder of its own.
/// </summary>
public sealed class GameRun : IDisposable
{
    private readonly AssemblyLoadContext _context = new AssemblyLoadContext("game", true);
    private readonly Assembly[] _assemblies;
    public readonly string DataPath;

    public GameRun(string scene = "menu", string dataPath = null, int seed = 1)
    {
        _assemblies = new[] { "Stubs", "Game", "Example" }
            .Select(n => _context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, n + ".dll")))
            .ToArray();
        DataPath = dataPath ?? Directory.CreateTempSubdirectory("runner-test").FullName;
        Set("UnityEngine.Host", "DataPath", DataPath);
        Call("UnityEngine.Random", "InitState", seed);
        Call("Game", "Start", scene);
    }

    /// <summary>Carries out a typed command of the example and returns what it printed.</summary>
    public string Run(params string[] commands)
    {
        return string.Concat(commands.Select(c => (string)Call("Game", "Run", c)));
    }

    /// <summary>What the commands print, the game's console and error lines included.</summary>
    public string Printed(params string[] commands)
    {
        var (output, error) = (Console.Out, Console.Error);
        var w = new StringWriter();
        Console.SetOut(w);
        Console.SetError(w);
        var printed = Run(commands) + w;
        Console.SetOut(output);
        Console.SetError(error);
        return printed;
    }

    public string Screen()
    {
        return Run("screen");
    }

    public Type Type(string name)
    {
        return _assemblies.Select(a => a.GetType(name)).First(t => t != null);
    }

    /// <summary>Reads a static member and follows the path: Get("DataStorage", "Player.Coins").</summary>
    public object Get(string type, string path)
    {
        object value = null;
        Type t = Type(type);
        foreach (var name in path.Split('.'))
        {
            value = Member(t, value, name);
            t = value?.GetType();
        }
        return value;
    }

    public object Call(string type, string method, params object[] args)
    {
        return Type(type).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(null, args);
    }

    public void Set(string type, string member, object value)
    {
        const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
        Type t = Type(type);
        var p = t.GetProperty(member, all);
        if (p != null)
            p.SetValue(null, value);
        else
            t.GetField(member, all).SetValue(null, value);
    }

    private static object Member(Type t, object target, string name)
    {
        var flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
        for (; t != null; t = t.BaseType)
        {
            var p = t.GetProperty(name, flags);
            if (p != null)
                return p.GetValue(target);
            var f = t.GetField(name, flags);
            if (f != null)
                return f.GetValue(target);
        }
        throw new MissingMemberException(name);
    }

    public void Dispose()
    {
        Call("Game", "Stop");
        _context.Unload();
    }
}
