// The start: loads the scene, then reads one command a line from standard input, as the engine
// would deliver touches and frames: "tap N", "start", "wait S".
using System;
using System.Globalization;

if (args.Length > 0)
{
    UnityEngine.Random.InitState(int.Parse(args[0]));
}
var scene = Scene.Load();
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "tap" && int.TryParse(words[1], out int slot))
    {
        if (!scene.Tap(slot))
        {
            Console.WriteLine("there is no slot " + slot + " to tap");
        }
    }
    else if (words.Length == 1 && words[0] == "start")
    {
        scene.startButton.onClick.Invoke();
    }
    else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        scene.Wait(seconds);
        foreach (var player in scene.game.players)
        {
            var at = Scene.Where(player.playerInput);
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,6:0.00} player {1}: {2}, {3}, at ({4:0.00}, {5:0.00})", UnityEngine.Time.time,
                player.playerInput.playerNumber, player.playerInput.isChicken ? "chicken" : "egg", player.StillAlive ? "alive" : "dead", at.x, at.y));
        }
    }
    else if (words.Length > 0)
    {
        Console.WriteLine("unknown command: " + line);
    }
}
