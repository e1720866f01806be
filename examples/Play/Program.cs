// The start: loads the start screen (or, with --scene Level, the game) and plays it from commands
// typed one a line on standard input (see Host). --save DIR sets the save folder (default ./save),
// --platform NAME the RuntimePlatform (e.g. Android), --install-url URL the install record's APIURL.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "Start";
        string save = "save";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--scene")
            {
                scene = args[i + 1];
            }
            else if (args[i] == "--save")
            {
                save = args[i + 1];
            }
            else if (args[i] == "--platform" && Enum.TryParse(args[i + 1], out RuntimePlatform platform))
            {
                Application.platform = platform;
            }
            else if (args[i] == "--install-url")
            {
                LevelScene.InstallUrl = args[i + 1];
            }
            else
            {
                Console.Error.WriteLine("usage: Play [--scene Start|Level] [--save DIR] [--platform NAME] [--install-url URL]");
                return 2;
            }
        }
        var host = new Host(save);
        host.Start(scene);
        Console.WriteLine("loaded " + scene + "; commands: wait SECONDS, tap, click PATH, key NAME, look, pause, resume, quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            string output = host.Do(line);
            if (output.Length > 0)
            {
                Console.WriteLine(output);
            }
            if (host.Quitted)
            {
                break;
            }
        }
        return 0;
    }
}
