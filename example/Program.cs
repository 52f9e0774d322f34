using System;

/// <summary>
/// Starts the game: builds and loads the scene, prints the screen, then reads one command a line
/// from standard input until its end or until the game quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var player = new ScenePlayer();
        Console.Write(player.Screen());
        string line;
        while (!player.Quit && (line = Console.ReadLine()) != null)
            Console.Write(player.Run(line));
        player.Close();
    }
}
