using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// The host in a load context of its own, so its game state is its own: the test types commands
/// and, where the ad SDK or a rule is concerned, calls into the game itself.
/// </summary>
public sealed class Isolated : AssemblyLoadContext, IDisposable
{
    readonly Assembly host, game;

    public Isolated(string prefs = null) : base(true)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs ?? HostRun.NewPrefs());
        Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "7");
        host = LoadFromAssemblyName(new AssemblyName("Host"));
        game = LoadFromAssemblyName(new AssemblyName("Game"));
        host.GetType("Program").GetMethod("Start").Invoke(null, null);
    }

    protected override Assembly Load(AssemblyName name)
    {
        if (name.Name != "Host" && name.Name != "Game" && name.Name != "Stubs") return null;
        return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
    }

    /// <summary>Types the commands (separated by "; ") and returns what the host printed.</summary>
    public string Type(string commands)
    {
        TextWriter old = Console.Out;
        StringWriter o = new StringWriter();
        Console.SetOut(o);
        try { foreach (string line in commands.Split("; ")) host.GetType("Program").GetMethod("Execute").Invoke(null, new object[] { line }); }
        finally { Console.SetOut(old); }
        return o.ToString();
    }

    public Type T(string name)
    {
        Assembly stubs = LoadFromAssemblyName(new AssemblyName("Stubs"));
        return game.GetType(name) ?? stubs.GetType("UnityEngine." + name) ?? stubs.GetType(name);
    }

    /// <summary>A static field or property of a game type.</summary>
    public dynamic Get(string type, string member)
    {
        Type t = T(type);
        FieldInfo f = t.GetField(member);
        return f != null ? f.GetValue(null) : t.GetProperty(member).GetValue(null);
    }

    public void Set(string type, string member, object value)
    {
        Type t = T(type);
        FieldInfo f = t.GetField(member);
        if (f != null) f.SetValue(null, value); else t.GetProperty(member).SetValue(null, value);
    }

    public dynamic Call(string type, string method, params object[] args)
    {
        return T(type).GetMethod(method).Invoke(null, args);
    }

    /// <summary>The player's own Player component.</summary>
    public dynamic Player() { return ((dynamic)Call("GameObject", "Find", "_Player")).GetComponent(T("Player")); }

    public void Dispose() { Unload(); }

    /// <summary>Messenger&lt;TArg&gt;.Broadcast, as the ad SDK's messages arrive.</summary>
    public void Broadcast<TArg>(string eventType, TArg arg)
    {
        T("Messenger`1").MakeGenericType(typeof(TArg)).GetMethod("Broadcast", new[] { typeof(string), typeof(TArg) }).Invoke(null, new object[] { eventType, arg });
    }
}
