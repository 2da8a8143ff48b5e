namespace INPUT.Properties {
    public partial class Resources {
        
        public static string NarrativeReport_Design_LinkToPrevious_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124385), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Design_LinkToPrevious_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(123952), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Design_Navigation_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124029), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Design_Options_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124051), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Design_Position_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124068), resourceCulture);
            }
        }
        
        public static string NarrativeReport_DisplayFormattingSymbols_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124152), resourceCulture);
            }
        }
        
        public static string NarrativeReport_DisplayFormattingSymbols_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124676), resourceCulture);
            }
        }
        
        public static string NarrativeReport_EditImage_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124754), resourceCulture);
            }
        }
        
        public static string NarrativeReport_EditingProofing_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124787), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Ellipse_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124807), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Error_Dialog_InvalidImage_Message_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124842), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Error_Dialog_InvalidImage_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124915), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Error_Dialog_MultipleImageDrop_Message_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124478), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Error_Dialog_MultipleImageDrop_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124482), resourceCulture);
            }
        }
        
        public static string NarrativeReport_ExportPdf_Group_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124548), resourceCulture);
            }
        }
        
        public static string NarrativeReport_ExportPdf_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124632), resourceCulture);
            }
        }
        
        public static string NarrativeReport_File_ButtonContent_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124662), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FillColor_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125198), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FillColor_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125221), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FindReplace_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125250), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FindReplace_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125341), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FindReplace_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125370), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FirstColumn_Checkbox_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125389), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FirstColumn_ToolTip_Description_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125408), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FirstColumn_ToolTip_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(124975), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Font_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125052), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FontColor_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125086), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FontColor_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125109), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FontFamily_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125138), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FontSize_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125162), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FontSize_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125702), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Footer_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125788), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Footer_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125760), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Footer_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125794), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FormatArrow_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125886), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FormatArrowColor_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125910), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FormatArrowSize_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125925), resourceCulture);
            }
        }
        
        public static string NarrativeReport_FormatShape_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125496), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GeneratePdf_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125520), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GeneratingPdf_Cancel_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125544), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GeneratingPdf_Failed_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125570), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GeneratingPdf_Success_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125652), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GeneratingPdf_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125673), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GeneratingThumbnails_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126218), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Group_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126300), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Group_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126273), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Group_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126304), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Grouping_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126397), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Grouping_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126424), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GrowFont_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126454), resourceCulture);
            }
        }
        
        public static string NarrativeReport_GrowFont_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125970), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(125992), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Header_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126028), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Header_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126062), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HeaderFooter_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126090), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HeaderRow_Checkbox_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126173), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HeaderRow_ToolTip_Description_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126198), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HeaderRow_ToolTip_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126723), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HighlightColor_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126806), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HighlightColor_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126824), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HightlightColor_NoColor_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126908), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HistoryEventDescription {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126931), resourceCulture);
            }
        }
        
        public static string NarrativeReport_HistoryEventName {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126955), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Home_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126474), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Hyperlink_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126501), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Hyperlink_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126538), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Hyperlink_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126561), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Illustrations_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126654), resourceCulture);
            }
        }
        
        public static string NarrativeReport_ImageSize_Default_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126672), resourceCulture);
            }
        }
        
        public static string NarrativeReport_ImageSize_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(126697), resourceCulture);
            }
        }
        
        public static string NarrativeReport_ImageSize_Smaller_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135431), resourceCulture);
            }
        }
        
        public static string NarrativeReport_IncreaseFontSize_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135516), resourceCulture);
            }
        }
        
        public static string NarrativeReport_IncreaseFontSize_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135536), resourceCulture);
            }
        }
        
        public static string NarrativeReport_IncreaseIndent_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135558), resourceCulture);
            }
        }
        
        public static string NarrativeReport_IncreaseIndent_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135640), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Insert_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135660), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertCaption_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135177), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertCaption_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135210), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertCaption_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135293), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertComment_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135318), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertComment_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135347), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertComment_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135370), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertDateTime_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135967), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertDateTime_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135995), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertDateTime_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136013), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertPageNumber_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136033), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertPageNumber_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136127), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertPageNumber_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136147), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertPicture_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136161), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertPicture_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135682), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertPicture_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135765), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertShape_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135790), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertShapes_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135815), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertSymbol_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135902), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertSymbol_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(135928), resourceCulture);
            }
        }
        
        public static string NarrativeReport_InsertSymbol_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136464), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Italic_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136490), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Italic_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136516), resourceCulture);
            }
        }
        
        public static string NarrativeReport_JustifyText_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136544), resourceCulture);
            }
        }
        
        public static string NarrativeReport_JustifyText_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136579), resourceCulture);
            }
        }
        
        public static string NarrativeReport_JustifyText_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136664), resourceCulture);
            }
        }
        
        public static string NarrativeReport_LastColumn_Checkbox_Content {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136691), resourceCulture);
            }
        }
        
        public static string NarrativeReport_LastColumn_ToolTip_Description_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136199), resourceCulture);
            }
        }
        
        public static string NarrativeReport_LastColumn_ToolTip_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136275), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignBottomCenter_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136289), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignBottomCenter_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136365), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignBottomLeft_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136443), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignBottomLeft_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136965), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignBottomRight_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137041), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignBottomRight_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137058), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignCenter_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137129), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignCenter_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137215), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignCenterLeft_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136719), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignCenterLeft_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136793), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignCenterRight_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136805), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignCenterRight_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136886), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Alignment_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(136957), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignTopCenter_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137488), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignTopCenter_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137507), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignTopLeft_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137580), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignTopLeft_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137661), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignTopRight_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137676), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AlignTopRight_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137244), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Autofit_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137262), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Autofit_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137290), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Autofit_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137372), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AutofitType_Autofit_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137392), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_AutofitType_Fixed_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137408), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Columns_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138006), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Data_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138027), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_DeleteColumn_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138051), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_DeleteColumn_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138138), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_DeleteColumn_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138155), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_DeleteRow_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138234), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_DeleteRow_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137744), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_DeleteRow_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137764), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137850), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumn_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137879), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumn_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137902), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumn_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(137983), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumnLeft_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138510), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumnLeft_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138589), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumnLeft_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138606), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumnRight_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138677), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumnRight_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138699), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertColumnRight_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138263), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRow_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138333), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRow_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138363), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRow_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138383), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRowsAbove_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138461), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRowsAbove_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138481), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRowsAbove_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(139011), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRowsBelow_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(139087), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRowsBelow_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(139107), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_InsertRowsBelow_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(139181), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Merge_CellSize_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(139257), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Merge_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138770), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_MergeCells_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138789), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_MergeCells_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138818), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_MergeCells_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138897), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_RepeatHeaderRows_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138918), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_RepeatHeaderRows_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(138997), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_RepeatHeaderRows_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131334), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Rows_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131405), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_Table_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131429), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_UnmergeCell_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131516), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_UnmergeCell_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131540), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Layout_UnmergeCell_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131562), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Links_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131130), resourceCulture);
            }
        }
        
        public static string NarrativeReport_ListLibrary_Content_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131156), resourceCulture);
            }
        }
        
        public static string NarrativeReport_LoadTemplate_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131183), resourceCulture);
            }
        }
        
        public static string NarrativeReport_MoreShapes_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131206), resourceCulture);
            }
        }
        
        public static string NarrativeReport_MoreShapes_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131238), resourceCulture);
            }
        }
        
        public static string NarrativeReport_MultilevelList_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131326), resourceCulture);
            }
        }
        
        public static string NarrativeReport_MultilevelList_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131856), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NewDocument_Header_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131876), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Next_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131964), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Next_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131942), resourceCulture);
            }
        }
        
        public static string NarrativeReport_Next_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131974), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NextComment_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(132000), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NextComment_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(132035), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NextComment_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131608), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NextError_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131635), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NextError_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131664), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NextError_ToolTip_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131695), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NodeSettings_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131716), resourceCulture);
            }
        }
        
        public static string NarrativeReport_NumberList_Title_Text {
            get {
                return ResourceManager.GetString(ResourceKeys.Decode(131804), resourceCulture);
            }
        }
    }
}
