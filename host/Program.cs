// The example that does the Unity player's part: boots the stand-in engine, loads scene 0 and runs
// the commands typed on standard input (see README).
using System;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = "playerprefs.txt", storage = "storage";
            int seed = Environment.TickCount;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--prefs": prefs = args[i + 1]; break;
                    case "--storage": storage = args[i + 1]; break;
                    case "--seed": seed = int.Parse(args[i + 1]); break;
                    default: Console.Error.WriteLine($"unknown option {args[i]}"); return 2;
                }
            }
            Player.Boot(prefs, storage, seed);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                Player.Command(line);
            }
            return 0;
        }
    }
}
