using System;
using UnityEngine;

public static class Program
{
    // Loads the first scene (or the one named or numbered by the argument), then runs one typed
    // command a line until the input ends or the game quits.
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene(args.Length > 0 ? args[0] : "0");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var result = Commands.Run(line);
            if (result.Length > 0)
                Console.WriteLine(result);
        }
    }
}
