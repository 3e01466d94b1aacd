/*
 * The start: does Unity's part for the main scene. Loads it, then reads commands from standard
 * input, one a line (start, up, down, deal, card N, yes, no, continue, wait S), presses what each
 * names, lets game time pass and prints the screen as text. The end of the input ends the program.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        MainScene scene = MainScene.Load();
        EngineLoop.Run(MainScene.CommandTime_g);
        Console.Write(scene.Screen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string command = line.Trim();
            if (command.Length == 0) continue;
            Console.WriteLine("> " + command);
            float seconds = MainScene.CommandTime_g;
            if (command.StartsWith("wait") && !float.TryParse(command.Substring(4), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            {
                Console.WriteLine("wait takes a number of seconds");
                continue;
            }
            string refused = scene.Press(command);
            if (refused != null)
            {
                Console.WriteLine(refused);
                continue;
            }
            EngineLoop.Run(seconds);
            Console.Write(scene.Screen());
        }
        return 0;
    }
}
