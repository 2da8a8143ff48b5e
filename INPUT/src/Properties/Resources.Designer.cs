namespace INPUT.Properties;

public partial class Resources {
    
    public static string CameraMatchOverlay_PreviewDistortion_CenterOfDistortion_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_CenterOfDistortion_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_CloseButton_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_CloseButton_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_DistortionCoefficients_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_DistortionCoefficients_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_K1_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_K1_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_K2_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_K2_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_SetNewCalibrationButton_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_SetNewCalibrationButton_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_Title_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_Title_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_X_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_X_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_PreviewDistortion_Y_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_PreviewDistortion_Y_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_ResetContinue_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_ResetContinue_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_ResetPrompt_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_ResetPrompt_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_ResultImage_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_ResultImage_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_SaveDialog_Message_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_SaveDialog_Message_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_SaveDialog_NegativeButton_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_SaveDialog_NegativeButton_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_SaveDialog_Title_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_SaveDialog_Title_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_Crop_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_Crop_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_Crop_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_Crop_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_LoadData_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_LoadData_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_LoadData_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_LoadData_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickKnownLines_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickKnownLines_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickKnownLines_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickKnownLines_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickLines_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickLines_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickLines_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickLines_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickMeasuredPoints_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickMeasuredPoints_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickMeasuredPoints_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickMeasuredPoints_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickPoints_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickPoints_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_PickPoints_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_PickPoints_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_Process_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_Process_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_Process_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_Process_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_ScannerAccuracy_Full_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_ScannerAccuracy_Full_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_Step_ScannerAccuracy_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_Step_ScannerAccuracy_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_UseStep1_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_UseStep1_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_UseStep2_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_UseStep2_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_UseStep3_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_UseStep3_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_UseStep4_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_UseStep4_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlay_UseStep5_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlay_UseStep5_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlayControls_HowToUse_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlayControls_HowToUse_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlayControls_HowToUseContent_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlayControls_HowToUseContent_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlayControls_Left_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlayControls_Left_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlayControls_Locked_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlayControls_Locked_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlayControls_Title_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlayControls_Title_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlayControls_Top_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlayControls_Top_Text", resourceCulture);
        }
    }
    
    public static string CameraMatchOverlayControls_Unlocked_Text {
        get {
            return ResourceManager.GetString("CameraMatchOverlayControls_Unlocked_Text", resourceCulture);
        }
    }
    
    public static string Cancel_Button_Text {
        get {
            return ResourceManager.GetString("Cancel_Button_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Arrange_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Arrange_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Background_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Background_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_BringToFrontButton_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_BringToFrontButton_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Height_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Height_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_HowToUse_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_HowToUse_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_HowToUseTitle_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_HowToUseTitle_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_IsLocked_ToolTip_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_IsLocked_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Layout_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Layout_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Padding_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Padding_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Retile_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Retile_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_SendToBackButton_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_SendToBackButton_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Title_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Title_Text", resourceCulture);
        }
    }
    
    public static string CanvasEditorDialog_Width_Text {
        get {
            return ResourceManager.GetString("CanvasEditorDialog_Width_Text", resourceCulture);
        }
    }
    
    public static string CanvasShape_Arrow {
        get {
            return ResourceManager.GetString("CanvasShape_Arrow", resourceCulture);
        }
    }
    
    public static string CanvasShape_Ellipse {
        get {
            return ResourceManager.GetString("CanvasShape_Ellipse", resourceCulture);
        }
    }
    
    public static string CanvasShape_Pen {
        get {
            return ResourceManager.GetString("CanvasShape_Pen", resourceCulture);
        }
    }
    
    public static string CanvasShape_Polygon {
        get {
            return ResourceManager.GetString("CanvasShape_Polygon", resourceCulture);
        }
    }
    
    public static string CanvasShape_Rectangle {
        get {
            return ResourceManager.GetString("CanvasShape_Rectangle", resourceCulture);
        }
    }
    
    public static string CanvasShape_TextBox {
        get {
            return ResourceManager.GetString("CanvasShape_TextBox", resourceCulture);
        }
    }
    
    public static string CanvasTool_EraseAll {
        get {
            return ResourceManager.GetString("CanvasTool_EraseAll", resourceCulture);
        }
    }
    
    public static string CanvasTool_Eraser {
        get {
            return ResourceManager.GetString("CanvasTool_Eraser", resourceCulture);
        }
    }
    
    public static string CaseItems_GoToSelectedItemsButton_Tooltip {
        get {
            return ResourceManager.GetString("CaseItems_GoToSelectedItemsButton_Tooltip", resourceCulture);
        }
    }
    
    public static string CaseItems_RefreshButton_Tooltip {
        get {
            return ResourceManager.GetString("CaseItems_RefreshButton_Tooltip", resourceCulture);
        }
    }
    
    public static string CaseItemsListViewModel_DownloadDirectoryDoesIsInvalid_Message {
        get {
            return ResourceManager.GetString("CaseItemsListViewModel_DownloadDirectoryDoesIsInvalid_Message", resourceCulture);
        }
    }
    
    public static string CaseItemsListViewModel_DownloadDirectoryDoesIsInvalid_Title {
        get {
            return ResourceManager.GetString("CaseItemsListViewModel_DownloadDirectoryDoesIsInvalid_Title", resourceCulture);
        }
    }
    
    public static string CaseItemsListViewModel_ErrorDownloadingEvidenceFile_Title {
        get {
            return ResourceManager.GetString("CaseItemsListViewModel_ErrorDownloadingEvidenceFile_Title", resourceCulture);
        }
    }
    
    public static string CaseItemsListViewModel_InsufficientDiskSpaceForDownload_Message {
        get {
            return ResourceManager.GetString("CaseItemsListViewModel_InsufficientDiskSpaceForDownload_Message", resourceCulture);
        }
    }
    
    public static string CaseItemsListViewModel_InsufficientDiskSpaceForDownload_Title {
        get {
            return ResourceManager.GetString("CaseItemsListViewModel_InsufficientDiskSpaceForDownload_Title", resourceCulture);
        }
    }
    
    public static string CaseList_Archived {
        get {
            return ResourceManager.GetString("CaseList_Archived", resourceCulture);
        }
    }
    
    public static string CaseList_ErrorRetrievingCaseEvidence_Text {
        get {
            return ResourceManager.GetString("CaseList_ErrorRetrievingCaseEvidence_Text", resourceCulture);
        }
    }
    
    public static string CaseList_ErrorRetrievingCaseFolders {
        get {
            return ResourceManager.GetString("CaseList_ErrorRetrievingCaseFolders", resourceCulture);
        }
    }
    
    public static string CaseList_FailedToLoad_Text {
        get {
            return ResourceManager.GetString("CaseList_FailedToLoad_Text", resourceCulture);
        }
    }
    
    public static string CaseList_GoToCaseFilesButton_Tooltip {
        get {
            return ResourceManager.GetString("CaseList_GoToCaseFilesButton_Tooltip", resourceCulture);
        }
    }
    
    public static string CaseList_Header_Text {
        get {
            return ResourceManager.GetString("CaseList_Header_Text", resourceCulture);
        }
    }
    
    public static string CaseList_Import_Text {
        get {
            return ResourceManager.GetString("CaseList_Import_Text", resourceCulture);
        }
    }
    
    public static string CaseList_NoCaseItems_Text {
        get {
            return ResourceManager.GetString("CaseList_NoCaseItems_Text", resourceCulture);
        }
    }
    
    public static string CaseList_NoSelectedCase_Text {
        get {
            return ResourceManager.GetString("CaseList_NoSelectedCase_Text", resourceCulture);
        }
    }
    
    public static string CaseList_OwnerNameLoadError_Text {
        get {
            return ResourceManager.GetString("CaseList_OwnerNameLoadError_Text", resourceCulture);
        }
    }
    
    public static string CaseList_Restore {
        get {
            return ResourceManager.GetString("CaseList_Restore", resourceCulture);
        }
    }
    
    public static string CaseList_RestoreDialog_ConfirmationMessage {
        get {
            return ResourceManager.GetString("CaseList_RestoreDialog_ConfirmationMessage", resourceCulture);
        }
    }
    
    public static string CaseList_RestoreDialog_ErrorMessage {
        get {
            return ResourceManager.GetString("CaseList_RestoreDialog_ErrorMessage", resourceCulture);
        }
    }
    
    public static string CaseList_RestoreDialog_Title {
        get {
            return ResourceManager.GetString("CaseList_RestoreDialog_Title", resourceCulture);
        }
    }
    
    public static string CaseList_Restoring {
        get {
            return ResourceManager.GetString("CaseList_Restoring", resourceCulture);
        }
    }
    
    public static string CaseList_Search_Placeholder {
        get {
            return ResourceManager.GetString("CaseList_Search_Placeholder", resourceCulture);
        }
    }
    
    public static string CaseList_Select_Text {
        get {
            return ResourceManager.GetString("CaseList_Select_Text", resourceCulture);
        }
    }
    
    public static string CaseList_Unauthenticated_Text {
        get {
            return ResourceManager.GetString("CaseList_Unauthenticated_Text", resourceCulture);
        }
    }
    
    public static string Checked {
        get {
            return ResourceManager.GetString("Checked", resourceCulture);
        }
    }
    
    public static string ClearableSearchBox_FileListSearchFilter_AccessibleName {
        get {
            return ResourceManager.GetString("ClearableSearchBox_FileListSearchFilter_AccessibleName", resourceCulture);
        }
    }
    
    public static string Color_Title {
        get {
            return ResourceManager.GetString("Color_Title", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Exporting_Metadata {
        get {
            return ResourceManager.GetString("CommandHandlers_Exporting_Metadata", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Exporting_Metadata_Cancelled {
        get {
            return ResourceManager.GetString("CommandHandlers_Exporting_Metadata_Cancelled", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Exporting_Metadata_Failed {
        get {
            return ResourceManager.GetString("CommandHandlers_Exporting_Metadata_Failed", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Exporting_Metadata_Success {
        get {
            return ResourceManager.GetString("CommandHandlers_Exporting_Metadata_Success", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_ImageReport {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_ImageReport", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_ImageReport_Cancelled {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_ImageReport_Cancelled", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_ImageReport_Failure {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_ImageReport_Failure", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_ImageReport_Success {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_ImageReport_Success", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_Workflow_History {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_Workflow_History", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_Workflow_History_Cancelled {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_Workflow_History_Cancelled", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_Workflow_History_Failure {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_Workflow_History_Failure", resourceCulture);
        }
    }
    
    public static string CommandHandlers_Generating_Workflow_History_Success {
        get {
            return ResourceManager.GetString("CommandHandlers_Generating_Workflow_History_Success", resourceCulture);
        }
    }
    
    public static string ContentWarningOverlay_Message_Text {
        get {
            return ResourceManager.GetString("ContentWarningOverlay_Message_Text", resourceCulture);
        }
    }
    
    public static string ContentWarningOverlay_ShowEvidence_Text {
        get {
            return ResourceManager.GetString("ContentWarningOverlay_ShowEvidence_Text", resourceCulture);
        }
    }
    
    public static string ContentWarningOverlay_Title_Text {
        get {
            return ResourceManager.GetString("ContentWarningOverlay_Title_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_ExtractionType_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_ExtractionType_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_ExtractionType_ToolTip_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_ExtractionType_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_Folders_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_Folders_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_IncludeFiles_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_IncludeFiles_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_IncludeFiles_ToolTip_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_IncludeFiles_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_SelectAll_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_SelectAll_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_Selected_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_Selected_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_Title_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_Title_Text", resourceCulture);
        }
    }
    
    public static string CourtProjectSelection_ZipFile_Text {
        get {
            return ResourceManager.GetString("CourtProjectSelection_ZipFile_Text", resourceCulture);
        }
    }
    
    public static string CropSettingsDialog_HowToUse_Text {
        get {
            return ResourceManager.GetString("CropSettingsDialog_HowToUse_Text", resourceCulture);
        }
    }
    
    public static string CropSettingsDialog_HowToUseTitle_Text {
        get {
            return ResourceManager.GetString("CropSettingsDialog_HowToUseTitle_Text", resourceCulture);
        }
    }
    
    public static string DateTimeControl_Time_Text {
        get {
            return ResourceManager.GetString("DateTimeControl_Time_Text", resourceCulture);
        }
    }
    
    public static string DateTimeOffsetCalculatorDialog_Title {
        get {
            return ResourceManager.GetString("DateTimeOffsetCalculatorDialog_Title", resourceCulture);
        }
    }
    
    public static string DateTimeSetting_TimeZoneHelp_TooltipText {
        get {
            return ResourceManager.GetString("DateTimeSetting_TimeZoneHelp_TooltipText", resourceCulture);
        }
    }
    
    public static string DateTimeTimeSpanValidation_Validation_Text {
        get {
            return ResourceManager.GetString("DateTimeTimeSpanValidation_Validation_Text", resourceCulture);
        }
    }
    
    public static string DiagramControl_Edit_ToolTip_Text {
        get {
            return ResourceManager.GetString("DiagramControl_Edit_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string DiagramControl_Interrogate_ToolTip_Text {
        get {
            return ResourceManager.GetString("DiagramControl_Interrogate_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string DiagramControl_ShowSettings_ToolTip_Text {
        get {
            return ResourceManager.GetString("DiagramControl_ShowSettings_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string Dialog_AllFiles_Text {
        get {
            return ResourceManager.GetString("Dialog_AllFiles_Text", resourceCulture);
        }
    }
    
    public static string Dialog_DiskFull_Message {
        get {
            return ResourceManager.GetString("Dialog_DiskFull_Message", resourceCulture);
        }
    }
    
    public static string Dialog_DiskFull_Title {
        get {
            return ResourceManager.GetString("Dialog_DiskFull_Title", resourceCulture);
        }
    }
    
    public static string Dialog_ErrorTitle_Text {
        get {
            return ResourceManager.GetString("Dialog_ErrorTitle_Text", resourceCulture);
        }
    }
    
    public static string Dialog_FileListDelete_Body_Text {
        get {
            return ResourceManager.GetString("Dialog_FileListDelete_Body_Text", resourceCulture);
        }
    }
    
    public static string Dialog_FileListDelete_Title {
        get {
            return ResourceManager.GetString("Dialog_FileListDelete_Title", resourceCulture);
        }
    }
    
    public static string Dialog_FileListDelete_Yes_Text {
        get {
            return ResourceManager.GetString("Dialog_FileListDelete_Yes_Text", resourceCulture);
        }
    }
    
    public static string Dialog_IUnderstandButton_Text {
        get {
            return ResourceManager.GetString("Dialog_IUnderstandButton_Text", resourceCulture);
        }
    }
    
    public static string Dialog_NoButton_Text {
        get {
            return ResourceManager.GetString("Dialog_NoButton_Text", resourceCulture);
        }
    }
    
    public static string Dialog_OkButton_Text {
        get {
            return ResourceManager.GetString("Dialog_OkButton_Text", resourceCulture);
        }
    }
    
    public static string Dialog_Save_Text {
        get {
            return ResourceManager.GetString("Dialog_Save_Text", resourceCulture);
        }
    }
    
    public static string Dialog_SaveAndClearButton_Text {
        get {
            return ResourceManager.GetString("Dialog_SaveAndClearButton_Text", resourceCulture);
        }
    }
    
    public static string Dialog_Select_Text {
        get {
            return ResourceManager.GetString("Dialog_Select_Text", resourceCulture);
        }
    }
    
    public static string Dialog_YesButton_Text {
        get {
            return ResourceManager.GetString("Dialog_YesButton_Text", resourceCulture);
        }
    }
    
    public static string DownloadComplete_Title {
        get {
            return ResourceManager.GetString("DownloadComplete_Title", resourceCulture);
        }
    }
    
    public static string DownloadUpdateJob_Apply {
        get {
            return ResourceManager.GetString("DownloadUpdateJob_Apply", resourceCulture);
        }
    }
    
    public static string DownloadUpdateJob_ApplyDescription {
        get {
            return ResourceManager.GetString("DownloadUpdateJob_ApplyDescription", resourceCulture);
        }
    }
    
    public static string DownloadUpdateJob_DownloadDescription {
        get {
            return ResourceManager.GetString("DownloadUpdateJob_DownloadDescription", resourceCulture);
        }
    }
    
    public static string DuplicateDetection_Header_Text {
        get {
            return ResourceManager.GetString("DuplicateDetection_Header_Text", resourceCulture);
        }
    }
    
    public static string DuplicateDetection_InputFolder_Text {
        get {
            return ResourceManager.GetString("DuplicateDetection_InputFolder_Text", resourceCulture);
        }
    }
    
    public static string DuplicateDetection_OututFolder_Text {
        get {
            return ResourceManager.GetString("DuplicateDetection_OututFolder_Text", resourceCulture);
        }
    }
    
    public static string DuplicateDetection_RemoveDuplicates_Text {
        get {
            return ResourceManager.GetString("DuplicateDetection_RemoveDuplicates_Text", resourceCulture);
        }
    }
    
    public static string EditCameraDialog_Title {
        get {
            return ResourceManager.GetString("EditCameraDialog_Title", resourceCulture);
        }
    }
    
    public static string EditNodeDateDialog_Message {
        get {
            return ResourceManager.GetString("EditNodeDateDialog_Message", resourceCulture);
        }
    }
    
    public static string EditNodeDateDialog_Title {
        get {
            return ResourceManager.GetString("EditNodeDateDialog_Title", resourceCulture);
        }
    }
    
    public static string EformControl_MissingData {
        get {
            return ResourceManager.GetString("EformControl_MissingData", resourceCulture);
        }
    }
    
    public static string EformControl_SignatureLabel {
        get {
            return ResourceManager.GetString("EformControl_SignatureLabel", resourceCulture);
        }
    }
    
    public static string EformsTabView_EmptyEformsMessage {
        get {
            return ResourceManager.GetString("EformsTabView_EmptyEformsMessage", resourceCulture);
        }
    }
    
    public static string ElementSelected_AccessibleSelectedState {
        get {
            return ResourceManager.GetString("ElementSelected_AccessibleSelectedState", resourceCulture);
        }
    }
    
    public static string Error_Out_Of_Range {
        get {
            return ResourceManager.GetString("Error_Out_Of_Range", resourceCulture);
        }
    }
    
    public static string Esri_PoweredByEsri {
        get {
            return ResourceManager.GetString("Esri_PoweredByEsri", resourceCulture);
        }
    }
    
    public static string EvidenceDownloadService_DownloadEvidenceTo_Message {
        get {
            return ResourceManager.GetString("EvidenceDownloadService_DownloadEvidenceTo_Message", resourceCulture);
        }
    }
    
    public static string EvidenceDownloadService_DownloadEvidenceTo_Title {
        get {
            return ResourceManager.GetString("EvidenceDownloadService_DownloadEvidenceTo_Title", resourceCulture);
        }
    }
    
    public static string Export_CameraMatchMarginOfError_Suffix_Text {
        get {
            return ResourceManager.GetString("Export_CameraMatchMarginOfError_Suffix_Text", resourceCulture);
        }
    }
    
    public static string Export_FrameAnalysis_Header {
        get {
            return ResourceManager.GetString("Export_FrameAnalysis_Header", resourceCulture);
        }
    }
    
    public static string Export_FrameAnalysis_Suffix {
        get {
            return ResourceManager.GetString("Export_FrameAnalysis_Suffix", resourceCulture);
        }
    }
    
    public static string Export_ImageReport_Suffix_Text {
        get {
            return ResourceManager.GetString("Export_ImageReport_Suffix_Text", resourceCulture);
        }
    }
    
    public static string Export_LightboardReport_Suffix_Text {
        get {
            return ResourceManager.GetString("Export_LightboardReport_Suffix_Text", resourceCulture);
        }
    }
    
    public static string Export_LightboardReport_Text {
        get {
            return ResourceManager.GetString("Export_LightboardReport_Text", resourceCulture);
        }
    }
    
    public static string Export_Metadata_Suffix_Text {
        get {
            return ResourceManager.GetString("Export_Metadata_Suffix_Text", resourceCulture);
        }
    }
    
    public static string Export_NarrativeReport_Suffix_Text {
        get {
            return ResourceManager.GetString("Export_NarrativeReport_Suffix_Text", resourceCulture);
        }
    }
    
    public static string Export_WorkflowHistory_Suffix_Text {
        get {
            return ResourceManager.GetString("Export_WorkflowHistory_Suffix_Text", resourceCulture);
        }
    }
    
    public static string ExtractZip_Browse_Tooltip_Text {
        get {
            return ResourceManager.GetString("ExtractZip_Browse_Tooltip_Text", resourceCulture);
        }
    }
    
    public static string ExtractZip_ConfirmExtract_Text {
        get {
            return ResourceManager.GetString("ExtractZip_ConfirmExtract_Text", resourceCulture);
        }
    }
    
    public static string ExtractZip_Description_Text {
        get {
            return ResourceManager.GetString("ExtractZip_Description_Text", resourceCulture);
        }
    }
    
    public static string ExtractZip_OutputFolder_Text {
        get {
            return ResourceManager.GetString("ExtractZip_OutputFolder_Text", resourceCulture);
        }
    }
    
    public static string ExtractZip_OverwriteExistingFiles_Text {
        get {
            return ResourceManager.GetString("ExtractZip_OverwriteExistingFiles_Text", resourceCulture);
        }
    }
    
    public static string ExtractZip_Skip_Text {
        get {
            return ResourceManager.GetString("ExtractZip_Skip_Text", resourceCulture);
        }
    }
    
    public static string ExtractZip_Title_Text {
        get {
            return ResourceManager.GetString("ExtractZip_Title_Text", resourceCulture);
        }
    }
    
    public static string FeatureToggle_Dialog_Court_Message {
        get {
            return ResourceManager.GetString("FeatureToggle_Dialog_Court_Message", resourceCulture);
        }
    }
    
    public static string FeatureToggle_Dialog_LiteVersion_Message {
        get {
            return ResourceManager.GetString("FeatureToggle_Dialog_LiteVersion_Message", resourceCulture);
        }
    }
    
    public static string FeatureToggle_Dialog_LiteVersion_Title {
        get {
            return ResourceManager.GetString("FeatureToggle_Dialog_LiteVersion_Title", resourceCulture);
        }
    }
    
    public static string FeatureToggle_Dialog_LiteVersion_Universal_Message {
        get {
            return ResourceManager.GetString("FeatureToggle_Dialog_LiteVersion_Universal_Message", resourceCulture);
        }
    }
    
    public static string FeatureToggle_Local_Text {
        get {
            return ResourceManager.GetString("FeatureToggle_Local_Text", resourceCulture);
        }
    }
    
    public static string FeatureToggle_LocalFeatures_Text {
        get {
            return ResourceManager.GetString("FeatureToggle_LocalFeatures_Text", resourceCulture);
        }
    }
    
    public static string FeatureToggle_LocalNoLicenseFound_Text {
        get {
            return ResourceManager.GetString("FeatureToggle_LocalNoLicenseFound_Text", resourceCulture);
        }
    }
    
    public static string FeatureToggle_Universal_Text {
        get {
            return ResourceManager.GetString("FeatureToggle_Universal_Text", resourceCulture);
        }
    }
    
    public static string FeatureToggle_UniversalFeatures_Text {
        get {
            return ResourceManager.GetString("FeatureToggle_UniversalFeatures_Text", resourceCulture);
        }
    }
    
    public static string FfmpegTextObject_ToString_Format_Text {
        get {
            return ResourceManager.GetString("FfmpegTextObject_ToString_Format_Text", resourceCulture);
        }
    }
    
    public static string FFProbe_XmlOutput_Cancelled {
        get {
            return ResourceManager.GetString("FFProbe_XmlOutput_Cancelled", resourceCulture);
        }
    }
    
    public static string FFProbe_XmlOutput_Failure {
        get {
            return ResourceManager.GetString("FFProbe_XmlOutput_Failure", resourceCulture);
        }
    }
    
    public static string FFProbe_XmlOutput_Generating {
        get {
            return ResourceManager.GetString("FFProbe_XmlOutput_Generating", resourceCulture);
        }
    }
    
    public static string FFProbe_XmlOutput_Success {
        get {
            return ResourceManager.GetString("FFProbe_XmlOutput_Success", resourceCulture);
        }
    }
    
    public static string FileDownload_ErrorMessage_Text {
        get {
            return ResourceManager.GetString("FileDownload_ErrorMessage_Text", resourceCulture);
        }
    }
    
    public static string FileDownload_NetworkError_Message_Text {
        get {
            return ResourceManager.GetString("FileDownload_NetworkError_Message_Text", resourceCulture);
        }
    }
    
    public static string FileGroupInputNode_Multiple_Text {
        get {
            return ResourceManager.GetString("FileGroupInputNode_Multiple_Text", resourceCulture);
        }
    }
    
    public static string FileList_AceFormatTitle_Text {
        get {
            return ResourceManager.GetString("FileList_AceFormatTitle_Text", resourceCulture);
        }
    }
    
    public static string FileList_Add_Text {
        get {
            return ResourceManager.GetString("FileList_Add_Text", resourceCulture);
        }
    }
    
    public static string FileList_Add_ToolTip_Text {
        get {
            return ResourceManager.GetString("FileList_Add_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string FileList_CollapseAll_ToolTip_Text {
        get {
            return ResourceManager.GetString("FileList_CollapseAll_ToolTip_Text", resourceCulture);
        }
    }
    
    public static string FileList_ConvertSelected_ContextMenu_Text {
        get {
            return ResourceManager.GetString("FileList_ConvertSelected_ContextMenu_Text", resourceCulture);
        }
    }
    
    public static string FileList_CreateNewFolder_Header_Text {
        get {
            return ResourceManager.GetString("FileList_CreateNewFolder_Header_Text", resourceCulture);
        }
    }
}
