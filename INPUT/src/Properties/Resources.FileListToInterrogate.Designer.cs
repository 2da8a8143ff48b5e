namespace INPUT.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string FileList_DefaultDownloadedEvidenceGroupName {
            get {
                return ResourceManager.GetString(bvb.pvx(102578), resourceCulture);
            }
        }
        
        public static string FileList_Delete_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(102598), resourceCulture);
            }
        }
        
        public static string FileList_DontShowThisAgain_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(102634), resourceCulture);
            }
        }

        public static string FileList_DownloadEvidence {
            get {
                return ResourceManager.GetString(bvb.pvx(103178), resourceCulture);
            }
        }
        
        public static string FileList_DragDropCopyAfter_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103212), resourceCulture);
            }
        }
        
        public static string FileList_DragDropCopyBefore_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103244), resourceCulture);
            }
        }
        
        public static string FileList_DragDropCopyToFolder_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103279), resourceCulture);
            }
        }
        
        public static string FileList_DragDropMoveAfter_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103304), resourceCulture);
            }
        }
        
        public static string FileList_DragDropMoveBefore_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103336), resourceCulture);
            }
        }
        
        public static string FileList_DragDropMoveToFolder_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103371), resourceCulture);
            }
        }
        
        public static string FileList_ExitFocus_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103396), resourceCulture);
            }
        }
        
        public static string FileList_ExpandAll_ToolTip_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(102924), resourceCulture);
            }
        }
        
        public static string FileList_Export_ImageReport_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(102956), resourceCulture);
            }
        }
        
        public static string FileList_Export_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(102991), resourceCulture);
            }
        }
        
        public static string FileList_ExportMetadata_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103034), resourceCulture);
            }
        }

        public static string FileList_ExtractZip_Cancel_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103062), resourceCulture);
            }
        }

        public static string FileList_ExtractZip_Failed_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103094), resourceCulture);
            }
        }

        public static string FileList_ExtractZip_Success_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103126), resourceCulture);
            }
        }

        public static string FileList_ExtractZip_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103153), resourceCulture);
            }
        }

        public static string FileList_FilterApplied_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103704), resourceCulture);
            }
        }
        
        public static string FileList_FilteredItemsFolder {
            get {
                return ResourceManager.GetString(bvb.pvx(103733), resourceCulture);
            }
        }
        
        public static string FileList_FocusInterrogate_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103768), resourceCulture);
            }
        }
        
        public static string FileList_FolderName_PresenterModeSnapshots {
            get {
                return ResourceManager.GetString(bvb.pvx(103801), resourceCulture);
            }
        }
        
        public static string FileList_FolderName_ProjectMapClips {
            get {
                return ResourceManager.GetString(bvb.pvx(103826), resourceCulture);
            }
        }
        
        public static string FileList_FolderName_ProjectMapImages {
            get {
                return ResourceManager.GetString(bvb.pvx(103854), resourceCulture);
            }
        }
        
        public static string FileList_GeneratedGroupName_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103877), resourceCulture);
            }
        }
        
        public static string FileList_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103908), resourceCulture);
            }
        }
        
        public static string FileList_ImageSequence_ContextMenu_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103443), resourceCulture);
            }
        }
        
        public static string FileList_IsFiltering_Message_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103467), resourceCulture);
            }
        }
        
        public static string FileList_IsFiltering_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103493), resourceCulture);
            }
        }
        
        public static string FileList_NewFolderName_Prompt_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103525), resourceCulture);
            }
        }
        
        public static string FileList_NewFolderName_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103558), resourceCulture);
            }
        }
        
        public static string FileList_NoFilterApplied_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103584), resourceCulture);
            }
        }
        
        public static string FileList_Remove_Header {
            get {
                return ResourceManager.GetString(bvb.pvx(103679), resourceCulture);
            }
        }
        
        public static string FileList_Reports_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103652), resourceCulture);
            }
        }

        public static string FileList_Search_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104210), resourceCulture);
            }
        }

        public static string FileList_Search_ToolTip_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104249), resourceCulture);
            }
        }
        
        public static string FileList_Settings_Folder_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104284), resourceCulture);
            }
        }
        
        public static string FileList_StitchTogether_ContextMenu_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104258), resourceCulture);
            }
        }
        
        public static string FileList_StitchTogether_ToolTip_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104341), resourceCulture);
            }
        }
        
        public static string FileList_UpdateSettings_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104368), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_AddCategoryErrorMessage {
            get {
                return ResourceManager.GetString(bvb.pvx(104396), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_Case {
            get {
                return ResourceManager.GetString(bvb.pvx(104418), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_Categories {
            get {
                return ResourceManager.GetString(bvb.pvx(103943), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_Confirm_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(103974), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_FilterWarning {
            get {
                return ResourceManager.GetString(bvb.pvx(104003), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_Folder {
            get {
                return ResourceManager.GetString(bvb.pvx(104095), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_Message_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104066), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_Options {
            get {
                return ResourceManager.GetString(bvb.pvx(104159), resourceCulture);
            }
        }
        
        public static string FileList_UploadDialog_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104189), resourceCulture);
            }
        }
        
        public static string FileList_UploadToEvidenceDotCom_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104732), resourceCulture);
            }
        }
        
        public static string FileListExecutionService_Dialog_Error_Body_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104763), resourceCulture);
            }
        }
        
        public static string FileListExecutionService_Dialog_Unknown_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104779), resourceCulture);
            }
        }
        
        public static string FileListExecutionService_ImageSequenceInvalidNodes_Message_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104862), resourceCulture);
            }
        }
        
        public static string FileListExecutionService_ImageSequenceInvalidNodes_Suggestion_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104926), resourceCulture);
            }
        }
        
        public static string FileListExecutionService_ImageSequenceInvalidNodes_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104475), resourceCulture);
            }
        }
        
        public static string FileListFilter_CategoryTitle_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104537), resourceCulture);
            }
        }
        
        public static string FileListFilter_ClearFilterButton_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104571), resourceCulture);
            }
        }
        
        public static string FileListFilter_FilterTitle_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104593), resourceCulture);
            }
        }
        
        public static string FileListFilter_NoneCategory_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104625), resourceCulture);
            }
        }
        
        public static string FileListFilter_StringFilter_Contains_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104656), resourceCulture);
            }
        }
        
        public static string FileListFilter_StringFilter_StartsWith_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(104682), resourceCulture);
            }
        }
        
        public static string FileListFilter_WindowTitle_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105278), resourceCulture);
            }
        }
        
        public static string FileListView_Exporting_Selection {
            get {
                return ResourceManager.GetString(bvb.pvx(105310), resourceCulture);
            }
        }
        
        public static string FileListView_Exporting_Selection_Cancelled {
            get {
                return ResourceManager.GetString(bvb.pvx(105337), resourceCulture);
            }
        }
        
        public static string FileListView_Exporting_Selection_Failure {
            get {
                return ResourceManager.GetString(bvb.pvx(105362), resourceCulture);
            }
        }
        
        public static string FileListView_Exporting_Selection_Success {
            get {
                return ResourceManager.GetString(bvb.pvx(105381), resourceCulture);
            }
        }
        
        public static string FileListView_ImageSequence_Selection {
            get {
                return ResourceManager.GetString(bvb.pvx(105468), resourceCulture);
            }
        }
        
        public static string FileListView_ImageSequence_Selection_Cancelled {
            get {
                return ResourceManager.GetString(bvb.pvx(104987), resourceCulture);
            }
        }
        
        public static string FileListView_ImageSequence_Selection_Failure {
            get {
                return ResourceManager.GetString(bvb.pvx(105000), resourceCulture);
            }
        }
        
        public static string FileListView_ImageSequence_Selection_Success {
            get {
                return ResourceManager.GetString(bvb.pvx(105087), resourceCulture);
            }
        }
        
        public static string FileNameText_FileNameError_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105106), resourceCulture);
            }
        }
        
        public static string FontColor_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105138), resourceCulture);
            }
        }
        
        public static string FontName_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105123), resourceCulture);
            }
        }
        
        public static string FormInput_Validation_DateTime_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105169), resourceCulture);
            }
        }
        
        public static string FormInput_Validation_Integer_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105202), resourceCulture);
            }
        }
        
        public static string FormInput_Validation_Number_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105740), resourceCulture);
            }
        }
        
        public static string FormInput_Validation_PositiveNumber_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105775), resourceCulture);
            }
        }
        
        public static string FormInput_Validation_TimeSpan_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(105798), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Aceformat_Unsupported {
            get {
                return ResourceManager.GetString(bvb.pvx(105827), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_AdjustedDateTime {
            get {
                return ResourceManager.GetString(bvb.pvx(105919), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_AdjustedGps {
            get {
                return ResourceManager.GetString(bvb.pvx(105948), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_BestEffort {
            get {
                return ResourceManager.GetString(bvb.pvx(105926), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_BestEffort_Seconds {
            get {
                return ResourceManager.GetString(bvb.pvx(105961), resourceCulture);
            }
        }

        public static string FrameAnalysis_CameraName {
            get {
                return ResourceManager.GetString(bvb.pvx(105480), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_ChannelLayout {
            get {
                return ResourceManager.GetString(bvb.pvx(105523), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Channels {
            get {
                return ResourceManager.GetString(bvb.pvx(105559), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_ChromaLocation {
            get {
                return ResourceManager.GetString(bvb.pvx(105596), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_CodedPictureNumber {
            get {
                return ResourceManager.GetString(bvb.pvx(105571), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_ColorRange {
            get {
                return ResourceManager.GetString(bvb.pvx(105602), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_DateTime {
            get {
                return ResourceManager.GetString(bvb.pvx(105637), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_DisplayPictureNumber {
            get {
                return ResourceManager.GetString(bvb.pvx(105682), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Dts {
            get {
                return ResourceManager.GetString(bvb.pvx(105711), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Dts_Seconds {
            get {
                return ResourceManager.GetString(bvb.pvx(106265), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Duration {
            get {
                return ResourceManager.GetString(bvb.pvx(106243), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Duration_Seconds {
            get {
                return ResourceManager.GetString(bvb.pvx(106280), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_FFprobe {
            get {
                return ResourceManager.GetString(bvb.pvx(106313), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_FileHash {
            get {
                return ResourceManager.GetString(bvb.pvx(106359), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_FilePath {
            get {
                return ResourceManager.GetString(bvb.pvx(106396), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_FrameNumber {
            get {
                return ResourceManager.GetString(bvb.pvx(106373), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_FrameType {
            get {
                return ResourceManager.GetString(bvb.pvx(106415), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Gps {
            get {
                return ResourceManager.GetString(bvb.pvx(106455), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Hash {
            get {
                return ResourceManager.GetString(bvb.pvx(106433), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Height {
            get {
                return ResourceManager.GetString(bvb.pvx(106482), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_InterlacedFrame {
            get {
                return ResourceManager.GetString(bvb.pvx(106009), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_KeyFrame {
            get {
                return ResourceManager.GetString(bvb.pvx(106047), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_MarkedImageName {
            get {
                return ResourceManager.GetString(bvb.pvx(106020), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_MarkedImageNote {
            get {
                return ResourceManager.GetString(bvb.pvx(106058), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_NumberOfSamples {
            get {
                return ResourceManager.GetString(bvb.pvx(106088), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_PixelFormat {
            get {
                return ResourceManager.GetString(bvb.pvx(106126), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Position {
            get {
                return ResourceManager.GetString(bvb.pvx(106160), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Pts {
            get {
                return ResourceManager.GetString(bvb.pvx(106201), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Pts_Seconds {
            get {
                return ResourceManager.GetString(bvb.pvx(106187), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_RepeatPicture {
            get {
                return ResourceManager.GetString(bvb.pvx(106221), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_RunningTime {
            get {
                return ResourceManager.GetString(bvb.pvx(98577), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_SampleAspectRatio {
            get {
                return ResourceManager.GetString(bvb.pvx(98619), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_SampleFormat {
            get {
                return ResourceManager.GetString(bvb.pvx(98651), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Size {
            get {
                return ResourceManager.GetString(bvb.pvx(98684), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Stream {
            get {
                return ResourceManager.GetString(bvb.pvx(98665), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Summary {
            get {
                return ResourceManager.GetString(bvb.pvx(98708), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_TopFieldFirst {
            get {
                return ResourceManager.GetString(bvb.pvx(98690), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Type {
            get {
                return ResourceManager.GetString(bvb.pvx(98726), resourceCulture);
            }
        }
        
        public static string FrameAnalysis_Width {
            get {
                return ResourceManager.GetString(bvb.pvx(98771), resourceCulture);
            }
        }
        
        public static string FrameReport_HistoryMessageDescription {
            get {
                return ResourceManager.GetString(bvb.pvx(98815), resourceCulture);
            }
        }
        
        public static string FrameReport_HistoryMessageName {
            get {
                return ResourceManager.GetString(bvb.pvx(98325), resourceCulture);
            }
        }
        
        public static string GenericReport_Failure_Suggestion1_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98362), resourceCulture);
            }
        }

        public static string GenericReport_Failure_Suggestion2_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98387), resourceCulture);
            }
        }
        
        public static string GenericReport_Failure_Suggestion3_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98408), resourceCulture);
            }
        }
        
        public static string Go_To_Parent_File_Hotkey_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98433), resourceCulture);
            }
        }
        
        public static string GpsDecimalSelector_Latitude_Label_Content {
            get {
                return ResourceManager.GetString(bvb.pvx(98471), resourceCulture);
            }
        }
        
        public static string GpsDecimalSelector_Longitude_Label_Content {
            get {
                return ResourceManager.GetString(bvb.pvx(98553), resourceCulture);
            }
        }
        
        public static string GpsPicker_ClearLocationButton_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99090), resourceCulture);
            }
        }
        
        public static string GpsPicker_ClearLocationDataButton_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99119), resourceCulture);
            }
        }
        
        public static string GpsPicker_ClearMarkers_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99140), resourceCulture);
            }
        }
        
        public static string GpsPicker_EditLocationButton_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99176), resourceCulture);
            }
        }
        
        public static string GpsPicker_GpsLocation_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99210), resourceCulture);
            }
        }
        
        public static string GpsPicker_LatitudeLabel_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99247), resourceCulture);
            }
        }
        
        public static string GpsPicker_LatLongTextBlockPlaceHolder_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99282), resourceCulture);
            }
        }
        
        public static string GpsPicker_LocationAddressLabel_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99303), resourceCulture);
            }
        }
        
        public static string GpsPicker_LocationNameLabel_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98819), resourceCulture);
            }
        }
        
        public static string GpsPicker_LongitudeLabel_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98850), resourceCulture);
            }
        }
        
        public static string GpsPicker_SearchToolTip_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98880), resourceCulture);
            }
        }
        
        public static string GroupInputCodec_Multiple_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98919), resourceCulture);
            }
        }
        
        public static string IgnoreExtensionText_ExtensionError_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(98949), resourceCulture);
            }
        }
        
        public static string ImageReport_AttachEmbeddedFiles_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99037), resourceCulture);
            }
        }
        
        public static string ImageReport_CaseName_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99064), resourceCulture);
            }
        }
        
        public static string ImageReport_CoverPageAdditionalText_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99042), resourceCulture);
            }
        }
        
        public static string ImageReport_CoverPageSubTitle_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99637), resourceCulture);
            }
        }
        
        public static string ImageReport_CoverPageTitle_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99670), resourceCulture);
            }
        }
        
        public static string ImageReport_CreatedBy_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99702), resourceCulture);
            }
        }
        
        public static string ImageReport_CreatedOn_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99739), resourceCulture);
            }
        }
        
        public static string ImageReport_Generate_Error_Body_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99772), resourceCulture);
            }
        }
        
        public static string ImageReport_Generate_Error_Suggestion_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99803), resourceCulture);
            }
        }
        
        public static string ImageReport_Generate_Error_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99820), resourceCulture);
            }
        }
        
        public static string ImageReport_HistoryMessageDescription {
            get {
                return ResourceManager.GetString(bvb.pvx(99338), resourceCulture);
            }
        }
        
        public static string ImageReport_HistoryMessageName {
            get {
                return ResourceManager.GetString(bvb.pvx(99360), resourceCulture);
            }
        }
        
        public static string ImageReport_IncludeCoverPage_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99393), resourceCulture);
            }
        }
        
        public static string ImageReport_IncludeSignaturePage_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99427), resourceCulture);
            }
        }
        
        public static string ImageReport_NumberOfItems_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99513), resourceCulture);
            }
        }
        
        public static string ImageReport_Pdf_Size_Body_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99550), resourceCulture);
            }
        }
        
        public static string ImageReport_Pdf_Size_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99583), resourceCulture);
            }
        }
        
        public static string ImageReport_TableOfContents_ExhibitDescription_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100127), resourceCulture);
            }
        }
        
        public static string ImageReport_TableOfContents_ExhibitReference_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100139), resourceCulture);
            }
        }
        
        public static string ImageReport_TableOfContents_PageNumber_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100213), resourceCulture);
            }
        }
        
        public static string ImageReport_Type {
            get {
                return ResourceManager.GetString(bvb.pvx(100233), resourceCulture);
            }
        }
        
        public static string ImageReport_Type_Custom {
            get {
                return ResourceManager.GetString(bvb.pvx(100280), resourceCulture);
            }
        }
        
        public static string ImageReport_Type_ImageReport {
            get {
                return ResourceManager.GetString(bvb.pvx(100256), resourceCulture);
            }
        }
        
        public static string ImageReport_Type_ProjectMap {
            get {
                return ResourceManager.GetString(bvb.pvx(100295), resourceCulture);
            }
        }
        
        public static string ImageReportDialog_FilePath_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100331), resourceCulture);
            }
        }
        
        public static string ImageReportDialog_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99851), resourceCulture);
            }
        }
        
        public static string ImportEvidenceJob_Description {
            get {
                return ResourceManager.GetString(bvb.pvx(99886), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_CertificatesTab {
            get {
                return ResourceManager.GetString(bvb.pvx(99916), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_Custom_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99940), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_CustomTab_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(99968), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_FileMetadata_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100057), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_FileMetadataTab_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100083), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_GeneralFileTab_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100614), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_GeneralTab_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100698), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_LocationTab_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100722), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_Settings_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100741), resourceCulture);
            }
        }
        
        public static string InputNodeSettingsDialog_SettingsTab_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100771), resourceCulture);
            }
        }
        
        public static string InputSelection_AddImageSequence_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100858), resourceCulture);
            }
        }

        public static string InputSelection_AddInputs_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100369), resourceCulture);
            }
        }
        
        public static string InputSelection_CreateFolderDialog_Body_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100397), resourceCulture);
            }
        }
        
        public static string InputSelection_CreateFolderDialog_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100417), resourceCulture);
            }
        }
        
        public static string InputSelection_CreateNewFolder_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100500), resourceCulture);
            }
        }
        
        public static string InputSelection_ImportFiles {
            get {
                return ResourceManager.GetString(bvb.pvx(100528), resourceCulture);
            }
        }
        
        public static string InputSelection_ImportFolder {
            get {
                return ResourceManager.GetString(bvb.pvx(100565), resourceCulture);
            }
        }
        
        public static string InsertTitles_AddPlaceholder_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100601), resourceCulture);
            }
        }
        
        public static string InsertTitles_DialogTitle_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101144), resourceCulture);
            }
        }
        
        public static string InsertTitles_Duration_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101182), resourceCulture);
            }
        }
        
        public static string InsertTitles_Order_AfterInput_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101208), resourceCulture);
            }
        }
        
        public static string InsertTitles_Order_BeforeInput_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101237), resourceCulture);
            }
        }
        
        public static string InsertTitles_Order_Header_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101265), resourceCulture);
            }
        }
        
        public static string InsertTitles_Position_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101302), resourceCulture);
            }
        }
        
        public static string InsertTitles_Title_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101339), resourceCulture);
            }
        }
        
        public static string InsertTitles_Transition_FadeIn_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101315), resourceCulture);
            }
        }
        
        public static string InsertTitles_Transition_FadeOut_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100895), resourceCulture);
            }
        }
        
        public static string InsertTitles_Transition_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100922), resourceCulture);
            }
        }
        
        public static string Interrogate_CurrentEvidence_DownloadComplete {
            get {
                return ResourceManager.GetString(bvb.pvx(100953), resourceCulture);
            }
        }
        
        public static string InterrogateTab_AudioStreamNum_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(100972), resourceCulture);
            }
        }
        
        public static string InterrogateTab_AudioVisualToggleButton_ToolTip_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101001), resourceCulture);
            }
        }
        
        public static string InterrogateTab_BytePosition_Copied_Text {
            get {
                return ResourceManager.GetString(bvb.pvx(101077), resourceCulture);
            }
        }
    }
}
