namespace INPUT.Properties {
    using System;
    
    
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string similar to Activate License.
        /// </summary>
        public static string SetAgencyDialog_ActivateLicense_AccessibleName {
            get {
                return ResourceManager.GetString("SetAgencyDialog_ActivateLicense_AccessibleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation error, Cannot activate license.
        /// </summary>
        public static string SetAgencyDialog_ActivationError_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_ActivationError_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Agency Email Domain.
        /// </summary>
        public static string SetAgencyDialog_AgencyDomain_AccessibleName {
            get {
                return ResourceManager.GetString("SetAgencyDialog_AgencyDomain_AccessibleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Continue.
        /// </summary>
        public static string SetAgencyDialog_Continue_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_Continue_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Your Agency.
        /// </summary>
        public static string SetAgencyDialog_DialogTitle_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_DialogTitle_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Don&apos;t ask me again.
        /// </summary>
        public static string SetAgencyDialog_DontAsk_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_DontAsk_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///            To get started, enter your agency email domain. Then select your login method.
        ///        .
        /// </summary>
        public static string SetAgencyDialog_HelpDescription_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_HelpDescription_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input Field.
        /// </summary>
        public static string SetAgencyDialog_InputFieldTitle_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_InputFieldTitle_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License Code.
        /// </summary>
        public static string SetAgencyDialog_LicenseCode_AccessibleName {
            get {
                return ResourceManager.GetString("SetAgencyDialog_LicenseCode_AccessibleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter your license code:.
        /// </summary>
        public static string SetAgencyDialog_NewLicenseCode_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_NewLicenseCode_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to read hardware ID. Please check your system configuration..
        /// </summary>
        public static string SetAgencyDialog_NoHardwareId_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_NoHardwareId_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Local License.
        /// </summary>
        public static string SetAgencyDialog_UseLocalLicense_Text {
            get {
                return ResourceManager.GetString("SetAgencyDialog_UseLocalLicense_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Content Warning.
        /// </summary>
        public static string Settings_BaseInputNode_ContentWarning_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_ContentWarning_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This file is sensitive or graphic. Please proceed with caution..
        /// </summary>
        public static string Settings_BaseInputNode_ContentWarningToolTip_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_ContentWarningToolTip_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date/Time.
        /// </summary>
        public static string Settings_BaseInputNode_DateTimeOffset_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_DateTimeOffset_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force Input Codec.
        /// </summary>
        public static string Settings_BaseInputNode_ForceInputVideoCodec_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_ForceInputVideoCodec_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Override Framerate.
        /// </summary>
        public static string Settings_BaseInputNode_FrameRate_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_FrameRate_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latitude.
        /// </summary>
        public static string Settings_BaseInputNode_LocationLatitude_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_LocationLatitude_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Longitude.
        /// </summary>
        public static string Settings_BaseInputNode_LocationLongitude_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_LocationLongitude_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset Time.
        /// </summary>
        public static string Settings_BaseInputNode_StartTime_Text {
            get {
                return ResourceManager.GetString("Settings_BaseInputNode_StartTime_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force Input Codec.
        /// </summary>
        public static string Settings_FileGroupInputNode_ForceInputVideoCodec_Text {
            get {
                return ResourceManager.GetString("Settings_FileGroupInputNode_ForceInputVideoCodec_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Frames from file name.
        /// </summary>
        public static string Settings_FileGroupInputNode_SetFrameStartFromFileName_Text {
            get {
                return ResourceManager.GetString("Settings_FileGroupInputNode_SetFrameStartFromFileName_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Embedded File.
        /// </summary>
        public static string Settings_FileInputNode_EmbeddedFile_Text {
            get {
                return ResourceManager.GetString("Settings_FileInputNode_EmbeddedFile_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Path.
        /// </summary>
        public static string Settings_FileInputNode_FilePath_Text {
            get {
                return ResourceManager.GetString("Settings_FileInputNode_FilePath_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Name.
        /// </summary>
        public static string Settings_InputNode_Name_Text {
            get {
                return ResourceManager.GetString("Settings_InputNode_Name_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings Save Error.
        /// </summary>
        public static string Settings_Save_Error_Text {
            get {
                return ResourceManager.GetString("Settings_Save_Error_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save settings.
        ///            
        ///            Error: {0}.
        /// </summary>
        public static string Settings_Save_ErrorMessage_Text {
            get {
                return ResourceManager.GetString("Settings_Save_ErrorMessage_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Try again or contact support.
        /// </summary>
        public static string Settings_Save_ErrorSuggestion_Text {
            get {
                return ResourceManager.GetString("Settings_Save_ErrorSuggestion_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate.
        /// </summary>
        public static string Settings_Templates_GenerateButton_Text {
            get {
                return ResourceManager.GetString("Settings_Templates_GenerateButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preprocess With.
        /// </summary>
        public static string Settings_Templates_PreprocessWith_Text {
            get {
                return ResourceManager.GetString("Settings_Templates_PreprocessWith_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to reset to default settings?.
        /// </summary>
        public static string SettingsManager_Dialog_ResetSettings_Message_Text {
            get {
                return ResourceManager.GetString("SettingsManager_Dialog_ResetSettings_Message_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset Settings.
        /// </summary>
        public static string SettingsManager_Dialog_ResetSettings_Title_Text {
            get {
                return ResourceManager.GetString("SettingsManager_Dialog_ResetSettings_Title_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your settings have been updated successfully..
        /// </summary>
        public static string SettingsManager_Dialog_SettingsSaved_Message_Text {
            get {
                return ResourceManager.GetString("SettingsManager_Dialog_SettingsSaved_Message_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings Saved.
        /// </summary>
        public static string SettingsManager_Dialog_SettingsSaved_Title_Text {
            get {
                return ResourceManager.GetString("SettingsManager_Dialog_SettingsSaved_Title_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application Settings.
        /// </summary>
        public static string SettingsWindow_ApplicationSettings_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ApplicationSettings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application.
        /// </summary>
        public static string SettingsWindow_ApplicationTab_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ApplicationTab_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto-name Markers.
        /// </summary>
        public static string SettingsWindow_AutoNameMarkers_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_AutoNameMarkers_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically name new markers.
        /// </summary>
        public static string SettingsWindow_AutoNameMarkers_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_AutoNameMarkers_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatically save project.
        /// </summary>
        public static string SettingsWindow_AutoSaveProject_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_AutoSaveProject_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your project file will be automatically saved.
        /// </summary>
        public static string SettingsWindow_AutoSaveProject_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_AutoSaveProject_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Language.
        /// </summary>
        public static string SettingsWindow_ChangeLanguageDialogTitle_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ChangeLanguageDialogTitle_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The application will be restarted to apply your language change. Your unsaved changed will be lost..
        /// </summary>
        public static string SettingsWindow_ChangeLanguageMessage_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ChangeLanguageMessage_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string SettingsWindow_CloseButton_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_CloseButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create User Report Signature.
        /// </summary>
        public static string SettingsWindow_CreateReportSignature_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_CreateReportSignature_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Camera Color.
        /// </summary>
        public static string SettingsWindow_DefaultCameraColor_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultCameraColor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose new default camera color.
        /// </summary>
        public static string SettingsWindow_DefaultCameraColor_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultCameraColor_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Colors.
        /// </summary>
        public static string SettingsWindow_DefaultColors_Header {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultColors_Header", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Marker Color.
        /// </summary>
        public static string SettingsWindow_DefaultMarkerColor_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultMarkerColor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose new default marker color.
        /// </summary>
        public static string SettingsWindow_DefaultMarkerColor_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultMarkerColor_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Output Directory.
        /// </summary>
        public static string SettingsWindow_DefaultOutputDirectory_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultOutputDirectory_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type or drop the directory where output files will be saved.
        /// </summary>
        public static string SettingsWindow_DefaultOutputDirectory_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultOutputDirectory_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default File Name.
        /// </summary>
        public static string SettingsWindow_DefaultOutputFileName_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultOutputFileName_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type new name to use as default output file name in File Save As dialog.
        /// </summary>
        public static string SettingsWindow_DefaultOutputFileName_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultOutputFileName_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default Subclip Color.
        /// </summary>
        public static string SettingsWindow_DefaultSubclipColor_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultSubclipColor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose new default subclip color.
        /// </summary>
        public static string SettingsWindow_DefaultSubclipColor_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_DefaultSubclipColor_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General Settings.
        /// </summary>
        public static string SettingsWindow_GeneralSettings_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_GeneralSettings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignored File Extension.
        /// </summary>
        public static string SettingsWindow_IgnoredExtension_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_IgnoredExtension_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to(Default: &lt;empty&gt;). Use semicolon-delimited list (e.g. ini;vlcopts;bat).
        /// </summary>
        public static string SettingsWindow_IgnoredFiles_Help_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_IgnoredFiles_Help_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore These File Types.
        /// </summary>
        public static string SettingsWindow_IgnoredFiles_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_IgnoredFiles_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignored Files.
        /// </summary>
        public static string SettingsWindow_IgnoredFilesTab_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_IgnoredFilesTab_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Default: true). When checked, .
        /// </summary>
        public static string SettingsWindow_IgnoreEmptyFiles_Help_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_IgnoreEmptyFiles_Help_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore Empty (zero byte) Files.
        /// </summary>
        public static string SettingsWindow_IgnoreEmptyFiles_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_IgnoreEmptyFiles_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string SettingsWindow_Language_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_Language_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Default.
        /// </summary>
        public static string SettingsWindow_LanguageOption_DefaultLanguage_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_LanguageOption_DefaultLanguage_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outputs.
        /// </summary>
        public static string SettingsWindow_Outputs_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_Outputs_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Output.
        /// </summary>
        public static string SettingsWindow_OutputTab_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_OutputTab_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report Settings.
        /// </summary>
        public static string SettingsWindow_ReportSettings_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ReportSettings_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report.
        /// </summary>
        public static string SettingsWindow_ReportTab_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ReportTab_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RESTORE.
        /// </summary>
        public static string SettingsWindow_RestoreIgnoredExtension_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_RestoreIgnoredExtension_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto-Resume Playback.
        /// </summary>
        public static string SettingsWindow_ResumePlayback_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ResumePlayback_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to your last viewed location when opening a subclip.
        /// </summary>
        public static string SettingsWindow_ResumePlayback_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_ResumePlayback_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scratch File Location.
        /// </summary>
        public static string SettingsWindow_ScratchLocation_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_ScratchLocation_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Copy files opened into INPUT to this scratch location before opening into the app.
        /// </summary>
        public static string SettingsWindow_ScratchLocation_TooltipText {
            get {
                return ResourceManager.GetString("SettingsWindow_ScratchLocation_TooltipText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signature.
        /// </summary>
        public static string SettingsWindow_Signature_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_Signature_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to When Create User Report Signature is checked, a table of contents PDF reports that summarize bookmarks and markers are generated for most file types. However, reports for single frame image files or videos containing only one frame are not created. These files which contain only a single frame will be indicated in the report section the output files were associated with..
        /// </summary>
        public static string SettingsWindow_SignatureHelp_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_SignatureHelp_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ignore Small Files.
        /// </summary>
        public static string SettingsWindow_SmallFiles_Text {
            get {
                return ResourceManager.GetString("SettingsWindow_SmallFiles_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting From 1.
        /// </summary>
        public static string SettingsWindow_StartingFrame_FromOne {
            get {
                return ResourceManager.GetString("SettingsWindow_StartingFrame_FromOne", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting From 0.
        /// </summary>
        public static string SettingsWindow_StartingFrame_FromZero {
            get {
                return ResourceManager.GetString("SettingsWindow_StartingFrame_FromZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Most video api&apos;s start on frame zero, but INPUT pulls from c codebase, and starts on frame 1.
        /// </summary>
        public static string SettingsWindow_StartingFrame_HelpText {
            get {
                return ResourceManager.GetString("SettingsWindow_StartingFrame_HelpText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Starting Frame.
        /// </summary>
        public static string SettingsWindow_StartingFrame_Label {
            get {
                return ResourceManager.GetString("SettingsWindow_StartingFrame_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create User Report Signature is checked.
        /// </summary>
        public static string Signature_Checkbox_Help_ToolTip {
            get {
                return ResourceManager.GetString("Signature_Checkbox_Help_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports for single frame images and or videos containing only a single frame are omitted from the Table of Contents report. Reports are still generated, and are included with the rest of the project..
        /// </summary>
        public static string Signature_SinglePage_Message {
            get {
                return ResourceManager.GetString("Signature_SinglePage_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reports for Single Frame Images or Single Frame Videos.
        /// </summary>
        public static string Signature_SinglePage_Title {
            get {
                return ResourceManager.GetString("Signature_SinglePage_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size.
        /// </summary>
        public static string Size_Text {
            get {
                return ResourceManager.GetString("Size_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string SizeSetting_Height_Text {
            get {
                return ResourceManager.GetString("SizeSetting_Height_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Maintain Aspect Ratio.
        /// </summary>
        public static string SizeSetting_MaintainAspectRatio_Text {
            get {
                return ResourceManager.GetString("SizeSetting_MaintainAspectRatio_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to If checked, reduce the size of your video proportionally..
        /// </summary>
        public static string SizeSetting_MaintainAspectRatio_ToolTip {
            get {
                return ResourceManager.GetString("SizeSetting_MaintainAspectRatio_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preset Sizes.
        /// </summary>
        public static string SizeSetting_PresetSizes_Text {
            get {
                return ResourceManager.GetString("SizeSetting_PresetSizes_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string SizeSetting_Width_Text {
            get {
                return ResourceManager.GetString("SizeSetting_Width_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner # 1 Setting.
        /// </summary>
        public static string SizeSetting_X1_Text {
            get {
                return ResourceManager.GetString("SizeSetting_X1_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner # 2 Setting.
        /// </summary>
        public static string SizeSetting_X2_Text {
            get {
                return ResourceManager.GetString("SizeSetting_X2_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner # 3 Setting.
        /// </summary>
        public static string SizeSetting_X3_Text {
            get {
                return ResourceManager.GetString("SizeSetting_X3_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Corner # 4 Setting.
        /// </summary>
        public static string SizeSetting_X4_Text {
            get {
                return ResourceManager.GetString("SizeSetting_X4_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file is not in a supported format, can only open XLSX files, not XLS file types..
        /// </summary>
        public static string SpreadsheetViewer_UnknownError {
            get {
                return ResourceManager.GetString("SpreadsheetViewer_UnknownError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shakiness Range.
        /// </summary>
        public static string Stabilize_HowToUse_ShakinessRange_Text {
            get {
                return ResourceManager.GetString("Stabilize_HowToUse_ShakinessRange_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smoothing Range.
        /// </summary>
        public static string Stabilize_HowToUse_SmoothingRange_Text {
            get {
                return ResourceManager.GetString("Stabilize_HowToUse_SmoothingRange_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shakiness Range: .
        /// </summary>
        public static string Stabilize_ShakinessRange_Text {
            get {
                return ResourceManager.GetString("Stabilize_ShakinessRange_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smoothing Range: .
        /// </summary>
        public static string Stabilize_SmoothingRange_Text {
            get {
                return ResourceManager.GetString("Stabilize_SmoothingRange_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Audio Stream &lt;{0}&gt;.
        /// </summary>
        public static string StreamInputNode_audioStream_Text {
            get {
                return ResourceManager.GetString("StreamInputNode_audioStream_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No subtitles available.
        /// </summary>
        public static string StreamInputNode_subtitleStream_Text {
            get {
                return ResourceManager.GetString("StreamInputNode_subtitleStream_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Video Stream &lt;{0}&gt;.
        /// </summary>
        public static string StreamInputNode_videoStream_Text {
            get {
                return ResourceManager.GetString("StreamInputNode_videoStream_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go To Parent File.
        /// </summary>
        public static string Subclip_Go_To_Parent_File {
            get {
                return ResourceManager.GetString("Subclip_Go_To_Parent_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thank you for reporting a bug or suggesting a feature. The perceived faster way is to scroll to the bottom of this page and use our 24/7 chat support link. But if your issue is not urgent, you can submit your files or a description of the bug or feature through email.
        ///
        ///To include files with this report, click the &quot;Generate Error Report&quot; button. Some users have reported antivirus or firewall issues with zipping files locally, so consider setting up an exclusion if you are facing problems uploading..
        /// </summary>
        public static string SubmitFeedback_Dialog_Body_Text {
            get {
                return ResourceManager.GetString("SubmitFeedback_Dialog_Body_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Generate Error Report.
        /// </summary>
        public static string SubmitFeedback_Dialog_GenerateErrorReportButton_Text {
            get {
                return ResourceManager.GetString("SubmitFeedback_Dialog_GenerateErrorReportButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Submit Feedback.
        /// </summary>
        public static string SubmitFeedback_Dialog_Title_Text {
            get {
                return ResourceManager.GetString("SubmitFeedback_Dialog_Title_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please describe the error you&apos;re facing or the feature you&apos;d like to suggest..
        /// </summary>
        public static string SubmitFeedback_EmaiBody_Text {
            get {
                return ResourceManager.GetString("SubmitFeedback_EmaiBody_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Emailing support will open in your default browser after selecting submit. Add any attachments before submitting.
        /// </summary>
        public static string SubmitFeedback_EmailDisclaimer_Text {
            get {
                return ResourceManager.GetString("SubmitFeedback_EmailDisclaimer_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bug Report | Feature Request.
        /// </summary>
        public static string SubmitFeedback_EmaiTitle_Text {
            get {
                return ResourceManager.GetString("SubmitFeedback_EmaiTitle_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact Support at the support site.
        /// </summary>
        public static string SubmitFeedback_ErrorDialog_Message_Text {
            get {
                return ResourceManager.GetString("SubmitFeedback_ErrorDialog_Message_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add the case or occurrence number to the start of the report, and add page numbers to the lower-right corner of each page..
        /// </summary>
        public static string TableOfContents_CaseName_Help_ToolTip {
            get {
                return ResourceManager.GetString("TableOfContents_CaseName_Help_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add the title of who created this report to the title page of the report. Include your section, group, and division names for a link to clickable content that will open a contact form in your default browser whenever the report PDF is opened..
        /// </summary>
        public static string TableOfContents_CreatedBy_Help_ToolTip {
            get {
                return ResourceManager.GetString("TableOfContents_CreatedBy_Help_ToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template #{0}.
        /// </summary>
        public static string Template_ExampleTemplatePrefix_StringFormat_Text {
            get {
                return ResourceManager.GetString("Template_ExampleTemplatePrefix_StringFormat_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BOLO {1}.
        /// </summary>
        public static string Template_ExampleTemplates_Bolo_PD_StringFormat_Text {
            get {
                return ResourceManager.GetString("Template_ExampleTemplates_Bolo_PD_StringFormat_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Template #{0} of 20 to either share with new users, or to open, modify, and click save to create a personal template..
        /// </summary>
        public static string Template_ExampleTemplates_Bolo_StringFormat_Text {
            get {
                return ResourceManager.GetString("Template_ExampleTemplates_Bolo_StringFormat_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FVA Report {1}.
        /// </summary>
        public static string Template_ExampleTemplates_FvaReport_StringFormat_Text {
            get {
                return ResourceManager.GetString("Template_ExampleTemplates_FvaReport_StringFormat_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing Person {1}.
        /// </summary>
        public static string Template_ExampleTemplates_MissingPerson_StringFormat_Text {
            get {
                return ResourceManager.GetString("Template_ExampleTemplates_MissingPerson_StringFormat_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person of Interest {1}.
        /// </summary>
        public static string Template_ExampleTemplates_PersonOfInterest_StringFormat_Text {
            get {
                return ResourceManager.GetString("Template_ExampleTemplates_PersonOfInterest_StringFormat_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save template!
        ///
        ///New template must be saved to the application's Templates folder under AppData\Roaming..
        /// </summary>
        public static string Template_SaveError_Dialog_Message_Text {
            get {
                return ResourceManager.GetString("Template_SaveError_Dialog_Message_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save template error.
        /// </summary>
        public static string Template_SaveError_Dialog_Title_Text {
            get {
                return ResourceManager.GetString("Template_SaveError_Dialog_Title_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to INPUT - Terms and Conditions.
        /// </summary>
        public static string TermsAndConditions_DialogTitle {
            get {
                return ResourceManager.GetString("TermsAndConditions_DialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I consent to the use of my telemetry and accept the license..
        /// </summary>
        public static string TermsAndConditions_EnableTelemetryConsent {
            get {
                return ResourceManager.GetString("TermsAndConditions_EnableTelemetryConsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select your region. Where is your agency located?.
        /// </summary>
        public static string TermsAndConditions_RegionSelectorLabel {
            get {
                return ResourceManager.GetString("TermsAndConditions_RegionSelectorLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear Text.
        /// </summary>
        public static string TextBox_Clear {
            get {
                return ResourceManager.GetString("TextBox_Clear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Counter.
        /// </summary>
        public static string Tokenized_Counter_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_Counter_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Counter}.
        /// </summary>
        public static string Tokenized_Counter_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_Counter_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Date Time.
        /// </summary>
        public static string Tokenized_CurrentDateTime_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_CurrentDateTime_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {CurrentDateTime}.
        /// </summary>
        public static string Tokenized_CurrentDateTime_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_CurrentDateTime_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Date/Time.
        /// </summary>
        public static string Tokenized_FileDateTime_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_FileDateTime_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {FileDateTime}.
        /// </summary>
        public static string Tokenized_FileDateTime_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_FileDateTime_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frame Number.
        /// </summary>
        public static string Tokenized_FrameNumber_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_FrameNumber_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {CurrentFrame}.
        /// </summary>
        public static string Tokenized_FrameNumber_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_FrameNumber_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input File Name.
        /// </summary>
        public static string Tokenized_InputFileName_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_InputFileName_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {InputFileName}.
        /// </summary>
        public static string Tokenized_InputFileName_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_InputFileName_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Original File Extension.
        /// </summary>
        public static string Tokenized_OriginalFileExtension_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_OriginalFileExtension_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {OriginalFileExtension}.
        /// </summary>
        public static string Tokenized_OriginalFileExtension_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_OriginalFileExtension_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture Type.
        /// </summary>
        public static string Tokenized_PictureType_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_PictureType_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {PictureType}.
        /// </summary>
        public static string Tokenized_PictureType_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_PictureType_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Running Time.
        /// </summary>
        public static string Tokenized_RunningTime_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_RunningTime_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {RunningTimeOfVideo}.
        /// </summary>
        public static string Tokenized_RunningTime_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_RunningTime_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stream Name.
        /// </summary>
        public static string Tokenized_StreamName_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_StreamName_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {OutputStreamName}.
        /// </summary>
        public static string Tokenized_StreamName_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_StreamName_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timestamp.
        /// </summary>
        public static string Tokenized_Timestamp_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_Timestamp_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {Timestamp}.
        /// </summary>
        public static string Tokenized_Timestamp_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_Timestamp_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string Tokenized_Type_HeaderText {
            get {
                return ResourceManager.GetString("Tokenized_Type_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {ImageType}.
        /// </summary>
        public static string Tokenized_Type_TokenText {
            get {
                return ResourceManager.GetString("Tokenized_Type_TokenText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Match Overlay.
        /// </summary>
        public static string ToolsTab_CameraMatchOverlay_Text {
            get {
                return ResourceManager.GetString("ToolsTab_CameraMatchOverlay_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate Detection.
        /// </summary>
        public static string ToolsTab_DuplicateDetection_Text {
            get {
                return ResourceManager.GetString("ToolsTab_DuplicateDetection_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Macroblock Analysis.
        /// </summary>
        public static string ToolsTab_MacroblockAnalysis_Text {
            get {
                return ResourceManager.GetString("ToolsTab_MacroblockAnalysis_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Narrative Report.
        /// </summary>
        public static string ToolsTab_NarrativeReport_Text {
            get {
                return ResourceManager.GetString("ToolsTab_NarrativeReport_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VFR Lightboard Calculator.
        /// </summary>
        public static string ToolsTab_VfrLightboardCalculator_Text {
            get {
                return ResourceManager.GetString("ToolsTab_VfrLightboardCalculator_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No transcript available.
        /// </summary>
        public static string TranscriptFlyout_NoTranscriptAvailable {
            get {
                return ResourceManager.GetString("TranscriptFlyout_NoTranscriptAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search transcript....
        /// </summary>
        public static string TranscriptFlyout_SearchBarHint {
            get {
                return ResourceManager.GetString("TranscriptFlyout_SearchBarHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transparent.
        /// </summary>
        public static string Transparent_Text {
            get {
                return ResourceManager.GetString("Transparent_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to False.
        /// </summary>
        public static string Unchecked {
            get {
                return ResourceManager.GetString("Unchecked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feet.
        /// </summary>
        public static string Units_Feet_Text {
            get {
                return ResourceManager.GetString("Units_Feet_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inches.
        /// </summary>
        public static string Units_Inches_Text {
            get {
                return ResourceManager.GetString("Units_Inches_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Meters.
        /// </summary>
        public static string Units_Meters_Text {
            get {
                return ResourceManager.GetString("Units_Meters_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Log in to Norderio to retrieve your settings and templates..
        /// </summary>
        public static string UniversalAuthLoginDialog_DialogContent_Text {
            get {
                return ResourceManager.GetString("UniversalAuthLoginDialog_DialogContent_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log into Norderio.
        /// </summary>
        public static string UniversalAuthLoginDialog_DialogTitle_Text {
            get {
                return ResourceManager.GetString("UniversalAuthLoginDialog_DialogTitle_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///            INPUT uses Norderio cloud services for device sign-in. Select <b>Sign in with Norderio accounts</b> to open your browser, sign in to Norderio, and approve access on this device.
        ///
        ///For admin setup details, see <a href="https://technology-marketplace.norderio.com/solutions/input">Norderio partner guidance</a>.
        ///        .
        /// </summary>
        public static string UniversalAuthLoginDialog_HelpDescription_Text {
            get {
                return ResourceManager.GetString("UniversalAuthLoginDialog_HelpDescription_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 
        ///            You are not signed into your Norderio account. Please click the &lt;b&gt;Log In&lt;/b&gt; button to log into your Norderio account..
        /// </summary>
        public static string UniversalLoginPrompt_DialogContent_Text {
            get {
                return ResourceManager.GetString("UniversalLoginPrompt_DialogContent_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancelled.
        /// </summary>
        public static string UploadEvidence_Cancelled {
            get {
                return ResourceManager.GetString("UploadEvidence_Cancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed!.
        /// </summary>
        public static string UploadEvidence_Failure {
            get {
                return ResourceManager.GetString("UploadEvidence_Failure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Processing....
        /// </summary>
        public static string UploadEvidence_Processing {
            get {
                return ResourceManager.GetString("UploadEvidence_Processing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success!.
        /// </summary>
        public static string UploadEvidence_Success {
            get {
                return ResourceManager.GetString("UploadEvidence_Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is required..
        /// </summary>
        public static string Validation_RequiredFields {
            get {
                return ResourceManager.GetString("Validation_RequiredFields", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error saving file.
        /// </summary>
        public static string Vfr_ExcelCSV_ExportFail_Title {
            get {
                return ResourceManager.GetString("Vfr_ExcelCSV_ExportFail_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error saving XLSX report.
        /// </summary>
        public static string Vfr_ExcelExport_Fail_Title {
            get {
                return ResourceManager.GetString("Vfr_ExcelExport_Fail_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error generating interval report..
        /// </summary>
        public static string Vfr_IntervalReport_Error_Message {
            get {
                return ResourceManager.GetString("Vfr_IntervalReport_Error_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interval Report.
        /// </summary>
        public static string Vfr_IntervalReport_Error_Title {
            get {
                return ResourceManager.GetString("Vfr_IntervalReport_Error_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not process VFR file..
        /// </summary>
        public static string Vfr_LoadFile_Dialog_Message_Text {
            get {
                return ResourceManager.GetString("Vfr_LoadFile_Dialog_Message_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not process VFR file..
        /// </summary>
        public static string Vfr_LoadFile_Dialog_Title_Text {
            get {
                return ResourceManager.GetString("Vfr_LoadFile_Dialog_Title_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error saving PDF report.
        /// </summary>
        public static string Vfr_PDF_Report_Fail_Title {
            get {
                return ResourceManager.GetString("Vfr_PDF_Report_Fail_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align Images.
        /// </summary>
        public static string VfrLightboard_AlignImages_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_AlignImages_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use ORB to calculate movement, viewing angle, and speed between frames.
        ///If unselected, use approximate average physical pixel estimate..
        /// </summary>
        public static string VfrLightboard_AlignImagesTooltip_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_AlignImagesTooltip_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Direction:.
        /// </summary>
        public static string VfrLightboard_CameraDirection_PickerLabel_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_CameraDirection_PickerLabel_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available Frames And Seconds: {0} frames, {1}.
        /// </summary>
        public static string VfrLightboard_ConfirmLights_AvailableFrames {
            get {
                return ResourceManager.GetString("VfrLightboard_ConfirmLights_AvailableFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sampled Frames: {0} frames, {1} milliseconds.
        /// </summary>
        public static string VfrLightboard_ConfirmLights_SampledFrames {
            get {
                return ResourceManager.GetString("VfrLightboard_ConfirmLights_SampledFrames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm Line &apos;Ticks&apos;.
        /// </summary>
        public static string VfrLightboard_ConfirmLights_Title {
            get {
                return ResourceManager.GetString("VfrLightboard_ConfirmLights_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Consecutive Invalid Frames.
        /// </summary>
        public static string VfrLightboard_ConsecutiveInvalidFrames_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_ConsecutiveInvalidFrames_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actions ⭣.
        /// </summary>
        public static string VfrLightboard_DropdownContent_Actions_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_DropdownContent_Actions_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load VFR Project File And Video.
        /// </summary>
        public static string VfrLightboard_DropdownItem_LoadProjectFileButton_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_DropdownItem_LoadProjectFileButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New VFR Project File.
        /// </summary>
        public static string VfrLightboard_DropdownItem_NewProjectFileButton_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_DropdownItem_NewProjectFileButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not process the video.
        ///
        ///Acceptable video types are variable frame rate of mp4s, mkvs, and .h264 and .h265 video bytestreams..
        /// </summary>
        public static string VfrLightboard_ErrorDialog_CannotProcessFile_Message_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_ErrorDialog_CannotProcessFile_Message_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to process VFR file.
        /// </summary>
        public static string VfrLightboard_ErrorDialog_CannotProcessFile_Title_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_ErrorDialog_CannotProcessFile_Title_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to VFR Excel Report {0} {1}.
        /// </summary>
        public static string VfrLightboard_Excel_HistoryMessageDescription {
            get {
                return ResourceManager.GetString("VfrLightboard_Excel_HistoryMessageDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save As XLSX.
        /// </summary>
        public static string VfrLightboard_ExcelExport_SaveButton_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_ExcelExport_SaveButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saves a spreadsheet, which holds data generated on each timed interval. All timed intervals up to device capacity, no more than 20000 intervals..
        /// </summary>
        public static string VfrLightboard_ExcelExport_SaveReportHelp_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_ExcelExport_SaveReportHelp_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Lightboard VFR Spreadsheet.
        /// </summary>
        public static string VfrLightboard_HistoryMessageName {
            get {
                return ResourceManager.GetString("VfrLightboard_HistoryMessageName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to How To.
        /// </summary>
        public static string VfrLightboard_HowToButton_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_HowToButton_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Milliseconds.
        /// </summary>
        public static string VfrLightboard_Interval_Milliseconds {
            get {
                return ResourceManager.GetString("VfrLightboard_Interval_Milliseconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Frames.
        /// </summary>
        public static string VfrLightboard_InvalidFrames_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_InvalidFrames_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number of invalid frames discovered..
        /// </summary>
        public static string VfrLightboard_InvalidFrames_ToolTip_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_InvalidFrames_ToolTip_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error loading project file.
        /// </summary>
        public static string VfrLightboard_LoadProjectFailed_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_LoadProjectFailed_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Project Failed.
        /// </summary>
        public static string VfrLightboard_LoadProjectFailed_Title {
            get {
                return ResourceManager.GetString("VfrLightboard_LoadProjectFailed_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Microsoft excel reports can only be generated from a VFR file..
        /// </summary>
        public static string VfrLightboard_LoadVideo_Help_Text {
            get {
                return ResourceManager.GetString("VfrLightboard_LoadVideo_Help_Text", resourceCulture);
            }
        }
    }
}
