namespace INPUT.Properties {
    public partial class Resources {
        
        public static string NodeSettings_PreviewSection_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139279), resourceCulture);
            }
        }
        
        public static string NodeSettings_ScaleInputs_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139310), resourceCulture);
            }
        }
        
        public static string NodeSettings_SettingsTitle_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139340), resourceCulture);
            }
        }
        
        public static string NumericValidation_Validation_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139372), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_EditFrameTime_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139406), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_EditFrameTimeHeader_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139430), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_FrameTime_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139508), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_HowToUse_Header_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140048), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_OffsetCalculatorExampleUseCase1Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140074), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_OffsetCalculatorExampleUseCase2Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140141), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_OffsetCalculatorExampleUseCaseHeader_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140212), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_OffsetCalculatorHeader_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140277), resourceCulture);
            }
        }
        
        public static string OffsetDateTimeDialog_OffsetCalculatorHelp_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139780), resourceCulture);
            }
        }
        
        public static string Opacity_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139861), resourceCulture);
            }
        }
        
        public static string Open_In_Windows {
            get {
                return ResourceManager.GetString(StringStore.Get(139848), resourceCulture);
            }
        }
        
        public static string OutputNode_Custom_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139896), resourceCulture);
            }
        }
        
        public static string OutputNode_DefaultOutputNameUpdated_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139873), resourceCulture);
            }
        }
        
        public static string OutputNode_FrameAnalysis_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139960), resourceCulture);
            }
        }
        
        public static string OutputNode_FrameHashCsv_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(139998), resourceCulture);
            }
        }
        
        public static string OutputNode_OutputTo_Format_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140029), resourceCulture);
            }
        }
        
        public static string OutputNode_OutputToCustom_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140573), resourceCulture);
            }
        }
        
        public static string OutputNode_StandardOutput_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140546), resourceCulture);
            }
        }
        
        public static string OutputNode_UpdateDefaultOutputName_HelpText {
            get {
                return ResourceManager.GetString(StringStore.Get(140579), resourceCulture);
            }
        }
        
        public static string OutputNode_UpdateDefaultOutputName_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140663), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_AlignImages_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140687), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_AudioSettings_Header_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140708), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_BestPerformance_Radio_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140788), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_BestQuality_Radio_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140295), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_ChangePixelFormat_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140378), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_CompressionQuality_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140393), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_CompressionSpeed_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140479), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_DateTimeGap_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140499), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_DateTimeGap_Tooltip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140520), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_DoNotMaintainGap_Radio_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141113), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FasterLarger_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141131), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FileName_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141155), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_Folder_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141247), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_Folder_ToolTip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141273), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FrameRate_AddRemove_ComboBoxToolTip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141299), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FrameRate_AddRemove_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140848), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FrameRate_AddRemove_ToolTip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140865), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FrameRate_ChangeSpeed__Text {
            get {
                return ResourceManager.GetString(StringStore.Get(140942), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FrameRate_ChangeSpeed_ComboBoxToolTip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141016), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_FrameRate_ChangeSpeed_ToolTip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141595), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_HighestCompression_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141602), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_ImageSettings_Header_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141680), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_LosslessCompression_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141696), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_MaintainGap_Radio_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141777), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_OutputLocation_Header_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141796), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_OutputSettings_IsLossy_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141367), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_OutputSettings_Title_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141377), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_RemoveDeltaFrames_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141457), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_SendOutputsToFileList_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141476), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_SetEvenWidthHeight_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141559), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_SetKeyFrameInterval_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142085), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_SlowerSmaller_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142170), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_StitchTogether_Radio_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142189), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_StitchTogether_ToolTip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142269), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_TranscodeAudio_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142287), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_TranscodeVideo_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142305), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_VideoSettings_Header_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141883), resourceCulture);
            }
        }
        
        public static string OutputSelectionDialog_VisuallyLossless_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141899), resourceCulture);
            }
        }
        
        public static string PadDialog_HowToUse_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141983), resourceCulture);
            }
        }
        
        public static string PdfmetadataExport_AudioStream_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141959), resourceCulture);
            }
        }
        
        public static string PdfmetadataExport_Custom_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(141984), resourceCulture);
            }
        }
        
        public static string PdfmetadataExport_FileData_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142022), resourceCulture);
            }
        }
        
        public static string PdfmetadataExport_General_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142054), resourceCulture);
            }
        }
        
        public static string PdfmetadataExport_Location_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142599), resourceCulture);
            }
        }
        
        public static string PdfmetadataExport_Unknown_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142631), resourceCulture);
            }
        }
        
        public static string PdfmetadataExport_VideoStream_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142660), resourceCulture);
            }
        }
        
        public static string PhysicalSizePicker_Units_Feet_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142689), resourceCulture);
            }
        }
        
        public static string PhysicalSizePicker_Units_Inches_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142722), resourceCulture);
            }
        }
        
        public static string PhysicalSizePicker_Units_Meters_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(142809), resourceCulture);
            }
        }
        
        public static string Playlists_AddToDialog_AddToExisting {
            get {
                return ResourceManager.GetString(StringStore.Get(142836), resourceCulture);
            }
        }
        
        public static string Playlists_AddToDialog_CreateNew {
            get {
                return ResourceManager.GetString(StringStore.Get(142352), resourceCulture);
            }
        }
        
        public static string Playlists_AddToPlaylist {
            get {
                return ResourceManager.GetString(StringStore.Get(142384), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_AddAnnotation {
            get {
                return ResourceManager.GetString(StringStore.Get(142424), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_Arrow {
            get {
                return ResourceManager.GetString(StringStore.Get(142458), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_Drawing {
            get {
                return ResourceManager.GetString(StringStore.Get(142492), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_Ellipse {
            get {
                return ResourceManager.GetString(StringStore.Get(142464), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_EraseAll {
            get {
                return ResourceManager.GetString(StringStore.Get(142500), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_Eraser {
            get {
                return ResourceManager.GetString(StringStore.Get(142539), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_NextItem {
            get {
                return ResourceManager.GetString(StringStore.Get(142572), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_Notes {
            get {
                return ResourceManager.GetString(StringStore.Get(143123), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_Pen {
            get {
                return ResourceManager.GetString(StringStore.Get(143157), resourceCulture);
            }
        }
        
        public static string Playlists_InfoPanel_Rectangle {
            get {
                return ResourceManager.GetString(StringStore.Get(143197), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_DefaultPlaylistName {
            get {
                return ResourceManager.GetString(StringStore.Get(143171), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_DeleteDialog_Message {
            get {
                return ResourceManager.GetString(StringStore.Get(143263), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_DeleteDialog_Title {
            get {
                return ResourceManager.GetString(StringStore.Get(143290), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_GetNameDialog_Message {
            get {
                return ResourceManager.GetString(StringStore.Get(143319), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_GetNameDialog_Title {
            get {
                return ResourceManager.GetString(StringStore.Get(143341), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_Header {
            get {
                return ResourceManager.GetString(StringStore.Get(142857), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_HoverText_PresentPlaylist {
            get {
                return ResourceManager.GetString(StringStore.Get(142902), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_MenuItem_Add {
            get {
                return ResourceManager.GetString(StringStore.Get(142920), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_MenuItem_Delete {
            get {
                return ResourceManager.GetString(StringStore.Get(142959), resourceCulture);
            }
        }
        
        public static string PlaylistTabView_MenuItem_Rename {
            get {
                return ResourceManager.GetString(StringStore.Get(142991), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_AviSynth_Found_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(143023), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_AviSynth_Missing_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(143050), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Body_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(143075), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Body_Unrecognized_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151812), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Codec_Found_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151900), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Codec_Missing_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151934), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Codec_UnknownManufacturer_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151962), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Error_DirectShow_Message_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151978), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Error_ProcessingFile_Title_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152059), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_NeedHelp_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151562), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_NoPreview_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151595), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Save_No_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151627), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Save_NoToAll_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151657), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Save_Yes_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151690), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Save_YesToAll_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151723), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_Title_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151751), resourceCulture);
            }
        }
        
        public static string PreprocessDialog_TranscoderBody_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(151787), resourceCulture);
            }
        }
        
        public static string PreviousFile_ToolTip {
            get {
                return ResourceManager.GetString(StringStore.Get(152326), resourceCulture);
            }
        }
        
        public static string ProgressState_Cancelled_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152365), resourceCulture);
            }
        }
        
        public static string ProgressState_Completed_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152400), resourceCulture);
            }
        }
        
        public static string ProgressState_Failed_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152439), resourceCulture);
            }
        }
        
        public static string ProgressState_Processing_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152473), resourceCulture);
            }
        }
        
        public static string ProgressState_Unknown_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152511), resourceCulture);
            }
        }
        
        public static string ProgressStatusControl_CancelItem_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152480), resourceCulture);
            }
        }
        
        public static string ProgressStatusControl_ClearCompleted_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152574), resourceCulture);
            }
        }
        
        public static string ProgressStatusControl_DateTime_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152080), resourceCulture);
            }
        }
        
        public static string ProgressStatusControl_DeleteItem_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152108), resourceCulture);
            }
        }
        
        public static string ProgressStatusControl_NoBackgroundTasksRunning_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152138), resourceCulture);
            }
        }
        
        public static string ProgressStatusControl_Progress_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152214), resourceCulture);
            }
        }
        
        public static string ProgressStatusControl_Task_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152242), resourceCulture);
            }
        }
        
        public static string ProgressTrack_NextStep_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152274), resourceCulture);
            }
        }
        
        public static string ProgressTrack_NextStepTooltip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152310), resourceCulture);
            }
        }
        
        public static string ProgressTrack_PreviousStep_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152851), resourceCulture);
            }
        }
        
        public static string ProgressTrack_PreviousStepTooltip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152883), resourceCulture);
            }
        }
        
        public static string Project_DefaultName_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152904), resourceCulture);
            }
        }
        
        public static string Project_NarrativeReportNode_DefaultName_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152947), resourceCulture);
            }
        }
        
        public static string ProjectAutoSaveRestore_DialogTitle {
            get {
                return ResourceManager.GetString(StringStore.Get(152966), resourceCulture);
            }
        }
        
        public static string ProjectAutoSaveRestoreDialog_CancelButton_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152995), resourceCulture);
            }
        }
        
        public static string ProjectAutoSaveRestoreDialog_CloseButton_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153072), resourceCulture);
            }
        }
        
        public static string ProjectAutoSaveRestoreDialog_Explanation_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152582), resourceCulture);
            }
        }
        
        public static string ProjectLoadJob_Description {
            get {
                return ResourceManager.GetString(StringStore.Get(152660), resourceCulture);
            }
        }
        
        public static string ProjectMap_AnnotationTimeFrame {
            get {
                return ResourceManager.GetString(StringStore.Get(152697), resourceCulture);
            }
        }
        
        public static string ProjectMap_DropFileOnMap {
            get {
                return ResourceManager.GetString(StringStore.Get(152734), resourceCulture);
            }
        }
        
        public static string ProjectMap_ExportClip_Cancel_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(152705), resourceCulture);
            }
        }
        
        public static string ProjectMap_ExportClip_DialogTitle {
            get {
                return ResourceManager.GetString(StringStore.Get(152739), resourceCulture);
            }
        }
        
        public static string ProjectMap_ExportClip_ErrorMessage {
            get {
                return ResourceManager.GetString(StringStore.Get(152829), resourceCulture);
            }
        }
        
        public static string ProjectMap_ExportClip_Failed_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153374), resourceCulture);
            }
        }
        
        public static string ProjectMap_ExportClip_Success_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153400), resourceCulture);
            }
        }
        
        public static string ProjectMap_ExportClip_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153429), resourceCulture);
            }
        }
        
        public static string ProjectMap_HelpTooltip {
            get {
                return ResourceManager.GetString(StringStore.Get(153470), resourceCulture);
            }
        }
        
        public static string ProjectMap_HowToUse_Caption {
            get {
                return ResourceManager.GetString(StringStore.Get(153447), resourceCulture);
            }
        }
        
        public static string ProjectMap_PlayingCameras_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153483), resourceCulture);
            }
        }
        
        public static string ProjectMapTabView_CameraPinMenu_Play {
            get {
                return ResourceManager.GetString(StringStore.Get(153512), resourceCulture);
            }
        }
        
        public static string ProjectSettingsWindow_ProjectTitle_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153543), resourceCulture);
            }
        }
        
        public static string ProjectSettingsWindow_TimezoneTitle_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153119), resourceCulture);
            }
        }
        
        public static string ProjectSettingsWindow_Title_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153142), resourceCulture);
            }
        }
        
        public static string ProjectUpload_AutoFolderName {
            get {
                return ResourceManager.GetString(StringStore.Get(153169), resourceCulture);
            }
        }
        
        public static string ProjectUpload_MenuItemHeader {
            get {
                return ResourceManager.GetString(StringStore.Get(153204), resourceCulture);
            }
        }
        
        public static string ProjectUpload_SelectCase {
            get {
                return ResourceManager.GetString(StringStore.Get(153243), resourceCulture);
            }
        }
        
        public static string ProjectUpload_SelectCategories {
            get {
                return ResourceManager.GetString(StringStore.Get(153218), resourceCulture);
            }
        }
        
        public static string ProjectUpload_Title {
            get {
                return ResourceManager.GetString(StringStore.Get(153251), resourceCulture);
            }
        }
        
        public static string ProjectUpload_UploadEvidence_Description {
            get {
                return ResourceManager.GetString(StringStore.Get(153295), resourceCulture);
            }
        }
        
        public static string ProjectUpload_UploadEvidence_Title {
            get {
                return ResourceManager.GetString(StringStore.Get(153318), resourceCulture);
            }
        }
        
        public static string ProvisionDongle_Activate_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153859), resourceCulture);
            }
        }
        
        public static string ProvisionDongle_DialogContent_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153889), resourceCulture);
            }
        }
        
        public static string ProvisionDongle_InputFieldTitle_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(153922), resourceCulture);
            }
        }
        
        public static string ProvisionDongleDialog_DialogTitle_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154009), resourceCulture);
            }
        }
        
        public static string ProvisionDongleDialog_ValidationError_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154038), resourceCulture);
            }
        }
        
        public static string RemoteStatus_Certificates {
            get {
                return ResourceManager.GetString(StringStore.Get(154059), resourceCulture);
            }
        }
        
        public static string RemoteStatus_Downloading {
            get {
                return ResourceManager.GetString(StringStore.Get(154093), resourceCulture);
            }
        }
        
        public static string RemoteStatus_FailedToDownload {
            get {
                return ResourceManager.GetString(StringStore.Get(153620), resourceCulture);
            }
        }
        
        public static string RemoteStatus_File {
            get {
                return ResourceManager.GetString(StringStore.Get(153658), resourceCulture);
            }
        }
        
        public static string RemoteStatus_Pending {
            get {
                return ResourceManager.GetString(StringStore.Get(153636), resourceCulture);
            }
        }
        
        public static string RemoteStatus_Success {
            get {
                return ResourceManager.GetString(StringStore.Get(153683), resourceCulture);
            }
        }
        
        public static string RemoteStatus_Transcript {
            get {
                return ResourceManager.GetString(StringStore.Get(153726), resourceCulture);
            }
        }
        
        public static string RollingShutter_Automatic {
            get {
                return ResourceManager.GetString(StringStore.Get(153702), resourceCulture);
            }
        }
        
        public static string RollingShutter_BottomTop {
            get {
                return ResourceManager.GetString(StringStore.Get(153737), resourceCulture);
            }
        }
        
        public static string RollingShutter_Indeterminate {
            get {
                return ResourceManager.GetString(StringStore.Get(153776), resourceCulture);
            }
        }
        
        public static string RollingShutter_LeftRight {
            get {
                return ResourceManager.GetString(StringStore.Get(153815), resourceCulture);
            }
        }
        
        public static string RollingShutter_RightLeft {
            get {
                return ResourceManager.GetString(StringStore.Get(153854), resourceCulture);
            }
        }
        
        public static string RollingShutter_TopDown {
            get {
                return ResourceManager.GetString(StringStore.Get(153825), resourceCulture);
            }
        }
        
        public static string SaveDialog_ApplicationClosing_Body {
            get {
                return ResourceManager.GetString(StringStore.Get(154382), resourceCulture);
            }
        }
        
        public static string SaveDialog_ApplicationClosing_Title_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154411), resourceCulture);
            }
        }
        
        public static string SaveDialog_CloseButton_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154434), resourceCulture);
            }
        }
        
        public static string SaveDialog_ProcessingJobs_Body {
            get {
                return ResourceManager.GetString(StringStore.Get(154470), resourceCulture);
            }
        }
        
        public static string SaveDialog_ProcessingJobs_Header {
            get {
                return ResourceManager.GetString(StringStore.Get(154503), resourceCulture);
            }
        }
        
        public static string SaveService_Dialog_AutoSaveProject_Failed_General_Body_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154534), resourceCulture);
            }
        }
        
        public static string SaveService_Dialog_AutoSaveProject_Failed_Unauthorized_Body_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154602), resourceCulture);
            }
        }
        
        public static string SaveService_Dialog_SaveProject_Failed_Body_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154149), resourceCulture);
            }
        }
        
        public static string SaveService_Dialog_SaveProject_Failed_Title_Text {
            get {
                return ResourceManager.GetString(StringStore.Get(154229), resourceCulture);
            }
        }
        
        public static string SearchFilter_Add {
            get {
                return ResourceManager.GetString(StringStore.Get(154244), resourceCulture);
            }
        }
        
        public static string SearchFilter_Clear {
            get {
                return ResourceManager.GetString(StringStore.Get(154295), resourceCulture);
            }
        }
        
        public static string SearchFilter_EndDate {
            get {
                return ResourceManager.GetString(StringStore.Get(154272), resourceCulture);
            }
        }
        
        public static string SearchFilter_Id {
            get {
                return ResourceManager.GetString(StringStore.Get(154319), resourceCulture);
            }
        }
        
        public static string SearchFilter_Markers {
            get {
                return ResourceManager.GetString(StringStore.Get(154367), resourceCulture);
            }
        }
        
        public static string SearchFilter_SaveToPlaylist_Tooltip {
            get {
                return ResourceManager.GetString(StringStore.Get(154346), resourceCulture);
            }
        }
        
        public static string SearchFilter_StartDate {
            get {
                return ResourceManager.GetString(StringStore.Get(154886), resourceCulture);
            }
        }
        
        public static string SearchFilter_Subclips {
            get {
                return ResourceManager.GetString(StringStore.Get(154927), resourceCulture);
            }
        }
        
        public static string SearchFilter_Tags {
            get {
                return ResourceManager.GetString(StringStore.Get(154965), resourceCulture);
            }
        }
        
        public static string SearchFilter_Title {
            get {
                return ResourceManager.GetString(StringStore.Get(154951), resourceCulture);
            }
        }
        
        public static string SetAgencyDialog_ActivateButton_Content {
            get {
                return ResourceManager.GetString(StringStore.Get(154992), resourceCulture);
            }
        }
    }
}
