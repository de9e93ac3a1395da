using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using EltaTo.AMS.ClientTools.Agent.Video.Import;
using EltaTo.Media.Video;
using Stubs.AmsServer;

namespace EltaTo.AMS.ClientTools.Tests
{
    /// <summary>
    /// The server replacement opened on 127.0.0.1 and a free port, storing in a temporary folder.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly AmsServer _server;

        public TestFiles Files { get; private set; }
        public AMSServerAddress Address { get; private set; }
        public ServerSettings Settings { get; private set; }
        public DirectoryInfo Storage { get; private set; }

        public AmsService Service
        {
            get { return _server.Service; }
        }

        public TestServer(Action<ServerSettings> configure = null)
        {
            Files = new TestFiles();
            Storage = Files.Folder.CreateSubdirectory("storage");
            Settings = new ServerSettings { Host = "127.0.0.1", Port = FreePortPair() };
            Settings.StorageFolders.Add(Storage.FullName);
            if (configure != null)
                configure(Settings);
            _server = new AmsServer(Settings);
            _server.Open();
            Address = new AMSServerAddress(Settings.Host, Settings.Port);
        }

        /// <summary>
        /// A port whose next port is free too, for the cover art service.
        /// </summary>
        private static int FreePortPair()
        {
            while (true)
            {
                TcpListener first = new TcpListener(IPAddress.Loopback, 0);
                first.Start();
                int port = ((IPEndPoint)first.LocalEndpoint).Port;
                try
                {
                    TcpListener next = new TcpListener(IPAddress.Loopback, port + 1);
                    next.Start();
                    next.Stop();
                    return port;
                }
                catch (SocketException)
                {
                }
                finally
                {
                    first.Stop();
                }
            }
        }

        public Guid LocationGuid
        {
            get { return Service.GetStorageReport().Locations[0].Guid; }
        }

        /// <summary>
        /// Registers a title the way an import leaves it: its bundle beside a media file in the
        /// storage folder, then the server's ImportVMedium.
        /// </summary>
        public VMediumBundle Import(IdentificationInformation id, string name)
        {
            DirectoryInfo folder = Storage.CreateSubdirectory(name);
            id.MediumBundle.GenerateAggregate();
            id.MediumBundle.Write(new FileInfo(Path.Combine(folder.FullName, name + ".amv")));
            Service.ImportVMedium(LocationGuid, name + "/" + name + ".mkv");
            return id.MediumBundle;
        }

        public void Dispose()
        {
            _server.Dispose();
            Files.Dispose();
        }
    }
}
