namespace EltaTo.AMS.ClientTools.CybevanServerMgmtSvc {


    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MgrVEditContractClient : System.ServiceModel.ClientBase<IMgrVEditContract>, IMgrVEditContract {

        public MgrVEditContractClient() {
        }

        public MgrVEditContractClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public MgrVEditContractClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MgrVEditContractClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MgrVEditContractClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        public void EditVCategory(string oldName, string newName) {
            base.Channel.EditVCategory(oldName, newName);
        }

        public void DeleteVCategory(string name) {
            base.Channel.DeleteVCategory(name);
        }

        public void EditVGenre(string oldName, string newName) {
            base.Channel.EditVGenre(oldName, newName);
        }

        public void DeleteVGenre(string name) {
            base.Channel.DeleteVGenre(name);
        }

        public void EditVParticipant(string oldName, string newName) {
            base.Channel.EditVParticipant(oldName, newName);
        }

        public void DeleteVParticipant(string name) {
            base.Channel.DeleteVParticipant(name);
        }

        public EltaTo.Media.Video.VSeries AddVSeries(string artmd5, bool allowDelete, bool allowRefresh, long vdbid, string title, string titleDisplay, string description, string descriptionSource) {
            return base.Channel.AddVSeries(artmd5, allowDelete, allowRefresh, vdbid, title, titleDisplay, description, descriptionSource);
        }

        public void EditVSeries(System.Guid[] guids, string artmd5, System.Nullable<bool> allowDelete, System.Nullable<bool> allowRefresh, System.Nullable<long> vdbid, string title, string titleDisplay, string description, string descriptionSource) {
            base.Channel.EditVSeries(guids, artmd5, allowDelete, allowRefresh, vdbid, title, titleDisplay, description, descriptionSource);
        }

        public void DeleteVSeries(System.Guid guid) {
            base.Channel.DeleteVSeries(guid);
        }

        public void ExpandSeries(System.Guid guid, bool moviesOnly) {
            base.Channel.ExpandSeries(guid, moviesOnly);
        }

        public System.Guid AddVProgram(System.Guid mediumGuid, string artmd5, bool visible, bool allowDelete, bool allowRefresh, System.DateTime expires, long vdbid, string titleSort, string titleDisplay, string titleCutName, EltaTo.Media.Generic.AspectRatio discAspectRatio, EltaTo.Media.Generic.AspectRatio videoAspectRatio, EltaTo.Media.Generic.AudienceRating audienceRating, EltaTo.Media.Generic.AudienceRating audienceRatingUser, EltaTo.Media.Generic.ReleaseDate releaseDate, int runningTime, bool threeD, double season, double episode, int starRating, string studio, string plot, string plotSummary, string plotSummarySource, string review, bool bonus, EltaTo.Media.Generic.ZoomMode zoomMode, int zoomLevel, EltaTo.Media.Video.Bookmarks.VBookmarkSet bookmarks, EltaTo.Media.Generic.CategoryInSomething[] categories, EltaTo.Media.Generic.GenreInSomething[] genres, EltaTo.Media.Generic.ParticipantInSomething[] participants, System.Guid seriesGuid) {
            return base.Channel.AddVProgram(mediumGuid, artmd5, visible, allowDelete, allowRefresh, expires, vdbid, titleSort, titleDisplay, titleCutName, discAspectRatio, videoAspectRatio, audienceRating, audienceRatingUser, releaseDate, runningTime, threeD, season, episode, starRating, studio, plot, plotSummary, plotSummarySource, review, bonus, zoomMode, zoomLevel, bookmarks, categories, genres, participants, seriesGuid);
        }

        public void EditVPrograms(System.Guid[] guids, string artmd5, System.Nullable<System.DateTime> expires, System.Nullable<bool> visible, System.Nullable<bool> allowDelete, System.Nullable<bool> allowRefresh, System.Nullable<long> vdbid, string titleSort, string titleDisplay, string titleCutName, System.Nullable<EltaTo.Media.Generic.AspectRatio> discAspectRatio, System.Nullable<EltaTo.Media.Generic.AspectRatio> videoAspectRatio, System.Nullable<EltaTo.Media.Generic.AudienceRating> audienceRating, System.Nullable<EltaTo.Media.Generic.AudienceRating> audienceRatingUser, EltaTo.Media.Generic.ReleaseDate releaseDate, System.Nullable<int> runningTime, System.Nullable<bool> threeD, System.Nullable<double> season, System.Nullable<double> episode, System.Nullable<int> starRating, System.Nullable<System.DateTime> lastPlayedOn, string studio, string plot, string plotSummary, string plotSummarySource, string review, System.Nullable<bool> bonus, System.Nullable<EltaTo.Media.Generic.ZoomMode> zoomMode, System.Nullable<int> zoomLevel, EltaTo.Media.Video.Bookmarks.VBookmarkSet bookmarks, EltaTo.Media.Generic.CategoryInSomething[] categories, EltaTo.Media.Generic.GenreInSomething[] genres, EltaTo.Media.Generic.ParticipantInSomething[] participants, System.Nullable<System.Guid> seriesGuid) {
            base.Channel.EditVPrograms(guids, artmd5, expires, visible, allowDelete, allowRefresh, vdbid, titleSort, titleDisplay, titleCutName, discAspectRatio, videoAspectRatio, audienceRating, audienceRatingUser, releaseDate, runningTime, threeD, season, episode, starRating, lastPlayedOn, studio, plot, plotSummary, plotSummarySource, review, bonus, zoomMode, zoomLevel, bookmarks, categories, genres, participants, seriesGuid);
        }

        public void DeleteVProgram(System.Guid guid) {
            base.Channel.DeleteVProgram(guid);
        }

        public void ExpandProgramsToSeries(System.Guid[] guids) {
            base.Channel.ExpandProgramsToSeries(guids);
        }

        public void AddVProgramBookmark(System.Guid guid, EltaTo.Media.Video.Bookmarks.VBookmark bookmark, bool start) {
            base.Channel.AddVProgramBookmark(guid, bookmark, start);
        }

        public void RemoveVProgramBookmark(System.Guid guid, System.Guid bookmarkId) {
            base.Channel.RemoveVProgramBookmark(guid, bookmarkId);
        }

        public void ClearVProgramBookmarks(System.Guid guid) {
            base.Channel.ClearVProgramBookmarks(guid);
        }

        public void ImportVMedium(System.Guid storageLocation, string relativeLocation) {
            base.Channel.ImportVMedium(storageLocation, relativeLocation);
        }

        public void EditVMediums(System.Guid[] guids, string artmd5, System.Nullable<bool> allowDelete, System.Nullable<bool> allowRefresh, System.Nullable<long> vdbid, string title, string titleDisplay, System.Nullable<EltaTo.Media.Generic.MediumKind> kind, string regionIDs, System.Nullable<int> discNumber, string discSide, System.Nullable<int> discCount) {
            base.Channel.EditVMediums(guids, artmd5, allowDelete, allowRefresh, vdbid, title, titleDisplay, kind, regionIDs, discNumber, discSide, discCount);
        }

        public void DeleteVMedium(System.Guid guid) {
            base.Channel.DeleteVMedium(guid);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MiscDataContractClient : System.ServiceModel.ClientBase<IMiscDataContract>, IMiscDataContract {

        public MiscDataContractClient() {
        }

        public MiscDataContractClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public MiscDataContractClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MiscDataContractClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MiscDataContractClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        public EltaTo.Media.Video.Bookmarks.VBookmarkResume[] Player_VBookmarkResume_List(System.Guid mediumGuid) {
            return base.Channel.Player_VBookmarkResume_List(mediumGuid);
        }

        public void Player_VBookmarkResume_Save(EltaTo.Media.Video.Bookmarks.VBookmarkResume bookmark) {
            base.Channel.Player_VBookmarkResume_Save(bookmark);
        }

        public void Player_VBookmarkResume_Remove(string playerSwSerialNo, System.Guid MediumGuid) {
            base.Channel.Player_VBookmarkResume_Remove(playerSwSerialNo, MediumGuid);
        }

        public EltaTo.Media.Video.VMediumEnvelope GetVMediumEnvelopeFromProgram(System.Guid programGuid) {
            return base.Channel.GetVMediumEnvelopeFromProgram(programGuid);
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MgrStorageContractClient : System.ServiceModel.ClientBase<IMgrStorageContract>, IMgrStorageContract {

        public MgrStorageContractClient() {
        }

        public MgrStorageContractClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public MgrStorageContractClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MgrStorageContractClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public MgrStorageContractClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        public EltaTo.Storage.StorageLocationReport GetStorageReport() {
            return base.Channel.GetStorageReport();
        }

        public EltaTo.Storage.StorageLocation SelectStorageLocation(EltaTo.Storage.MediaKind mediaType, ulong mediaSizeInBytes) {
            return base.Channel.SelectStorageLocation(mediaType, mediaSizeInBytes);
        }

        public EltaTo.Storage.StorageLocation[] SelectStorageLocations(EltaTo.Storage.MediaKind mediaType, ulong mediaSizeInBytes) {
            return base.Channel.SelectStorageLocations(mediaType, mediaSizeInBytes);
        }

        public void CleanAllStorage() {
            base.Channel.CleanAllStorage();
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class IdentifyContractClient : System.ServiceModel.ClientBase<IIdentifyContract>, IIdentifyContract {

        public IdentifyContractClient() {
        }

        public IdentifyContractClient(string endpointConfigurationName) :
                base(endpointConfigurationName) {
        }

        public IdentifyContractClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public IdentifyContractClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) {
        }

        public IdentifyContractClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) {
        }

        public IWSServerAddress GetVideoIdentificationCredentials() {
            return base.Channel.GetVideoIdentificationCredentials();
        }

        public void UpdateVideoMetadata_OfMedium(System.Guid mediumGuid, bool forceReidentification) {
            base.Channel.UpdateVideoMetadata_OfMedium(mediumGuid, forceReidentification);
        }

        public void UpdateVideoMetadata_OfMediums(System.Guid[] mediumGuids, bool forceReidentification) {
            base.Channel.UpdateVideoMetadata_OfMediums(mediumGuids, forceReidentification);
        }

        public void UpdateVideoMetadata_OfMediumViaProgram(System.Guid programGuid, bool forceReidentification) {
            base.Channel.UpdateVideoMetadata_OfMediumViaProgram(programGuid, forceReidentification);
        }

        public void UpdateVideoMetadata_OfMediumsViaProgram(System.Guid[] programGuids, bool forceReidentification) {
            base.Channel.UpdateVideoMetadata_OfMediumsViaProgram(programGuids, forceReidentification);
        }
    }
}
