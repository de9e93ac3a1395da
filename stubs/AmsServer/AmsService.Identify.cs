// Stand-in for the AMS management server (see AmsServer.cs): identification, sign-in and
// management. The identification service (IWS) and sign-in are plain stand-ins: the credentials
// are the ones the server was started with, and a refresh only checks what it is asked about.
using System;
using System.ServiceModel;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace Stubs.AmsServer
{
    public partial class AmsService : IIdentifyContract, IMgrSignInContract, IManagementContract
    {
        public IWSServerAddress GetVideoIdentificationCredentials()
        {
            return new IWSServerAddress { IPAddress = Settings.IwsAddress, Port = Settings.IwsPort, UserName = Settings.IwsUserName, Password = Settings.IwsPassword };
        }

        public void UpdateVideoMetadata_OfMedium(Guid mediumGuid, bool forceReidentification)
        {
            UpdateVideoMetadata_OfMediums(new Guid[] { mediumGuid }, forceReidentification);
        }

        public void UpdateVideoMetadata_OfMediums(Guid[] mediumGuids, bool forceReidentification)
        {
            lock (_lock)
                foreach (Guid guid in mediumGuids)
                    MediumOf(guid);
        }

        public void UpdateVideoMetadata_OfMediumViaProgram(Guid programGuid, bool forceReidentification)
        {
            UpdateVideoMetadata_OfMediumsViaProgram(new Guid[] { programGuid }, forceReidentification);
        }

        public void UpdateVideoMetadata_OfMediumsViaProgram(Guid[] programGuids, bool forceReidentification)
        {
            lock (_lock)
                foreach (Guid guid in programGuids)
                    ProgramOf(guid);
        }

        private static string Session(SessionID clientId)
        {
            return clientId == null ? "" : clientId.SvcID + "/" + clientId.SwSerialNo;
        }

        public void SignIn(SessionID clientId, string userName, string password)
        {
            if (Settings.UserName == null || userName != Settings.UserName || password != Settings.Password)
                throw new FaultException("Sign-in refused for " + userName);
            lock (_lock)
                _sessions.Add(Session(clientId));
        }

        public void SignOut(SessionID clientId)
        {
            lock (_lock)
                if (!_sessions.Remove(Session(clientId)))
                    throw new FaultException("Not signed in");
        }

        public ServerCapabilities GetCapabilities()
        {
            return new ServerCapabilities();
        }
    }
}
