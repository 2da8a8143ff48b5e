namespace INPUT.Lib.Properties {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class LibResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LibResources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("INPUT.Lib.Properties.LibResources", typeof(LibResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AceFormatMessage_AudioProvideSample_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_AudioProvideSample_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_BetaSolution_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_BetaSolution_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_HikVision_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_HikVision_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_Honeywell_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_Honeywell_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_Intellex_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_Intellex_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_JpegJfif_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_JpegJfif_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_NoMultiMedia_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_NoMultiMedia_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_UnderDevelopment_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_UnderDevelopment_Text", resourceCulture);
            }
        }
        
        public static string AceFormatMessage_WorkAround_Text {
            get {
                return ResourceManager.GetString("AceFormatMessage_WorkAround_Text", resourceCulture);
            }
        }
        
        public static string AudioVisualization_Spectrum_Text {
            get {
                return ResourceManager.GetString("AudioVisualization_Spectrum_Text", resourceCulture);
            }
        }
        
        public static string AudioVisualization_Waves_Text {
            get {
                return ResourceManager.GetString("AudioVisualization_Waves_Text", resourceCulture);
            }
        }
        
        public static string ColorMode_BlackAndWhite_Enum_Text {
            get {
                return ResourceManager.GetString("ColorMode_BlackAndWhite_Enum_Text", resourceCulture);
            }
        }
        
        public static string ColorMode_Colorized_Enum_Text {
            get {
                return ResourceManager.GetString("ColorMode_Colorized_Enum_Text", resourceCulture);
            }
        }
        
        public static string DeinterlaceOptions_Default_Enum_Text {
            get {
                return ResourceManager.GetString("DeinterlaceOptions_Default_Enum_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_AudioVideoMismatch_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_AudioVideoMismatch_Message_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_AudioVideoMismatch_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_AudioVideoMismatch_Suggestion_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_AudioVideoMismatch_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_AudioVideoMismatch_Title_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_CanvasEditorDimensions_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_CanvasEditorDimensions_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_CanvasEditorDimensions_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_CanvasEditorDimensions_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_CanvasEditorDimensions_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_CanvasEditorDimensions_Title_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_ConcatenatePixelSize_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_ConcatenatePixelSize_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_ConcatenatePixelSize_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_ConcatenatePixelSize_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_ConcatenatePixelSize_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_ConcatenatePixelSize_Title_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_DefaultMatchedError_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_DefaultMatchedError_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_ErrorFormat_StringFormat_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_ErrorFormat_StringFormat_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_H264Encoding_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_H264Encoding_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_H264Encoding_Suggestion1_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_H264Encoding_Suggestion1_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_H264Encoding_Suggestion2_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_H264Encoding_Suggestion2_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_H264Encoding_Suggestion3_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_H264Encoding_Suggestion3_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_H264Encoding_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_H264Encoding_Title_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_IncompatibleOutputFormat_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_IncompatibleOutputFormat_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_IncompatibleOutputFormat_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_IncompatibleOutputFormat_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_IncompatibleOutputFormat_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_IncompatibleOutputFormat_Title_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_Message_StringFormat_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_Message_StringFormat_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_NoOutputFile_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoOutputFile_Message_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_NoOutputFile_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoOutputFile_Suggestion_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_NoOutputFile_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoOutputFile_Title_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_NoSpace_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoSpace_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_NoSpace_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoSpace_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_NoSpace_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoSpace_Title_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_NoVideoOutput_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoVideoOutput_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_NoVideoOutput_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoVideoOutput_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_NoVideoOutput_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_NoVideoOutput_Title_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_OutputFileInUse_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_OutputFileInUse_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_OutputFileInUse_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_OutputFileInUse_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_OutputFileInUse_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_OutputFileInUse_Title_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_PixelDimensionsBitRate_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_PixelDimensionsBitRate_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_PixelDimensionsBitRate_Suggestion1_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_PixelDimensionsBitRate_Suggestion1_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_PixelDimensionsBitRate_Suggestion2_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_PixelDimensionsBitRate_Suggestion2_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_PixelDimensionsBitRate_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_PixelDimensionsBitRate_Title_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_SameAsInput_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_SameAsInput_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_SameAsInput_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_SameAsInput_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_SameAsInput_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_SameAsInput_Title_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_Title_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_VariableSampleAspectRatios_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_VariableSampleAspectRatios_Message_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_VariableSampleAspectRatios_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_VariableSampleAspectRatios_Suggestion_Text", resourceCulture);
            }
        }
        
        public static string FfmpegExecutionStep_Error_VariableSampleAspectRatios_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_VariableSampleAspectRatios_Title_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_VideoRotationMetadata_Message_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_VideoRotationMetadata_Message_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_VideoRotationMetadata_Suggestion_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_VideoRotationMetadata_Suggestion_Text", resourceCulture);
            }
        }

        public static string FfmpegExecutionStep_Error_VideoRotationMetadata_Title_Text {
            get {
                return ResourceManager.GetString("FfmpegExecutionStep_Error_VideoRotationMetadata_Title_Text", resourceCulture);
            }
        }
        
        public static string FileLoader_ProcessedItemsGroupName_Text {
            get {
                return ResourceManager.GetString("FileLoader_ProcessedItemsGroupName_Text", resourceCulture);
            }
        }
        
        public static string ForceInputCodec_Auto_Text {
            get {
                return ResourceManager.GetString("ForceInputCodec_Auto_Text", resourceCulture);
            }
        }
        
        public static string ForceInputCodec_DirectShow_Text {
            get {
                return ResourceManager.GetString("ForceInputCodec_DirectShow_Text", resourceCulture);
            }
        }
        
        public static string ForceInputCodec_Preprocess_Text {
            get {
                return ResourceManager.GetString("ForceInputCodec_Preprocess_Text", resourceCulture);
            }
        }
        
        public static string ForceInputCodec_Transcode_Text {
            get {
                return ResourceManager.GetString("ForceInputCodec_Transcode_Text", resourceCulture);
            }
        }
        
        public static string InterpolationMethod_Bicubic_Enum_Text {
            get {
                return ResourceManager.GetString("InterpolationMethod_Bicubic_Enum_Text", resourceCulture);
            }
        }
        
        public static string InterpolationMethod_Bilinear_Enum_Text {
            get {
                return ResourceManager.GetString("InterpolationMethod_Bilinear_Enum_Text", resourceCulture);
            }
        }
        
        public static string InterpolationMethod_NearestNeighbor_Enum_Text {
            get {
                return ResourceManager.GetString("InterpolationMethod_NearestNeighbor_Enum_Text", resourceCulture);
            }
        }
        
        public static string InterrogateTab_Error_FailedToLoad_Text {
            get {
                return ResourceManager.GetString("InterrogateTab_Error_FailedToLoad_Text", resourceCulture);
            }
        }
        
        public static string InterrogateTab_Error_NoVideoMetadata_Suggestion1_Text {
            get {
                return ResourceManager.GetString("InterrogateTab_Error_NoVideoMetadata_Suggestion1_Text", resourceCulture);
            }
        }
        
        public static string InterrogateTab_Error_NoVideoMetadata_Text {
            get {
                return ResourceManager.GetString("InterrogateTab_Error_NoVideoMetadata_Text", resourceCulture);
            }
        }

        public static string PixelFormat_SameAsInput_Text {
            get {
                return ResourceManager.GetString("PixelFormat_SameAsInput_Text", resourceCulture);
            }
        }

        public static string RunProcessExecution_Error_Default_Title_Text {
            get {
                return ResourceManager.GetString("RunProcessExecution_Error_Default_Title_Text", resourceCulture);
            }
        }
        
        public static string RunProcessExecution_Error_ExecutingWorkflow_Message_Text {
            get {
                return ResourceManager.GetString("RunProcessExecution_Error_ExecutingWorkflow_Message_Text", resourceCulture);
            }
        }
        
        public static string RunProcessExecution_Error_TooManyCharacters_Description_Text {
            get {
                return ResourceManager.GetString("RunProcessExecution_Error_TooManyCharacters_Description_Text", resourceCulture);
            }
        }
        
        public static string RunProcessExecution_Error_TooManyCharacters_SuggestedSolution1_Text {
            get {
                return ResourceManager.GetString("RunProcessExecution_Error_TooManyCharacters_SuggestedSolution1_Text", resourceCulture);
            }
        }
        
        public static string RunProcessExecution_Error_TooManyCharacters_SuggestedSolution2_Text {
            get {
                return ResourceManager.GetString("RunProcessExecution_Error_TooManyCharacters_SuggestedSolution2_Text", resourceCulture);
            }
        }
        
        public static string RunProcessExecution_Error_TooManyCharacters_Title_Text {
            get {
                return ResourceManager.GetString("RunProcessExecution_Error_TooManyCharacters_Title_Text", resourceCulture);
            }
        }

        public static string SelectFrameType_AllFrames_Enum_Text {
            get {
                return ResourceManager.GetString("SelectFrameType_AllFrames_Enum_Text", resourceCulture);
            }
        }

        public static string SelectFrameType_BFrames_Enum_Text {
            get {
                return ResourceManager.GetString("SelectFrameType_BFrames_Enum_Text", resourceCulture);
            }
        }

        public static string SelectFrameType_IFrames_Enum_Text {
            get {
                return ResourceManager.GetString("SelectFrameType_IFrames_Enum_Text", resourceCulture);
            }
        }

        public static string SelectFrameType_PFrames_Enum_Text {
            get {
                return ResourceManager.GetString("SelectFrameType_PFrames_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_BottomCenter_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_BottomCenter_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_BottomLeft_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_BottomLeft_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_BottomRight_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_BottomRight_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_MiddleCenter_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_MiddleCenter_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_MiddleLeft_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_MiddleLeft_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_MiddleRight_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_MiddleRight_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_TopCenter_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_TopCenter_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_TopLeft_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_TopLeft_Enum_Text", resourceCulture);
            }
        }
        
        public static string SubtitleAlignment_TopRight_Enum_Text {
            get {
                return ResourceManager.GetString("SubtitleAlignment_TopRight_Enum_Text", resourceCulture);
            }
        }
        
        public static string TranscodeAudio_RemoveAudio_Text {
            get {
                return ResourceManager.GetString("TranscodeAudio_RemoveAudio_Text", resourceCulture);
            }
        }
        
        public static string TranscodeAudio_SameAsInput_Text {
            get {
                return ResourceManager.GetString("TranscodeAudio_SameAsInput_Text", resourceCulture);
            }
        }
        
        public static string TranscodeAudio_Uncompressed_Text {
            get {
                return ResourceManager.GetString("TranscodeAudio_Uncompressed_Text", resourceCulture);
            }
        }
        
        public static string TranscodeVideo_MotionJpeg_Text {
            get {
                return ResourceManager.GetString("TranscodeVideo_MotionJpeg_Text", resourceCulture);
            }
        }
        
        public static string TranscodeVideo_RemoveVideo_Text {
            get {
                return ResourceManager.GetString("TranscodeVideo_RemoveVideo_Text", resourceCulture);
            }
        }
        
        public static string TranscodeVideo_SameAsInput_Text {
            get {
                return ResourceManager.GetString("TranscodeVideo_SameAsInput_Text", resourceCulture);
            }
        }
        
        public static string TranscodeVideo_Uncompressed_Text {
            get {
                return ResourceManager.GetString("TranscodeVideo_Uncompressed_Text", resourceCulture);
            }
        }
    }
}
