// The start. On a phone the engine loads the scenes and turns touches into calls; here this program
// does that host part on the engine stand-in, reading one command a line until its input ends.
using System;
using System.Collections.Generic;

public static class Program
{
    public static int Main(string[] args)
    {
        string scene = "cthulhu", data = "data", screen = null;
        var sets = new List<string>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--scene": scene = args[i + 1]; break;
                case "--data": data = args[i + 1]; break;
                case "--set": sets.Add(args[i + 1]); break;
                case "--screen": screen = args[i + 1]; break;
                default:
                    Console.Error.WriteLine("unknown option " + args[i]);
                    return 2;
            }
        }
        if (args.Length % 2 != 0)
        {
            Console.Error.WriteLine("usage: player [--scene NAME] [--data DIR] [--set Component.field=value]... [--screen WIDTHxHEIGHT]");
            return 2;
        }
        Player.Start(scene, data, sets);
        if (screen != null) Player.ScreenSize(screen);
        string line;
        while ((line = Console.ReadLine()) != null) Player.Command(line);
        return 0;
    }
}
