// Start of the AMS management server stand-in (see AmsServer.cs).
using System;
using System.IO;
using System.Threading;

namespace Stubs.AmsServer
{
    public static class Program
    {
        private const string Usage = "AmsServer [--host 127.0.0.1] [--port 8002] --storage DIR [--storage DIR ...] [--user NAME --password WORD] [--iws-address HOST --iws-port N --iws-user NAME --iws-password WORD]";

        public static int Main(string[] args)
        {
            ServerSettings settings = new ServerSettings();
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (value == null)
                {
                    Console.Error.WriteLine(Usage);
                    return 2;
                }
                switch (args[i])
                {
                    case "--host": settings.Host = value; break;
                    case "--port": settings.Port = int.Parse(value); break;
                    case "--storage": settings.StorageFolders.Add(Path.GetFullPath(value)); break;
                    case "--user": settings.UserName = value; break;
                    case "--password": settings.Password = value; break;
                    case "--iws-address": settings.IwsAddress = value; break;
                    case "--iws-port": settings.IwsPort = int.Parse(value); break;
                    case "--iws-user": settings.IwsUserName = value; break;
                    case "--iws-password": settings.IwsPassword = value; break;
                    default:
                        Console.Error.WriteLine("Unknown argument " + args[i] + "\n" + Usage);
                        return 2;
                }
            }

            using (AmsServer server = new AmsServer(settings))
            {
                foreach (string line in server.Open())
                    Console.WriteLine("Serving " + line);
                Console.WriteLine("Press Enter to stop.");
                // Without a console to read (started in the background) it runs until a signal.
                if (Console.ReadLine() == null)
                    Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
