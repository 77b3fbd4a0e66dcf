using System;
using System.IO;

/// <summary>
/// The start: builds the game's scene, or the wheel's after the argument wheel, and plays it from
/// key commands read from standard input, or from the file named as the next argument, until the
/// input ends or the game quits.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        bool wheel = args.Length > 0 && args[0] == "wheel";
        int file = wheel ? 1 : 0;
        TextReader input = args.Length > file ? new StreamReader(args[file]) : Console.In;
        var session = new Session(wheel);
        string line;
        while ((line = input.ReadLine()) != null && session.Execute(line))
        {
        }
        return 0;
    }
}
