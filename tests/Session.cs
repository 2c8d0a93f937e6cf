// Runs the player in this process: a start on a prefs file, typed commands, what they print.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Game is static for the whole process, which is why test parallelization is disabled.
/// </summary>
public class Session
{
    public readonly string Prefs;
    readonly string server;

    public Session(string prefs = null, string server = "server.json")
    {
        // A new prefs file per session keeps saved money and levels from leaking between tests.
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        this.server = server == null ? null : Path.Combine(AppContext.BaseDirectory, server);
        Game.Boot(Prefs, this.server);
    }

    public string Run(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Game.Execute(line, output);
        }
        return output.ToString();
    }

    // quit, then start again on the same prefs
    public Session Restart()
    {
        Engine.Quit();
        // server already holds a full path, and Path.Combine returns a rooted second argument
        // unchanged.
        return new Session(Prefs, server);
    }
}
