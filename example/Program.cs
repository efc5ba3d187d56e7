// Starts the game: dotnet run --project example -- PROFILE_FOLDER [SEED], then one command a line.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args.Length > 0 ? args[0] : "profile");
            // Without a seed argument, the tick count seeds the run, so two runs differ unless a
            // seed is given.
            var game = new Game(folder, args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    string said = game.Run(line);
                    if (said != "")
                        Console.WriteLine(said.TrimEnd());
                }
                catch (Exception e)
                {
                    // Click calls handlers through MethodInfo.Invoke, which wraps their
                    // exceptions; the inner one carries the handler's own message. The loop then
                    // goes on with the next line.
                    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                }
            }
        }
    }
}
