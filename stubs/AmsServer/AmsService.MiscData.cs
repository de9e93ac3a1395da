// Stand-in for the AMS management server (see AmsServer.cs): player data.
using System;
using System.Linq;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;
using EltaTo.Media.Video;
using EltaTo.Media.Video.Bookmarks;

namespace Stubs.AmsServer
{
    public partial class AmsService : IMiscDataContract
    {
        public VBookmarkResume[] Player_VBookmarkResume_List(Guid mediumGuid)
        {
            lock (_lock)
                return _resumes.Where(r => r.MediumGuid == mediumGuid).ToArray();
        }

        /// <summary>
        /// Replaces the bookmark that player has on that medium.
        /// </summary>
        public void Player_VBookmarkResume_Save(VBookmarkResume bookmark)
        {
            lock (_lock)
            {
                Player_VBookmarkResume_Remove(bookmark.PlayerSwSerialNo, bookmark.MediumGuid);
                _resumes.Add(bookmark);
            }
        }

        public void Player_VBookmarkResume_Remove(string playerSwSerialNo, Guid MediumGuid)
        {
            lock (_lock)
                _resumes.RemoveAll(r => r.PlayerSwSerialNo == playerSwSerialNo && r.MediumGuid == MediumGuid);
        }

        /// <summary>
        /// The medium holding the program, its programs and its file; null for an unknown program.
        /// </summary>
        public VMediumEnvelope GetVMediumEnvelopeFromProgram(Guid programGuid)
        {
            lock (_lock)
            {
                VMedium medium = MediumHolding(programGuid);
                if (medium == null)
                    return null;
                string mediaPath;
                _mediaPaths.TryGetValue(medium.Guid, out mediaPath);
                return new VMediumEnvelope { Medium = medium, Programs = ProgramsOn(medium).ToList(), MediaPath = mediaPath };
            }
        }
    }
}
