using System;
using System.IO;

/// <summary>
/// The start: builds the game's scene and plays it from key commands read from standard input, or
/// from the file named as the argument, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        var session = new Session();
        string line;
        while ((line = input.ReadLine()) != null && session.Execute(line))
        {
        }
        return 0;
    }
}
