namespace EltaTo.AMS.ClientTools.CybevanServerMgmtSvc {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.alvotor.com/ams/2012/08", ConfigurationName="CybevanServerMgmtSvc.IIdentifyContract")]
    public interface IIdentifyContract
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IIdentifyContract/GetVideoIdentificationCredentia" +
            "ls", ReplyAction="http://www.alvotor.com/ams/2012/08/IIdentifyContract/GetVideoIdentificationCredentia" +
            "lsResponse")]
        EltaTo.AMS.ClientTools.CybevanServerMgmtSvc.IWSServerAddress GetVideoIdentificationCredentials();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMedium", ReplyAction="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMediumResp" +
            "onse")]
        void UpdateVideoMetadata_OfMedium(System.Guid mediumGuid, bool forceReidentification);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMediums", ReplyAction="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMediumsRe" +
            "sponse")]
        void UpdateVideoMetadata_OfMediums(System.Guid[] mediumGuids, bool forceReidentification);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMediumViaP" +
            "rogram", ReplyAction="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMediumViaP" +
            "rogramResponse")]
        void UpdateVideoMetadata_OfMediumViaProgram(System.Guid programGuid, bool forceReidentification);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMediumsVi" +
            "aProgram", ReplyAction="http://www.alvotor.com/ams/2012/08/IIdentifyContract/UpdateVideoMetadata_OfMediumsVi" +
            "aProgramResponse")]
        void UpdateVideoMetadata_OfMediumsViaProgram(System.Guid[] programGuids, bool forceReidentification);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.alvotor.com/ams/2012/08", ConfigurationName="CybevanServerMgmtSvc.IManagementContract")]
    public interface IManagementContract
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IManagementContract/GetCapabilities", ReplyAction="http://www.alvotor.com/ams/2012/08/IManagementContract/GetCapabilitiesResponse")]
        EltaTo.AMS.ClientTools.CybevanServerMgmtSvc.ServerCapabilities GetCapabilities();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.alvotor.com/ams/2012/08", ConfigurationName="CybevanServerMgmtSvc.IMgrSignInContract")]
    public interface IMgrSignInContract
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrSignInContract/SignIn", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrSignInContract/SignInResponse")]
        void SignIn(EltaTo.AMS.ClientTools.CybevanServerMgmtSvc.SessionID clientId, string userName, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrSignInContract/SignOut", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrSignInContract/SignOutResponse")]
        void SignOut(EltaTo.AMS.ClientTools.CybevanServerMgmtSvc.SessionID clientId);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.alvotor.com/ams/2012/08", ConfigurationName="CybevanServerMgmtSvc.IMgrStorageContract")]
    public interface IMgrStorageContract
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/GetStorageReport", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/GetStorageReportResponse")]
        EltaTo.Storage.StorageLocationReport GetStorageReport();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/SelectStorageLocation", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/SelectStorageLocationRespo" +
            "nse")]
        EltaTo.Storage.StorageLocation SelectStorageLocation(EltaTo.Storage.MediaKind mediaType, ulong mediaSizeInBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/SelectStorageLocations", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/SelectStorageLocationsRespon" +
            "se")]
        EltaTo.Storage.StorageLocation[] SelectStorageLocations(EltaTo.Storage.MediaKind mediaType, ulong mediaSizeInBytes);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/CleanAllStorage", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrStorageContract/CleanAllStorageResponse")]
        void CleanAllStorage();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.alvotor.com/ams/2012/08", ConfigurationName="CybevanServerMgmtSvc.IMgrVBrowseContract")]
    public interface IMgrVBrowseContract
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVCategories", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVCategoriesResponse")]
        string[] ListVCategories(out int total, int start, int count, string[] searchTerms, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVCategories", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVCategoriesResponse")]
        int TotalVCategories();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVGenres", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVGenresResponse")]
        string[] ListVGenres(out int total, int start, int count, string[] searchTerms, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVGenres", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVGenresResponse")]
        int TotalVGenres();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVParticipants", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVParticipantsResponse")]
        string[] ListVParticipants(out int total, int start, int count, string[] searchTerms, EltaTo.Media.Generic.ParticipantKind kind, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVParticipants", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVParticipantsResponse")]
        int TotalVParticipants(EltaTo.Media.Generic.ParticipantKind kind);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVProgram", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVProgramResponse")]
        EltaTo.Media.Video.VProgram GetVProgram(System.Guid guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVPrograms", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVProgramsResponse")]
        EltaTo.Media.Video.VProgram[] ListVPrograms(out int total, int start, int count, string category, string genre, EltaTo.Media.Generic.Participation[] participants, string[] searchTerms, System.Guid seriesGuid, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVProgramsInMedium", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVProgramsInMediumRespo" +
            "nse")]
        EltaTo.Media.Video.VProgram[] ListVProgramsInMedium(out int total, int start, int count, string[] searchTerms, System.Guid mediumGuid, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVProgramsInSameMedium", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVProgramsInSameMediumRes" +
            "ponse")]
        EltaTo.Media.Video.VProgram[] ListVProgramsInSameMedium(out int total, int start, int count, string[] searchTerms, System.Guid programGuid, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVPrograms", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVProgramsResponse")]
        int TotalVPrograms();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVProgramsInSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVProgramsInSeriesResp" +
            "onse")]
        int TotalVProgramsInSeries(System.Guid seriesGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVSeriesResponse")]
        EltaTo.Media.Video.VSeries GetVSeries(System.Guid guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVSeriesResponse")]
        EltaTo.Media.Video.VSeries[] ListVSeries(out int total, int start, int count, string category, string genre, EltaTo.Media.Generic.Participation[] participants, string[] searchTerms, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListAllVSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListAllVSeriesResponse")]
        EltaTo.Media.Video.VSeries[] ListAllVSeries(out int total, int start, int count, string sortBy, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVSeriesResponse")]
        int TotalVSeries();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVMedium", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVMediumResponse")]
        EltaTo.Media.Video.VMedium GetVMedium(System.Guid guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVMediumFromProgram", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/GetVMediumFromProgramResponse")]
        EltaTo.Media.Video.VMedium GetVMediumFromProgram(System.Guid programGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVMediums", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/ListVMediumsResponse")]
        EltaTo.Media.Video.VMedium[] ListVMediums(out int total, int start, int count, string category, string genre, EltaTo.Media.Generic.Participation[] participants, string[] searchTerms, EltaTo.Media.Generic.AudienceRating userAudienceRatingFilter, bool? visible, string sortBy, bool sortAscending);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVMediums", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVBrowseContract/TotalVMediumsResponse")]
        int TotalVMediums();
    }
}
