// The example: plays Gem Quest in the console. Usage: dotnet run --project example -- [prefs-file]
// Commands on standard input, one a line: wait SECONDS, tap NAME, drag NAME TARGET, look, quit (NAME#k: the k-th
// of that name as look lists them). Logs, warnings, errors, analytics, leaderboard posts and URLs print as they happen.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const int FramesBetweenCommands = 3;

    public static void Main(string[] args)
    {
        Host.Output = (kind, text) => Console.WriteLine("[" + kind + "] " + text);
        Host.SetPrefsFile(args.Length > 0 ? args[0] : null);
        GameScene.Build();
        Frames();

        bool echo = Console.IsInputRedirected;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            if (echo)
                Console.WriteLine("> " + line);
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string note = null;
            float seconds;
            switch (words[0])
            {
                case "wait":
                    if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        Host.Wait(seconds);
                    else
                        note = "usage: wait SECONDS";
                    break;
                case "tap":
                    note = words.Length == 2 ? Player.Tap(words[1]) : "usage: tap NAME";
                    break;
                case "drag":
                    note = words.Length == 3 ? Player.Drag(words[1], words[2]) : "usage: drag NAME TARGET";
                    break;
                case "look":
                    foreach (string shown in Player.Look())
                        Console.WriteLine(shown);
                    break;
                case "quit":
                    Host.Quit();
                    return;
                default:
                    note = "commands: wait SECONDS, tap NAME, drag NAME TARGET, look, quit";
                    break;
            }
            if (note != null)
                Console.WriteLine(note);
            Frames();
        }
        Host.Quit();
    }

    // A few frames between commands, so the game reacts.
    static void Frames()
    {
        for (int i = 0; i < FramesBetweenCommands; i++)
            Host.Step();
    }
}
