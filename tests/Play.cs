// Shared test helper: boots the game in-process as a fresh start (a new saved-data file and storage
// folder per test unless given), types host commands and reads what was printed.
using System;
using System.IO;
using System.Linq;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play
{
    public readonly string Dir;
    public string Prefs => Path.Combine(Dir, "prefs.txt");
    public string Storage => Path.Combine(Dir, "storage");

    public Play(string dir = null, int seed = 1)
    {
        Dir = dir ?? Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"))).FullName;
        Directory.CreateDirectory(Storage);
        Host.Player.Boot(Prefs, Storage, seed);
    }

    /// <summary>Boots again on the same saved data, as a second launch.</summary>
    public Play Relaunch(int seed = 2) => new Play(Dir, seed);

    /// <summary>Runs host commands, one a line, and returns what they printed.</summary>
    public string Do(string commands)
    {
        int from = Engine.Printed.Count;
        foreach (string line in commands.Split('\n')) Host.Player.Command(line);
        return string.Join("\n", Engine.Printed.Skip(from));
    }

    /// <summary>The lines `screen` prints now.</summary>
    public string Screen() => Do("screen");
}
