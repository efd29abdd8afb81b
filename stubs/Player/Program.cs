/*
 * The start of the stand-in player: dotnet run --project stubs/Player -- [options], then commands
 * on standard input, one a line, until quit or the end of input.
 */
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        Host host;
        try
        {
            host = new Host(args);
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException)
        {
            Console.Error.WriteLine(e.Message);
            Console.Error.WriteLine("options: [--ad-data TEXT] [--top-offset N] [--screen WxH] [--prefs FILE] [--seed N]");
            return 2;
        }
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null && host.Run(line))
        {
        }
        return 0;
    }
}
