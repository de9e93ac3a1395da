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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.alvotor.com/ams/2012/08", ConfigurationName="CybevanServerMgmtSvc.IMgrVEditContract")]
    public interface IMgrVEditContract
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVCategory", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVCategoryResponse")]
        void EditVCategory(string oldName, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVCategory", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVCategoryResponse")]
        void DeleteVCategory(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVGenre", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVGenreResponse")]
        void EditVGenre(string oldName, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVGenre", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVGenreResponse")]
        void DeleteVGenre(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVParticipant", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVParticipantResponse")]
        void EditVParticipant(string oldName, string newName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVParticipant", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVParticipantResponse")]
        void DeleteVParticipant(string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/AddVSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/AddVSeriesResponse")]
        EltaTo.Media.Video.VSeries AddVSeries(string artmd5, bool allowDelete, bool allowRefresh, long vdbid, string title, string titleDisplay, string description, string descriptionSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVSeriesResponse")]
        void EditVSeries(System.Guid[] guids, string artmd5, System.Nullable<bool> allowDelete, System.Nullable<bool> allowRefresh, System.Nullable<long> vdbid, string title, string titleDisplay, string description, string descriptionSource);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVSeriesResponse")]
        void DeleteVSeries(System.Guid guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ExpandSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ExpandSeriesResponse")]
        void ExpandSeries(System.Guid guid, bool moviesOnly);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/AddVProgram", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/AddVProgramResponse")]
        System.Guid AddVProgram(System.Guid mediumGuid, string artmd5, bool visible, bool allowDelete, bool allowRefresh, System.DateTime expires, long vdbid, string titleSort, string titleDisplay, string titleCutName, EltaTo.Media.Generic.AspectRatio discAspectRatio, EltaTo.Media.Generic.AspectRatio videoAspectRatio, EltaTo.Media.Generic.AudienceRating audienceRating, EltaTo.Media.Generic.AudienceRating audienceRatingUser, EltaTo.Media.Generic.ReleaseDate releaseDate, int runningTime, bool threeD, double season, double episode, int starRating, string studio, string plot, string plotSummary, string plotSummarySource, string review, bool bonus, EltaTo.Media.Generic.ZoomMode zoomMode, int zoomLevel, EltaTo.Media.Video.Bookmarks.VBookmarkSet bookmarks, EltaTo.Media.Generic.CategoryInSomething[] categories, EltaTo.Media.Generic.GenreInSomething[] genres, EltaTo.Media.Generic.ParticipantInSomething[] participants, System.Guid seriesGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVPrograms", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVProgramsResponse")]
        void EditVPrograms(System.Guid[] guids, string artmd5, System.Nullable<System.DateTime> expires, System.Nullable<bool> visible, System.Nullable<bool> allowDelete, System.Nullable<bool> allowRefresh, System.Nullable<long> vdbid, string titleSort, string titleDisplay, string titleCutName, System.Nullable<EltaTo.Media.Generic.AspectRatio> discAspectRatio, System.Nullable<EltaTo.Media.Generic.AspectRatio> videoAspectRatio, System.Nullable<EltaTo.Media.Generic.AudienceRating> audienceRating, System.Nullable<EltaTo.Media.Generic.AudienceRating> audienceRatingUser, EltaTo.Media.Generic.ReleaseDate releaseDate, System.Nullable<int> runningTime, System.Nullable<bool> threeD, System.Nullable<double> season, System.Nullable<double> episode, System.Nullable<int> starRating, System.Nullable<System.DateTime> lastPlayedOn, string studio, string plot, string plotSummary, string plotSummarySource, string review, System.Nullable<bool> bonus, System.Nullable<EltaTo.Media.Generic.ZoomMode> zoomMode, System.Nullable<int> zoomLevel, EltaTo.Media.Video.Bookmarks.VBookmarkSet bookmarks, EltaTo.Media.Generic.CategoryInSomething[] categories, EltaTo.Media.Generic.GenreInSomething[] genres, EltaTo.Media.Generic.ParticipantInSomething[] participants, System.Nullable<System.Guid> seriesGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVProgram", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVProgramResponse")]
        void DeleteVProgram(System.Guid guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ExpandProgramsToSeries", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ExpandProgramsToSeriesResponse")]
        void ExpandProgramsToSeries(System.Guid[] guids);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/AddVProgramBookmark", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/AddVProgramBookmarkResponse")]
        void AddVProgramBookmark(System.Guid guid, EltaTo.Media.Video.Bookmarks.VBookmark bookmark, bool start);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/RemoveVProgramBookmark", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/RemoveVProgramBookmarkResponse")]
        void RemoveVProgramBookmark(System.Guid guid, System.Guid bookmarkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ClearVProgramBookmarks", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ClearVProgramBookmarksResponse")]
        void ClearVProgramBookmarks(System.Guid guid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ImportVMedium", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/ImportVMediumResponse")]
        void ImportVMedium(System.Guid storageLocation, string relativeLocation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVMediums", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/EditVMediumsResponse")]
        void EditVMediums(System.Guid[] guids, string artmd5, System.Nullable<bool> allowDelete, System.Nullable<bool> allowRefresh, System.Nullable<long> vdbid, string title, string titleDisplay, System.Nullable<EltaTo.Media.Generic.MediumKind> kind, string regionIDs, System.Nullable<int> discNumber, string discSide, System.Nullable<int> discCount);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVMedium", ReplyAction="http://www.alvotor.com/ams/2012/08/IMgrVEditContract/DeleteVMediumResponse")]
        void DeleteVMedium(System.Guid guid);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.alvotor.com/ams/2012/08", ConfigurationName="CybevanServerMgmtSvc.IMiscDataContract")]
    public interface IMiscDataContract
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMiscDataContract/Player_VBookmarkResume_List", ReplyAction="http://www.alvotor.com/ams/2012/08/IMiscDataContract/Player_VBookmarkResume_ListResponse")]
        EltaTo.Media.Video.Bookmarks.VBookmarkResume[] Player_VBookmarkResume_List(System.Guid mediumGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMiscDataContract/Player_VBookmarkResume_Save", ReplyAction="http://www.alvotor.com/ams/2012/08/IMiscDataContract/Player_VBookmarkResume_SaveResponse")]
        void Player_VBookmarkResume_Save(EltaTo.Media.Video.Bookmarks.VBookmarkResume bookmark);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMiscDataContract/Player_VBookmarkResume_Remove", ReplyAction="http://www.alvotor.com/ams/2012/08/IMiscDataContract/Player_VBookmarkResume_RemoveResponse")]
        void Player_VBookmarkResume_Remove(string playerSwSerialNo, System.Guid MediumGuid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.alvotor.com/ams/2012/08/IMiscDataContract/GetVMediumEnvelopeFromProgram", ReplyAction="http://www.alvotor.com/ams/2012/08/IMiscDataContract/GetVMediumEnvelopeFromProgramResponse")]
        EltaTo.Media.Video.VMediumEnvelope GetVMediumEnvelopeFromProgram(System.Guid programGuid);
    }
}
