/*
 * Gives each test a fresh host. The constructor clears the engine, deletes the temporary prefs
 * file, points PlayerPrefs at it, redirects Console output into a buffer and starts the host. Run
 * feeds commands and returns only the text printed since the previous call. Parallel runs are
 * disabled because the console, the prefs file and the engine are shared by the whole process.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host on empty prefs and reads what it prints.</summary>
public abstract class HostTest
{
    private readonly StringWriter output = new StringWriter();

    protected HostTest()
    {
        Engine.Clear();
        string prefs = Path.Combine(Path.GetTempPath(), "program-tests-prefs.txt");
        File.Delete(prefs);
        PlayerPrefs.path = prefs;
        System.Console.SetOut(output);
        Host.Start();
    }

    private int read;

    /// <summary>What was printed since the last Run.</summary>
    protected string Run(string commands)
    {
        Host.Run(new StringReader(commands));
        // read is the offset of text already returned, so each Run yields only new output.
        string printed = output.ToString().Substring(read);
        read += printed.Length;
        return printed;
    }

    protected Player Play(int status = 1)
    {
        GameSharePref.SavePlayerStatus(status);
        // The first tap goes from the menu to the map, the second from the map into the game.
        Run("tap Play\ntap Play\nwait 0.1");
        return Object.FindObjectOfType<Player>();
    }

    protected static T Find<T>(string name) where T : Component
    {
        return System.Array.Find(Object.FindObjectsOfType<T>(), c => c.name == name);
    }

    protected static void Put(Component c, float x, float y)
    {
        c.transform.position = new Vector3(x, y);
    }

    protected static float Peak(Player player)
    {
        float peak = 0;
        for (int frame = 0; frame < 90; frame++, Engine.Step()) peak = Mathf.Max(peak, player.transform.position.y);
        return peak;
    }
}
