using System;

/// <summary>The start: boots the game and reads the player's commands, one a line, until quit.</summary>
public static class Program
{
    public static void Main()
    {
        var player = new Player(Console.Out);
        string command;
        while ((command = Console.ReadLine()) != null && player.Run(command))
        {
        }
    }
}
