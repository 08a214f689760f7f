/*
 * Console loop over Host: optional platform name (default Android) and save folder (default
 * "save", made absolute); prints the status, then runs each non-blank input line until end of
 * input or "quit".
 */
using System;
using System.IO;
using UnityEngine;

// dotnet run --project example -- [Android|IPhonePlayer|LinuxPlayer] [save folder]
public static class Program
{
    public static void Main(string[] args)
    {
        RuntimePlatform platform = args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.Android;
        Host host = new Host(platform, Path.GetFullPath(args.Length > 1 ? args[1] : "save"));
        Console.WriteLine(host.Status());

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(host.Do(line));
            }
        }
    }
}
