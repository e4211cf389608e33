// Shared test helper: boots the game in-process as a fresh start (a new saved-data file and storage
// folder per test unless given), types host commands, reads what was printed and what `screen` shows,
// and plays a round as a careful player.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What `screen` shows: texts, pieces (screen pixels) and the collectors' lanes.</summary>
public sealed class View
{
    public readonly Dictionary<string, string> Texts = new Dictionary<string, string>();
    public readonly List<(string colour, float x, float y)> Pieces = new List<(string, float, float)>();
    public readonly Dictionary<string, int> Lanes = new Dictionary<string, int>();
    public bool Over => Texts.ContainsKey("current");
    public int Score => int.Parse(Texts["score_txt"]);
}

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

    /// <summary>The first launch played to the main menu (German picked); prefs, the saved data that
    /// earlier play leaves, are set before the first frame.</summary>
    public Play Launch(params (string key, int value)[] prefs)
    {
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Do("wait 1\nclick lang_btns_1\nwait 9");
        return this;
    }

    /// <summary>Runs host commands, one a line, and returns what they printed.</summary>
    public string Do(string commands)
    {
        int from = Engine.Printed.Count;
        foreach (string line in commands.Split('\n')) Host.Player.Command(line);
        return string.Join("\n", Engine.Printed.Skip(from));
    }

    /// <summary>The lines `screen` prints now.</summary>
    public string Screen() => Do("screen");

    public View Look()
    {
        var v = new View();
        foreach (string line in Screen().Split('\n'))
        {
            string[] w = line.Split(' ');
            if (w[0] == "text" && line.Contains(": ")) v.Texts[w[1].TrimEnd(':')] = line.Substring(line.IndexOf(": ") + 2);
            else if (w[0] == "piece") v.Pieces.Add((w[2], F(w[3]), F(w[4])));
            else if (w[0] == "collector") v.Lanes[w[1]] = int.Parse(w[2]);
        }
        return v;
    }

    public static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A loud song (kick, off-beat tone and hats; 22050 Hz, 16 bit mono: 20 s are 882044 bytes) in the device's Music folder.</summary>
    public string Song(string name, float seconds = 20)
    {
        string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Storage, "emulated", "0", "Music")).FullName, name + ".wav");
        const int rate = 22050;
        int n = (int)(seconds * rate);
        using var w = new BinaryWriter(File.Create(path));
        w.Write("RIFF".ToCharArray()); w.Write(36 + n * 2); w.Write("WAVEfmt ".ToCharArray());
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
        w.Write("data".ToCharArray()); w.Write(n * 2);
        var rnd = new System.Random(5);
        for (int i = 0; i < n; i++)
        {
            double t = (double)i / rate, beat = t % 0.5, off = (t + 0.25) % 0.5, hat = t % 0.125;
            double v = 0.6 * Math.Exp(-beat * 6) * Math.Sin(2 * Math.PI * 60 * t) + 0.25 * Math.Exp(-off * 5) * Math.Sin(2 * Math.PI * 700 * t)
                + 0.12 * Math.Exp(-hat * 30) * (rnd.NextDouble() * 2 - 1);
            w.Write((short)(30000 * Math.Clamp(v, -1, 1)));
        }
        return path;
    }

    // Screen x of the four lanes (x = -3, -1, 1, 3 seen by the 10-unit orthographic camera on 1080 px).
    public static readonly float[] LanePx = { 252, 444, 636, 828 };
    public static int LaneOf(float x) => Enumerable.Range(0, 4).OrderBy(i => Math.Abs(LanePx[i] - x)).First();

    public void Drag(float x, float y, int lane) =>
        Do($"press {x} {y}\nmove {(x + LanePx[lane]) / 2} {y}\nmove {LanePx[lane]} {y}\nrelease");

    /// <summary>Plays as a careful player: drags each coloured piece into its collector's lane (tap
    /// modes: taps it), leaves grey pieces alone; stops at game over or when `until` holds.</summary>
    public int Drive(float seconds, bool? tapMode = null, Func<View, bool> until = null)
    {
        int moves = 0;
        float end = Time.time + seconds;
        while (Time.time < end)
        {
            View v = Look();
            if (v.Over || until != null && until(v)) break;
            foreach (var (colour, x, y) in v.Pieces)
            {
                if (colour == "grey" || colour == "bomb" || y < 30 || y > 1890) continue;
                bool tap = tapMode ?? (Game_Manager._mode == Mode_Type.shoot || Game_Manager._mode == Mode_Type.catcher);
                if (tap) { Do($"tap {x} {y}"); moves++; }
                else if (v.Lanes.TryGetValue(colour, out int lane) && LaneOf(x) != lane) { Drag(x, y, lane); moves++; }
            }
            Do("wait 0.1");
        }
        return moves;
    }

    /// <summary>Waits, no input, until the game over menu shows (at most max seconds).</summary>
    public View WaitOver(float max = 30)
    {
        for (float t = 0; t < max; t += 0.5f) { View v = Look(); if (v.Over) return v; Do("wait 0.5"); }
        return Look();
    }
}
