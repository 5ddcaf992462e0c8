// Stand-in for the application's setup program: it only records that it ran, in a .log file beside itself.
using System;
using System.IO;

internal static class Program
{
    private static void Main()
    {
        var line = string.Format("LARPSetup ran at {0:u}", DateTime.Now);
        Console.WriteLine(line);
        File.AppendAllText(Path.ChangeExtension(typeof(Program).Assembly.Location, ".log"), line + Environment.NewLine);
    }
}
