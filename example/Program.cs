using System;

namespace Host
{
    // Starts the game and reads commands from stdin, one a line, until `quit` or end of input.
    // Command output goes to stdout, the game's log to stderr.
    public static class Program
    {
        public static void Main()
        {
            GameHost.Boot();
            Console.WriteLine("Ready. Commands: tap|hold|release PATH, drag PATH DX [DY], touch X Y, key NAME, type PATH TEXT, wait SECONDS, show, offline, online, quit");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    Console.Write(GameHost.Run(line));
                    // A person takes a moment between commands: let a screen's fade finish.
                    if (!line.StartsWith("show") && !line.StartsWith("wait"))
                    {
                        GameHost.Wait(1f);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                    Console.Error.WriteLine(e);
                }
            }
        }
    }
}
