// Stand-in for the AMS management server (see AmsServer.cs): storage, over the folders the server
// was started with.
using System.IO;
using System.Linq;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Storage;

namespace Stubs.AmsServer
{
    public partial class AmsService : IMgrStorageContract
    {
        /// <summary>
        /// The locations with the free space their file system has now.
        /// </summary>
        private StorageLocation[] Measured()
        {
            lock (_lock)
            {
                foreach (StorageLocation location in _locations)
                    location.FreeSpaceInBytes = new DriveInfo(location.Folder).AvailableFreeSpace;
                return _locations.ToArray();
            }
        }

        public StorageLocationReport GetStorageReport()
        {
            return new StorageLocationReport { Locations = Measured().ToList() };
        }

        /// <summary>
        /// The location with the most free space that fits the size; null when none does.
        /// </summary>
        public StorageLocation SelectStorageLocation(MediaKind mediaType, ulong mediaSizeInBytes)
        {
            return SelectStorageLocations(mediaType, mediaSizeInBytes).OrderByDescending(l => l.FreeSpaceInBytes).FirstOrDefault();
        }

        public StorageLocation[] SelectStorageLocations(MediaKind mediaType, ulong mediaSizeInBytes)
        {
            return Measured().Where(l => (ulong)l.FreeSpaceInBytes >= mediaSizeInBytes).ToArray();
        }

        /// <summary>
        /// Removes the empty folders left under each location.
        /// </summary>
        public void CleanAllStorage()
        {
            foreach (StorageLocation location in Measured())
                foreach (string folder in Directory.GetDirectories(location.Folder))
                    RemoveIfEmpty(folder);
        }

        private static void RemoveIfEmpty(string folder)
        {
            foreach (string inner in Directory.GetDirectories(folder))
                RemoveIfEmpty(inner);
            if (!Directory.EnumerateFileSystemEntries(folder).Any())
                Directory.Delete(folder);
        }
    }
}
