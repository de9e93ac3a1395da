/*
 * Bundles what one import request needs: the server address, the source description, the chosen
 * identification and the destination. The values are set only by the constructor, cannot be
 * changed from outside, and are not checked for null.
 */
using EltaTo.AMS.ClientTools.CybevanServerMgmtSvc;

namespace EltaTo.AMS.ClientTools.Agent.Video.Import.Worker
{
    public class RequestParameters
    {
        private AMSServerAddress _serverAddress;
        public AMSServerAddress ServerAddress
        {
            get { return this._serverAddress; }
            private set { this._serverAddress = value; }
        }
        private SourceInformation _sourceInfo;
        public SourceInformation SourceInfo
        {
            get { return this._sourceInfo; }
            private set { this._sourceInfo = value; }
        }
        private IdentificationInformation _identificationInfo;
        public IdentificationInformation IdentificationInfo
        {
            get { return this._identificationInfo; }
            private set { this._identificationInfo = value; }
        }
        private DestinationInformation _destinationInfo;
        public DestinationInformation DestinationInfo
        {
            get { return this._destinationInfo; }
            private set { this._destinationInfo = value; }
        }

        /// <summary>
        /// Stores the references it is given, so later changes to these objects are visible through
        /// this request; for example, art added to the IdentificationInformation.
        /// </summary>
        public RequestParameters(AMSServerAddress serverAddress, SourceInformation sourceInfo, IdentificationInformation identificationInfo, DestinationInformation destinationInfo)
        {
            this.ServerAddress = serverAddress;
            this.SourceInfo = sourceInfo;
            this.IdentificationInfo = identificationInfo;
            this.DestinationInfo = destinationInfo;
        }
    }
}
