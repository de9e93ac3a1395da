// Stand-in for the AMS management server, which cannot be had here: a small working replacement
// that serves the service contracts of src/CybevanServerMgmtSvc on the addresses that
// AMSServerAddress.SvcEP_* give, over an in-memory catalog, and the cover art HTTP service on the
// next port. Sign-in and the identification service (IWS) inside it are plain stand-ins.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using EltaTo.AMS.ClientTools;
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace Stubs.AmsServer
{
    /// <summary>
    /// What the server is started with; nothing here is fixed in code.
    /// </summary>
    public class ServerSettings
    {
        public string Host = "127.0.0.1";
        public int Port = 8002;
        public List<string> StorageFolders = new List<string>();
        /// <summary>
        /// The only account sign-in accepts; none when not given.
        /// </summary>
        public string UserName;
        public string Password;
        /// <summary>
        /// What GetVideoIdentificationCredentials answers.
        /// </summary>
        public string IwsAddress = "";
        public int IwsPort;
        public string IwsUserName = "";
        public string IwsPassword = "";
    }

    /// <summary>
    /// Opens one ServiceHost per contract, each on its own base address (Mono answers only the
    /// first contract of a host with several), and the cover art service on port + 1.
    /// </summary>
    public class AmsServer : IDisposable
    {
        private readonly List<ServiceHost> _hosts = new List<ServiceHost>();
        private CoverArtService _coverArt;

        public AmsService Service { get; private set; }

        public AmsServer(ServerSettings settings)
        {
            Service = new AmsService(settings);
        }

        /// <summary>
        /// The addresses served, one line each.
        /// </summary>
        public List<string> Open()
        {
            ServerSettings s = Service.Settings;
            List<string> served = new List<string>();
            Host(typeof(IMgrSignInContract), AMSServerAddress.SvcEP_SignIn(s.Host, s.Port), served);
            Host(typeof(IManagementContract), AMSServerAddress.SvcEP_Browser(s.Host, s.Port), served);
            Host(typeof(IMgrVBrowseContract), AMSServerAddress.SvcEP_VBrowser(s.Host, s.Port), served);
            Host(typeof(IMgrVEditContract), AMSServerAddress.SvcEP_VEditor(s.Host, s.Port), served);
            Host(typeof(IMiscDataContract), AMSServerAddress.SvcEP_MiscData(s.Host, s.Port), served);
            Host(typeof(IMgrStorageContract), AMSServerAddress.SvcEP_Storage(s.Host, s.Port), served);
            Host(typeof(IIdentifyContract), AMSServerAddress.SvcEP_Identify(s.Host, s.Port), served);
            _coverArt = new CoverArtService(Service, s.Host, s.Port + 1);
            served.Add("cover art " + _coverArt.Prefix);
            return served;
        }

        private void Host(Type contract, EndpointAddress address, List<string> served)
        {
            ServiceHost host = new ServiceHost(Service, address.Uri);
            host.AddServiceEndpoint(contract, AMSServerAddress.Binding(), "");
            host.Open();
            _hosts.Add(host);
            served.Add(contract.Name + " " + address.Uri);
        }

        public void Dispose()
        {
            foreach (ServiceHost host in _hosts)
            {
                try { host.Close(); }
                catch { host.Abort(); }
            }
            _hosts.Clear();
            if (_coverArt != null)
                _coverArt.Dispose();
        }
    }
}
