using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics;
using System.ComponentModel;
using EltaTo.Media.Generic;
using EltaTo.Media.Video;

namespace EltaTo.AMS.ClientTools.CybevanServerMgmtSvc
{
#region Session Data

    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "SessionID", Namespace = "http://schemas.datacontract.org/2004/07/EltaTo.AMS.MediaServer.Core")]
    public class SessionID : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private string SvcIDField;

        [OptionalField]
        private string SwSerialNoField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }

        [DataMember]
        public string SvcID
        {
            get { return SvcIDField; }
            set
            {
                if ((object)SvcIDField != (object)value)
                {
                    SvcIDField = value;
                    RaisePropertyChanged("SvcID");
                }
            }
        }

        [DataMember]
        public string SwSerialNo
        {
            get { return SwSerialNoField; }
            set
            {
                if ((object)SwSerialNoField != (object)value)
                {
                    SwSerialNoField = value;
                    RaisePropertyChanged("SwSerialNo");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Where and as whom the identification service (IWS) is reached.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "IWSServerAddress", Namespace = "http://schemas.datacontract.org/2004/07/EltaTo.AMS.MediaServer.Core")]
    public class IWSServerAddress : IExtensibleDataObject, INotifyPropertyChanged
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [OptionalField]
        private string IPAddressField;

        [OptionalField]
        private int PortField;

        [OptionalField]
        private string UserNameField;

        [OptionalField]
        private string PasswordField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }

        [DataMember]
        public string IPAddress
        {
            get { return IPAddressField; }
            set
            {
                if ((object)IPAddressField != (object)value)
                {
                    IPAddressField = value;
                    RaisePropertyChanged("IPAddress");
                }
            }
        }

        [DataMember]
        public int Port
        {
            get { return PortField; }
            set
            {
                if (PortField.Equals(value) != true)
                {
                    PortField = value;
                    RaisePropertyChanged("Port");
                }
            }
        }

        [DataMember]
        public string UserName
        {
            get { return UserNameField; }
            set
            {
                if ((object)UserNameField != (object)value)
                {
                    UserNameField = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }

        [DataMember]
        public string Password
        {
            get { return PasswordField; }
            set
            {
                if ((object)PasswordField != (object)value)
                {
                    PasswordField = value;
                    RaisePropertyChanged("Password");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// What the server can do. The client reads none of it, so it travels as extension data.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [GeneratedCode("System.Runtime.Serialization", "4.0.0.0")]
    [DataContract(Name = "ServerCapabilities", Namespace = "http://schemas.datacontract.org/2004/07/EltaTo.AMS.MediaServer.Core")]
    public class ServerCapabilities : IExtensibleDataObject
    {
        [NonSerialized]
        private ExtensionDataObject extensionDataField;

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataField; }
            set { extensionDataField = value; }
        }
    }

#endregion

#region Management Service

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class ManagementContractClient : ClientBase<IManagementContract>, IManagementContract
    {
        public ManagementContractClient() {}
        public ManagementContractClient(string endpointConfigurationName) : base(endpointConfigurationName) {}
        public ManagementContractClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) {}
        public ManagementContractClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) {}
        public ManagementContractClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {}

        public ServerCapabilities GetCapabilities()
        {
            return base.Channel.GetCapabilities();
        }
    }

#endregion

#region Sign-In Service

    [DebuggerStepThrough]
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MgrSignInContractClient : ClientBase<IMgrSignInContract>, IMgrSignInContract
    {
        public MgrSignInContractClient()
        {
        }

        public MgrSignInContractClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public MgrSignInContractClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public MgrSignInContractClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public MgrSignInContractClient(Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public void SignIn(SessionID clientId, string userName, string password)
        {
            base.Channel.SignIn(clientId, userName, password);
        }

        public void SignOut(SessionID clientId)
        {
            base.Channel.SignOut(clientId);
        }
    }

#endregion

#region VBrowser Service

    [DebuggerStepThrough]
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class MgrVBrowseContractClient : ClientBase<IMgrVBrowseContract>, IMgrVBrowseContract
    {
        public MgrVBrowseContractClient() {}
        public MgrVBrowseContractClient(string endpointConfigurationName) : base(endpointConfigurationName) {}
        public MgrVBrowseContractClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) {}
        public MgrVBrowseContractClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) {}
        public MgrVBrowseContractClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress) {}

        // BROWSE CATEGORIES
        public string[] ListVCategories(out int total, int start, int count, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending)
        {
            return base.Channel.ListVCategories(out total, start, count, searchTerms, userAudienceRatingFilter, visible, sortAscending);
        }

        public int TotalVCategories()
        {
            return base.Channel.TotalVCategories();
        }

        // BROWSE GENRES
        public string[] ListVGenres(out int total, int start, int count, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending)
        {
            return base.Channel.ListVGenres(out total, start, count, searchTerms, userAudienceRatingFilter, visible, sortAscending);
        }

        public int TotalVGenres()
        {
            return base.Channel.TotalVGenres();
        }

        // BROWSE ALL PARTICIPANTS (Actors, Directors, etc ...)
        public string[] ListVParticipants(out int total, int start, int count, string[] searchTerms, ParticipantKind kind, AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending)
        {
            return base.Channel.ListVParticipants(out total, start, count, searchTerms, kind, userAudienceRatingFilter, visible, sortAscending);
        }

        public int TotalVParticipants(ParticipantKind kind)
        {
            return base.Channel.TotalVParticipants(kind);
        }

        //==========PROGRAMS

        // BASIC REQUEST ON PROGRAMS
        public VProgram GetVProgram(Guid guid)
        {
            return base.Channel.GetVProgram(guid);
        }

        public VProgram[] ListVPrograms(out int total, int start, int count, string category, string genre, Participation[] participants, string[] searchTerms, Guid seriesGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            return base.Channel.ListVPrograms(out total, start, count, category, genre, participants, searchTerms, seriesGuid, userAudienceRatingFilter, visible, sortBy, sortAscending);
        }

        public VProgram[] ListVProgramsInMedium(out int total, int start, int count, string[] searchTerms, Guid mediumGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            return base.Channel.ListVProgramsInMedium(out total, start, count, searchTerms, mediumGuid, userAudienceRatingFilter, visible, sortBy, sortAscending);
        }
        public VProgram[] ListVProgramsInSameMedium(out int total, int start, int count, string[] searchTerms, Guid programGuid, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            return base.Channel.ListVProgramsInSameMedium(out total, start, count, searchTerms, programGuid, userAudienceRatingFilter, visible, sortBy, sortAscending);
        }

        public int TotalVPrograms()
        {
            return base.Channel.TotalVPrograms();
        }

        public int TotalVProgramsInSeries(Guid seriesGuid)
        {
            return base.Channel.TotalVProgramsInSeries(seriesGuid);
        }

        //==========SERIES

        // BASIC REQUEST ON SERIES    
        public VSeries GetVSeries(Guid guid)
        {
            return base.Channel.GetVSeries(guid);
        }

        public VSeries[] ListVSeries(out int total, int start, int count, string category, string genre, Participation[] participants, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            return base.Channel.ListVSeries(out total, start, count, category, genre, participants, searchTerms, userAudienceRatingFilter, visible, sortBy, sortAscending);
        }

        public VSeries[] ListAllVSeries(out int total, int start, int count, string sortBy, bool sortAscending)
        {
            return base.Channel.ListAllVSeries(out total, start, count, sortBy, sortAscending);
        }

        public int TotalVSeries()
        {
            return base.Channel.TotalVSeries();
        }

        //==========MEDIUMS (DVD, Blu-Ray, etc)

        // BASIC REQUEST ON MEDIUM
        public VMedium GetVMedium(Guid guid)
        {
            return base.Channel.GetVMedium(guid);
        }

        public VMedium GetVMediumFromProgram(Guid programGuid)
        {
            return base.Channel.GetVMediumFromProgram(programGuid);
        }

        public VMedium[] ListVMediums(out int total, int start, int count, string category, string genre, Participation[] participants, string[] searchTerms, AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending)
        {
            return base.Channel.ListVMediums(out total, start, count, category, genre, participants, searchTerms, userAudienceRatingFilter, visible, sortBy, sortAscending);
        }

        public int TotalVMediums()
        {
            return base.Channel.TotalVMediums();
        }
    }

#endregion
}
