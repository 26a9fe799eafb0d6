// Starts an event as the menu would and plays it from standard input: each line is one frame and
// lists the keys held in it. Prints what a player sees once a game second and on each screen change.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        GameMaster.GameMode mode;
        if (args.Length != 1 || !Enum.IsDefined(typeof(GameMaster.GameMode), args[0]) || !Enum.TryParse(args[0], out mode) || mode > GameMaster.GameMode.poleVault)
        {
            Console.Error.WriteLine("usage: example sprint100|hurdling110|sprint400|longJump|poleVault < keys");
            return 2;
        }

        Scene scene = Scene.Build(mode);
        string shown = null;
        string printed = null;
        int frame = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            scene.Frame(line);
            frame++;
            string screen = GameMaster.CurrentGameState + GameFlowManager.instance.statusText.text;
            bool second = frame % (int)(1f / Scene.FrameSeconds) == 0;
            string seen = scene.Describe();
            if (screen != shown || (second && seen.Substring(seen.IndexOf('\n')) != printed) || Application.loadedLevel != null)
            {
                Console.WriteLine(seen);
                shown = screen;
                printed = seen.Substring(seen.IndexOf('\n'));
            }
            if (Application.loadedLevel != null)
                break;
        }
        return 0;
    }
}
