using System;
using System.ComponentModel;
using EltaTo.Media.Generic;

namespace EltaTo.AMS.ClientTools.Agent.Video.Editor
{
    /// <summary>
    /// Base for agents that run a video editing call on a background worker against the server's
    /// editor service.
    /// </summary>
    public class EditVAgent
    {
        private AMSServerAddress		_serverAddress;
        public AMSServerAddress ServerAddress
        {
            get { return _serverAddress; }
            protected set { _serverAddress = value; }
        }

        #region vars
        protected System.ComponentModel.BackgroundWorker _worker = new BackgroundWorker();
        protected EltaTo.AMS.ClientTools.CybevanServerMgmtSvc.MgrVEditContractClient	_proxy;
        #endregion

        #region event stuff
        protected object _eventLocker = new object();
        #endregion

        /// <summary>
        /// The address is required. The proxy is created from the shared binding and the editor
        /// endpoint of that address, and again for every run.
        /// </summary>
        protected EditVAgent(AMSServerAddress serverAddress)
        {
            if (serverAddress == null)
            {
                throw new System.ArgumentNullException("serverAddress");
            }
            ServerAddress = serverAddress;
            _proxy = new EltaTo.AMS.ClientTools.CybevanServerMgmtSvc.MgrVEditContractClient(AMSServerAddress.Binding(),ServerAddress.SvcEP_VEditor());
        }
        /// <summary>
        /// Each run closes its proxy, so every Start gets a new one before the run.
        /// </summary>
        protected void RenewProxy()
        {
            _proxy = new EltaTo.AMS.ClientTools.CybevanServerMgmtSvc.MgrVEditContractClient(AMSServerAddress.Binding(),ServerAddress.SvcEP_VEditor());
        }
        /// <summary>
        /// Requests cancellation and aborts the proxy, which makes a call in progress fail at once.
        /// </summary>
        public void Cancel()
        {
            _worker.CancelAsync();
            _proxy.Abort();
        }
    }
}
