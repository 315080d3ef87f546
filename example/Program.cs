// Starts the game: sets up the scene, runs its first frame, then plays the typed commands, one a line.
using System;
using System.Globalization;

Scene.Build();
UnityEngine.Engine.Frame(Scene.step);
Console.WriteLine(Scene.Report());
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length is 1 or 2 && words[0] == "throw")
        Scene.Throw(words.Length == 2 ? words[1] : null);
    else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        Scene.Wait(seconds);
    else
    {
        Console.WriteLine("Commands: throw NAME (a ball hits that object), throw (a ball hits nothing), wait SECONDS");
        continue;
    }
    Console.WriteLine("> " + line + "\n" + Scene.Report());
}
