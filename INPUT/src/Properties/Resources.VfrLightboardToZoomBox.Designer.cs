namespace INPUT.Properties;

public partial class Resources {
    
    public static string VfrLightboard_LoadVideo_LoadButton_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162145), resourceCulture);
        }
    }
    
    public static string VfrLightboard_LoadVideo_Title {
        get {
            return ResourceManager.GetString(StringTable.Get(162233), resourceCulture);
        }
    }
    
    public static string VfrLightboard_MarkLights_Title {
        get {
            return ResourceManager.GetString(StringTable.Get(162271), resourceCulture);
        }
    }
    
    public static string VfrLightboard_NewProjectButton_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162300), resourceCulture);
        }
    }
    
    public static string VfrLightboard_NewProjectWarning_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(161816), resourceCulture);
        }
    }
    
    public static string VfrLightboard_Pdf_HistoryMessageDescription {
        get {
            return ResourceManager.GetString(StringTable.Get(161847), resourceCulture);
        }
    }
    
    public static string VfrLightboard_PdfExport_SaveButton_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(161867), resourceCulture);
        }
    }
    
    public static string VfrLightboard_PdfExport_SaveReportHelp_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(161891), resourceCulture);
        }
    }
    
    public static string VfrLightboard_PdfExport_Title {
        get {
            return ResourceManager.GetString(StringTable.Get(161975), resourceCulture);
        }
    }
    
    public static string VfrLightboard_ProjectBusy_Loading_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162005), resourceCulture);
        }
    }
    
    public static string VfrLightboard_ProjectBusy_Saving_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162034), resourceCulture);
        }
    }
    
    public static string VfrLightboard_SaveProjectFailed_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162568), resourceCulture);
        }
    }
    
    public static string VfrLightboard_SaveProjectFailed_Title {
        get {
            return ResourceManager.GetString(StringTable.Get(162599), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_Average_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162685), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_Created_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162709), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_FrameRange_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162733), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_GraphFrameIntervals_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162758), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_GraphIntervals_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162322), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_GraphSampleSize_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162339), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_GraphSingleFrameInterval_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162419), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_GraphSingleInterval_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162490), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_GraphsLabel_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162502), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_Header_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163098), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_InfoHeader_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163123), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_Maximum_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163140), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_Milliseconds_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163228), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_Minimum_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163251), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_SampledDuration_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163275), resourceCulture);
        }
    }
    
    public static string VfrLightboard_TimingReport_UnsampledDuration_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(162843), resourceCulture);
        }
    }
    
    public static string VfrLightboard_Version {
        get {
            return ResourceManager.GetString(StringTable.Get(162853), resourceCulture);
        }
    }
    
    public static string VfrLightboard_Version1 {
        get {
            return ResourceManager.GetString(StringTable.Get(162899), resourceCulture);
        }
    }
    
    public static string VfrLightboard_Version2 {
        get {
            return ResourceManager.GetString(StringTable.Get(162936), resourceCulture);
        }
    }
    
    public static string VfrLightboard_VersionDescriptions {
        get {
            return ResourceManager.GetString(StringTable.Get(162913), resourceCulture);
        }
    }
    
    public static string VfrLightboard_VersionRequirement_Tooltip {
        get {
            return ResourceManager.GetString(StringTable.Get(162947), resourceCulture);
        }
    }
    
    public static string VfrLightboard_VideoProcessing_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163034), resourceCulture);
        }
    }
    
    public static string VideoMapFlyout_NoVideo_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163063), resourceCulture);
        }
    }
    
    public static string VideoMapFlyout_NoVideoDescription_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163611), resourceCulture);
        }
    }
    
    public static string VideoPlayer_FailedToOpenRemoteStream_Message {
        get {
            return ResourceManager.GetString(StringTable.Get(163632), resourceCulture);
        }
    }
    
    public static string VideoPlayer_FillBoundsWithContent_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163655), resourceCulture);
        }
    }
    
    public static string VideoPlayer_FitContentWithinBounds_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163740), resourceCulture);
        }
    }
    
    public static string VideoPlayer_MouseCoordinates {
        get {
            return ResourceManager.GetString(StringTable.Get(163764), resourceCulture);
        }
    }
    
    public static string VideoPlayer_Rendering_NearestNeighbor {
        get {
            return ResourceManager.GetString(StringTable.Get(163803), resourceCulture);
        }
    }
    
    public static string VideoPlayer_Rendering_Smooth {
        get {
            return ResourceManager.GetString(StringTable.Get(163825), resourceCulture);
        }
    }
    
    public static string VideoPlayer_ResetSize_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163348), resourceCulture);
        }
    }
    
    public static string VideoPlayer_ZoomIn_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163385), resourceCulture);
        }
    }
    
    public static string VideoPlayer_ZoomOut_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163361), resourceCulture);
        }
    }
    
    public static string WatermarkDialog_Title {
        get {
            return ResourceManager.GetString(StringTable.Get(163400), resourceCulture);
        }
    }
    
    public static string WatermarkDialog_Watermark {
        get {
            return ResourceManager.GetString(StringTable.Get(163446), resourceCulture);
        }
    }
    
    public static string White_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163480), resourceCulture);
        }
    }
    
    public static string Workflow_AdvancedProcess_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163469), resourceCulture);
        }
    }
    
    public static string Workflow_AdvancedTab_Audio_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163507), resourceCulture);
        }
    }
    
    public static string Workflow_AdvancedTab_FrameHashCsv_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163539), resourceCulture);
        }
    }
    
    public static string Workflow_AdvancedTab_Image_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(163560), resourceCulture);
        }
    }
    
    public static string Workflow_AdvancedTab_Integration_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155912), resourceCulture);
        }
    }
    
    public static string Workflow_AdvancedTab_Report_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155942), resourceCulture);
        }
    }
    
    public static string Workflow_AdvancedTab_Video_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155969), resourceCulture);
        }
    }
    
    public static string Workflow_CameraMatchOverlay_MarginOfError_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156001), resourceCulture);
        }
    }
    
    public static string Workflow_DefaultWorkflowName_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156086), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_AddWorkflowExisting_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156112), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_AddWorkflowNoExisting_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156134), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_AddWorkflowNoExisting_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155702), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_CreateWorkflow_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155713), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_CreateWorkflow_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155800), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_DeleteWorkflow_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155826), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_DeleteWorkflow_DeletePrompt_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(155845), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_DeleteWorkflow_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156436), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Error_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156462), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Error_ExportingWorkflow_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156494), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Error_ImportingWorkflow_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156573), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Error_SavingWorkflow_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156592), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Error_SavingWorkflowName_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156618), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Forbidden_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156183), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Forbidden_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156211), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_OverwriteFileButton_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156238), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_OverwriteWorkflow_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156257), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_OverwriteWorkflow_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156341), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_PromptToOverwrite_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156360), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_PromptToSaveWorkflow_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156385), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Save_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156987), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_SaveAsWorkflow_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157016), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_SaveNewButton_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157044), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_SetName_Body_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157073), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_SetName_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157107), resourceCulture);
        }
    }
    
    public static string Workflow_Dialog_Warning_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157132), resourceCulture);
        }
    }
    
    public static string Workflow_Error_CloseButton_Content {
        get {
            return ResourceManager.GetString(StringTable.Get(157161), resourceCulture);
        }
    }
    
    public static string Workflow_Error_SuggestedSolutions_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156682), resourceCulture);
        }
    }
    
    public static string Workflow_Error_Title_StringFormat_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(156707), resourceCulture);
        }
    }
    
    public static string Workflow_ExecuteWorkflow_Executing {
        get {
            return ResourceManager.GetString(StringTable.Get(156792), resourceCulture);
        }
    }
    
    public static string Workflow_ExecuteWorkflow_Executing_Cancelled {
        get {
            return ResourceManager.GetString(StringTable.Get(156821), resourceCulture);
        }
    }
    
    public static string Workflow_ExecuteWorkflow_Executing_Failure {
        get {
            return ResourceManager.GetString(StringTable.Get(156840), resourceCulture);
        }
    }
    
    public static string Workflow_ExecuteWorkflow_Executing_Success {
        get {
            return ResourceManager.GetString(StringTable.Get(156925), resourceCulture);
        }
    }
    
    public static string Workflow_ExecuteWorkflow_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157462), resourceCulture);
        }
    }
    
    public static string Workflow_ExecuteWorkflow_Tooltip_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157492), resourceCulture);
        }
    }
    
    public static string Workflow_Filters_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157522), resourceCulture);
        }
    }
    
    public static string Workflow_History_CountSelected_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157560), resourceCulture);
        }
    }
    
    public static string Workflow_History_Delete_Many_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157588), resourceCulture);
        }
    }
    
    public static string Workflow_History_Delete_Single_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157622), resourceCulture);
        }
    }
    
    public static string Workflow_History_Delete_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157650), resourceCulture);
        }
    }
    
    public static string Workflow_History_Export_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157681), resourceCulture);
        }
    }
    
    public static string Workflow_History_RenameEvent_InputPrompt_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157204), resourceCulture);
        }
    }
    
    public static string Workflow_History_RenameEvent_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157226), resourceCulture);
        }
    }
    
    public static string Workflow_History_SavePreset_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157252), resourceCulture);
        }
    }
    
    public static string Workflow_History_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157287), resourceCulture);
        }
    }
    
    public static string Workflow_MissingSource_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157325), resourceCulture);
        }
    }
    
    public static string Workflow_MoreActions_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157361), resourceCulture);
        }
    }
    
    public static string Workflow_Output_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157403), resourceCulture);
        }
    }
    
    public static string Workflow_Preset1_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157382), resourceCulture);
        }
    }
    
    public static string Workflow_Presets_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157420), resourceCulture);
        }
    }
    
    public static string Workflow_StandardOutput_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157978), resourceCulture);
        }
    }
    
    public static string Workflow_WorkflowActions_Delete_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158009), resourceCulture);
        }
    }
    
    public static string Workflow_WorkflowActions_Export_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158036), resourceCulture);
        }
    }
    
    public static string Workflow_WorkflowActions_Import_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158067), resourceCulture);
        }
    }
    
    public static string Workflow_WorkflowActions_New_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158094), resourceCulture);
        }
    }
    
    public static string Workflow_WorkflowActions_SaveAs_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158120), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_AddText_Background_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158151), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_AddText_Font_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157716), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_AddText_Foreground_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157743), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_AddText_Size_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157820), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_AlignImages_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157847), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Analyzer_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157871), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Audio_SingleImage_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(157898), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Audio_Style_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158488), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_AudioTranscoding {
        get {
            return ResourceManager.GetString(StringTable.Get(158512), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_BlurRadius_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158536), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Canvas_Background_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158561), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Canvas_Positions_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158647), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Color_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158666), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Compression_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158692), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Concatenate_FillMode {
        get {
            return ResourceManager.GetString(StringTable.Get(158268), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Concatenate_MaintainDateTime {
        get {
            return ResourceManager.GetString(StringTable.Get(158288), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Decimate_Threshold_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158364), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_ExtractFrames_EveryNth_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158381), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_ExtractFrames_Maximum_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158462), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_ExtractFrames_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158984), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_FrameRate_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159010), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_GopInterval_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159096), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_H264ForceEvenSize_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159120), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_H264Preset_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159142), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Header_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159231), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_IgnoreDeltaFrames_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158744), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputFile_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158766), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputFrameRate_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158788), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputGroup_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158873), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputImageSequence_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158902), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputMarker_Frame_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(158919), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputMarker_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159509), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputSet_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159533), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputsSection_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159560), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputStream_Number_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159586), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputStream_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159667), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputSubclip_Frames_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159691), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InputSubclip_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159259), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_Background_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159282), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_Duration_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159358), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_FontName_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159368), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_FontSize_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159450), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_Foreground_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(159460), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_Order_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168240), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_Position_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168257), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_InsertTitles_Title_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168339), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Interpolation_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168352), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_IsBestPerformance_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168442), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_IsBestQuality_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(167944), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_LensCorrection_CropFactor {
        get {
            return ResourceManager.GetString(StringTable.Get(167970), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_LensCorrection_K1_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168045), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_LensCorrection_K2_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168067), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_LensCorrection_Scale {
        get {
            return ResourceManager.GetString(StringTable.Get(168145), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_LevelsMax_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168165), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_LevelsMin_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168707), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Lossless {
        get {
            return ResourceManager.GetString(StringTable.Get(168793), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_OutputsSection_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168825), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Path_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168850), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_PixelFormat_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168877), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Position_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168901), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_RotateAngle_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168928), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Size_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168504), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_TranscodeAudio_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168539), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_TranscodeVideo_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168556), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_VideoTranscoding {
        get {
            return ResourceManager.GetString(StringTable.Get(168577), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Watermark_FilePath_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168665), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_Watermark_Opacity_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(168686), resourceCulture);
        }
    }
    
    public static string WorkflowHistory_Report_WorkflowSection_Text {
        get {
            return ResourceManager.GetString(StringTable.Get(169276), resourceCulture);
        }
    }
    
    public static string ZoomBox_Percentage {
        get {
            return ResourceManager.GetString(StringTable.Get(169296), resourceCulture);
        }
    }
}
