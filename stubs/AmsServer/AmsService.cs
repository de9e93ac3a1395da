// Stand-in for the AMS management server (see AmsServer.cs): the catalog and the state that the
// contract implementations in AmsService.*.cs share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Alvotor.Utilities.Cryptography;
using EltaTo.Media.Video;
using EltaTo.Media.Video.Bookmarks;
using EltaTo.Storage;

namespace Stubs.AmsServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public partial class AmsService
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Guid, VSeries> _series = new Dictionary<Guid, VSeries>();
        private readonly Dictionary<Guid, VProgram> _programs = new Dictionary<Guid, VProgram>();
        private readonly Dictionary<Guid, VMedium> _mediums = new Dictionary<Guid, VMedium>();
        /// <summary>
        /// The media file of each imported medium, by medium Guid.
        /// </summary>
        private readonly Dictionary<Guid, string> _mediaPaths = new Dictionary<Guid, string>();
        /// <summary>
        /// Cover art JPEGs by their MD5.
        /// </summary>
        private readonly Dictionary<string, byte[]> _art = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);
        private readonly List<VBookmarkResume> _resumes = new List<VBookmarkResume>();
        private readonly List<StorageLocation> _locations = new List<StorageLocation>();
        private readonly HashSet<string> _sessions = new HashSet<string>();

        public ServerSettings Settings { get; private set; }

        public AmsService(ServerSettings settings)
        {
            Settings = settings;
            foreach (string folder in settings.StorageFolders)
            {
                Directory.CreateDirectory(folder);
                _locations.Add(new StorageLocation { Guid = Guid.NewGuid(), Kind = LocationKind.LocalNetwork, Address = settings.Host, Folder = folder });
            }
        }

        /// <summary>
        /// Stores a JPEG and returns its MD5, the name items refer to it by.
        /// </summary>
        public string StoreArt(byte[] jpeg)
        {
            string md5 = HashMD5.Sum(new MemoryStream(jpeg));
            lock (_lock)
                _art[md5] = jpeg;
            return md5;
        }

        public byte[] FindArt(string md5)
        {
            byte[] jpeg;
            lock (_lock)
                return md5 != null && _art.TryGetValue(md5, out jpeg) ? jpeg : null;
        }

        private static FaultException Unknown(string what, Guid guid)
        {
            return new FaultException("Unknown " + what + " " + guid);
        }

        private VSeries SeriesOf(Guid guid)
        {
            VSeries series;
            if (!_series.TryGetValue(guid, out series))
                throw Unknown("series", guid);
            return series;
        }

        private VProgram ProgramOf(Guid guid)
        {
            VProgram program;
            if (!_programs.TryGetValue(guid, out program))
                throw Unknown("program", guid);
            return program;
        }

        private VMedium MediumOf(Guid guid)
        {
            VMedium medium;
            if (!_mediums.TryGetValue(guid, out medium))
                throw Unknown("medium", guid);
            return medium;
        }

        /// <summary>
        /// The medium that holds the program, or null.
        /// </summary>
        private VMedium MediumHolding(Guid programGuid)
        {
            return _mediums.Values.FirstOrDefault(m => m.Programs.Contains(programGuid));
        }

        private IEnumerable<VProgram> ProgramsOn(VMedium medium)
        {
            return medium.Programs.Where(_programs.ContainsKey).Select(g => _programs[g]);
        }
    }
}
