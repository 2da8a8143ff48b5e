/*
 * Serves localized interface text as static read-only string properties on the partial Resources
 * class, all built the same way. Each getter passes a fixed integer to StringTable.Get, uses the
 * string it returns as the resource name, and asks ResourceManager.GetString for that name under
 * resourceCulture. The getters are expression-bodied, so nothing is stored: every read runs a
 * fresh lookup. The properties share ResourceManager, resourceCulture and StringTable, and those
 * must be usable before the first property is read.
 */
namespace INPUT.Properties
{
    public partial class Resources
    {
        /// <summary>
        /// The lookup runs again on every read of this property. If resourceCulture is changed
        /// between two reads, the second read can return text for the new culture while the first
        /// returned the old one.
        /// </summary>
        public static string MiddleNode_CanvasEditor_CanvasSize_Text => ResourceManager.GetString(StringTable.Get(116320), resourceCulture);

        /// <summary>
        /// A key integer belongs only to its own property. Reordering or sorting these lines is
        /// harmless. Editing the number still compiles but quietly makes the property return the
        /// text stored under another resource name.
        /// </summary>
        public static string MiddleNode_CanvasEditor_PositionsCalculated_Text => ResourceManager.GetString(StringTable.Get(116408), resourceCulture);

        /// <summary>
        /// The GetString result is returned unchanged: this getter adds no fallback text and no
        /// null check. Any handling of an empty or absent resource is left to the caller.
        /// </summary>
        public static string MiddleNode_CanvasEditor_Text => ResourceManager.GetString(StringTable.Get(116427), resourceCulture);

        /// <summary>
        /// Shares the MiddleNode_Concatenate_BlackScreen prefix with the next property but uses its
        /// own key, 116462 against 116998. Changing the text behind one leaves the other unchanged.
        /// </summary>
        public static string MiddleNode_Concatenate_BlackScreen_Text => ResourceManager.GetString(StringTable.Get(116462), resourceCulture);

        /// <summary>
        /// Read independently of MiddleNode_Concatenate_BlackScreen_Text. A caller showing both
        /// strings makes two separate GetString calls, and each call picks up whatever
        /// resourceCulture holds at that moment.
        /// </summary>
        public static string MiddleNode_Concatenate_BlackScreenFill_Warning => ResourceManager.GetString(StringTable.Get(116998), resourceCulture);

        public static string MiddleNode_Concatenate_FillMode_Text => ResourceManager.GetString(StringTable.Get(117079), resourceCulture);

        /// <summary>
        /// Follows the same pattern as its neighbours. Its key, 117106, is found only by reading
        /// this line.
        /// </summary>
        public static string MiddleNode_Concatenate_HoldFrame_Text => ResourceManager.GetString(StringTable.Get(117106), resourceCulture);

        public static string MiddleNode_Concatenate_Inputs_Text => ResourceManager.GetString(StringTable.Get(117128), resourceCulture);

        /// <summary>
        /// The tooltip and the Inputs label above it use different keys, 117157 and 117128. They
        /// can therefore be localized or changed independently.
        /// </summary>
        public static string MiddleNode_Concatenate_Inputs_ToolTips_Text => ResourceManager.GetString(StringTable.Get(117157), resourceCulture);

        public static string MiddleNode_Concatenate_InvalidDates_Text => ResourceManager.GetString(StringTable.Get(117241), resourceCulture);

        /// <summary>
        /// This key, 116752, is smaller than those of the Concatenate properties just above it.
        /// Keys do not rise with the alphabetical order of the properties, so find a key by the
        /// property's name, not by its position.
        /// </summary>
        public static string MiddleNode_Concatenate_Text => ResourceManager.GetString(StringTable.Get(116752), resourceCulture);

        /// <summary>
        /// MiddleNode_Crop_Text, MiddleNode_Crop_X_Text and MiddleNode_Crop_Y_Text each do their
        /// own lookup. Building one crop caption from all three costs three GetString calls.
        /// </summary>
        public static string MiddleNode_Crop_Text => ResourceManager.GetString(StringTable.Get(116788), resourceCulture);

        /// <summary>
        /// The X key, 116771, is smaller than the key of MiddleNode_Crop_Text above it. This shows
        /// again that the order of the integers carries no grouping.
        /// </summary>
        public static string MiddleNode_Crop_X_Text => ResourceManager.GetString(StringTable.Get(116771), resourceCulture);

        public static string MiddleNode_Crop_Y_Text => ResourceManager.GetString(StringTable.Get(116808), resourceCulture);

        /// <summary>
        /// The label and the MiddleNode_Decimate_Threshold_Text property below it are read
        /// separately. Neither property reads the other.
        /// </summary>
        public static string MiddleNode_Decimate_Text => ResourceManager.GetString(StringTable.Get(116849), resourceCulture);

        public static string MiddleNode_Decimate_Threshold_Text => ResourceManager.GetString(StringTable.Get(116888), resourceCulture);

        public static string MiddleNode_Deinterlace_Text => ResourceManager.GetString(StringTable.Get(116917), resourceCulture);

        /// <summary>
        /// MiddleNode_Dialog_Height_Text and MiddleNode_Dialog_Width_Text are separate properties
        /// with separate keys. Code that needs both reads each one.
        /// </summary>
        public static string MiddleNode_Dialog_Height_Text => ResourceManager.GetString(StringTable.Get(116953), resourceCulture);

        /// <summary>
        /// Uses a different key from MiddleNode_Original_Height_Text and
        /// MiddleNode_Original_Width_Text further down. Those strings do not share storage with
        /// this one.
        /// </summary>
        public static string MiddleNode_Dialog_OriginalDimensions_Text => ResourceManager.GetString(StringTable.Get(116991), resourceCulture);

        /// <summary>
        /// A tooltip string retrieved exactly like the plain labels. Nothing in the getter
        /// distinguishes tooltip text from label text.
        /// </summary>
        public static string MiddleNode_Dialog_RefreshPreview_ToolTip => ResourceManager.GetString(StringTable.Get(117521), resourceCulture);

        public static string MiddleNode_Dialog_Width_Text => ResourceManager.GetString(StringTable.Get(117544), resourceCulture);

        /// <summary>
        /// The ExtractFrames labels here and the HowToUse_ExtractFrames entries below use different
        /// keys. For example, MiddleNode_ExtractFrames_EveryNthFrame_Text uses 117583 while
        /// MiddleNode_HowToUse_ExtractFrames_EveryNthFrame_Text uses 117338.
        /// </summary>
        public static string MiddleNode_ExtractFrames_EveryNthFrame_Text => ResourceManager.GetString(StringTable.Get(117583), resourceCulture);

        public static string MiddleNode_ExtractFrames_FrameType_Text => ResourceManager.GetString(StringTable.Get(117603), resourceCulture);

        /// <summary>
        /// Returns text only. Nothing here limits or checks any frame count, because the property
        /// holds no logic beyond the lookup.
        /// </summary>
        public static string MiddleNode_ExtractFrames_MaximumFrames_Text => ResourceManager.GetString(StringTable.Get(117691), resourceCulture);

        public static string MiddleNode_ExtractFrames_Text => ResourceManager.GetString(StringTable.Get(117711), resourceCulture);

        public static string MiddleNode_FrameAverageOutput_Text => ResourceManager.GetString(StringTable.Get(117741), resourceCulture);

        /// <summary>
        /// Begins the HowToUse properties. They are fetched through the same GetString call with
        /// resourceCulture as the shorter labels, so they follow culture changes the same way.
        /// </summary>
        public static string MiddleNode_HowToUse_AddSubtitle_SubtitleStream_Text => ResourceManager.GetString(StringTable.Get(117262), resourceCulture);

        public static string MiddleNode_HowToUse_ExtractFrames_EveryNthFrame_Text => ResourceManager.GetString(StringTable.Get(117338), resourceCulture);

        public static string MiddleNode_HowToUse_ExtractFrames_FrameType_Text => ResourceManager.GetString(StringTable.Get(117345), resourceCulture);

        /// <summary>
        /// The last of the HowToUse_ExtractFrames trio. Like the other two, it is independent of
        /// the matching MiddleNode_ExtractFrames property above.
        /// </summary>
        public static string MiddleNode_HowToUse_ExtractFrames_MaximumFrames_Text => ResourceManager.GetString(StringTable.Get(117424), resourceCulture);

        public static string MiddleNode_LensCorrection_Text => ResourceManager.GetString(StringTable.Get(117503), resourceCulture);

        /// <summary>
        /// MiddleNode_LevelsAdjustment_Range_Text and MiddleNode_LevelsAdjustment_Text are adjacent
        /// but have unrelated keys, 118044 and 118069. Each one resolves on its own.
        /// </summary>
        public static string MiddleNode_LevelsAdjustment_Range_Text => ResourceManager.GetString(StringTable.Get(118044), resourceCulture);

        public static string MiddleNode_LevelsAdjustment_Text => ResourceManager.GetString(StringTable.Get(118069), resourceCulture);

        public static string MiddleNode_MergeStreams_Text => ResourceManager.GetString(StringTable.Get(118100), resourceCulture);

        public static string MiddleNode_OnScreenText_Text => ResourceManager.GetString(StringTable.Get(118139), resourceCulture);

        /// <summary>
        /// The token label is a separate resource from MiddleNode_OnScreenText_Text above. Reading
        /// one property never triggers a lookup of the other.
        /// </summary>
        public static string MiddleNode_OnScreenText_Token_Text => ResourceManager.GetString(StringTable.Get(118174), resourceCulture);

        /// <summary>
        /// Different keys from MiddleNode_Dialog_Height_Text and MiddleNode_Dialog_Width_Text, so
        /// the two pairs can show different wording for the same culture.
        /// </summary>
        public static string MiddleNode_Original_Height_Text => ResourceManager.GetString(StringTable.Get(118203), resourceCulture);

        public static string MiddleNode_Original_Width_Text => ResourceManager.GetString(StringTable.Get(118235), resourceCulture);

        /// <summary>
        /// MiddleNode_Pad_Text uses key 118264, which is larger than the 118244 used by
        /// MiddleNode_Pad_X_Text below. The ordering shows again that no sequence is implied.
        /// </summary>
        public static string MiddleNode_Pad_Text => ResourceManager.GetString(StringTable.Get(118264), resourceCulture);

        public static string MiddleNode_Pad_X_Text => ResourceManager.GetString(StringTable.Get(118244), resourceCulture);

        /// <summary>
        /// Key 117778 is far below the keys of the other Pad properties. A key range is no guide to
        /// which node a property belongs to.
        /// </summary>
        public static string MiddleNode_Pad_Y_Text => ResourceManager.GetString(StringTable.Get(117778), resourceCulture);

        /// <summary>
        /// The RawArguments input label, output label and heading each have their own key. A caller
        /// showing all three performs three lookups.
        /// </summary>
        public static string MiddleNode_RawArguments_RawInputArguments_Text => ResourceManager.GetString(StringTable.Get(117816), resourceCulture);

        public static string MiddleNode_RawArguments_RawOutputArguments_Text => ResourceManager.GetString(StringTable.Get(117833), resourceCulture);

        public static string MiddleNode_RawArguments_Text => ResourceManager.GetString(StringTable.Get(117913), resourceCulture);

        /// <summary>
        /// The interpolation label and MiddleNode_Resize_Text below it are fetched separately under
        /// the current resourceCulture.
        /// </summary>
        public static string MiddleNode_Resize_InterpolationMethod_Text => ResourceManager.GetString(StringTable.Get(117948), resourceCulture);

        public static string MiddleNode_Resize_Text => ResourceManager.GetString(StringTable.Get(117969), resourceCulture);

        /// <summary>
        /// Each of the four Rotate properties has its own key and its own lookup: the horizontal
        /// flip, angle and heading strings, and the vertical flip further down.
        /// </summary>
        public static string MiddleNode_Rotate_HorizontalFlip_Text => ResourceManager.GetString(StringTable.Get(118014), resourceCulture);

        public static string MiddleNode_Rotate_RotateAngle_Text => ResourceManager.GetString(StringTable.Get(118548), resourceCulture);

        public static string MiddleNode_Rotate_Text => ResourceManager.GetString(StringTable.Get(118577), resourceCulture);

        public static string MiddleNode_Rotate_VerticalFlip_Text => ResourceManager.GetString(StringTable.Get(118622), resourceCulture);

        public static string MiddleNode_Special_Text => ResourceManager.GetString(StringTable.Get(118650), resourceCulture);

        /// <summary>
        /// Key 118626 is smaller than the 118650 used by MiddleNode_Special_Text just above.
        /// Neighbouring lines are not numbered in order.
        /// </summary>
        public static string MiddleNode_Stabilize_Shakiness_Text => ResourceManager.GetString(StringTable.Get(118626), resourceCulture);

        public static string MiddleNode_Stabilize_Smoothing_Text => ResourceManager.GetString(StringTable.Get(118718), resourceCulture);

        public static string MiddleNode_Stabilize_Text => ResourceManager.GetString(StringTable.Get(118746), resourceCulture);

        /// <summary>
        /// MiddleNode_VideoTitles_Text and MiddleNode_Watermark_Text resolve the same way.
        /// Watermark's key, 118752, sits below VideoTitles' key, 118780, even though Watermark
        /// comes later.
        /// </summary>
        public static string MiddleNode_VideoTitles_Text => ResourceManager.GetString(StringTable.Get(118780), resourceCulture);

        public static string MiddleNode_Watermark_Text => ResourceManager.GetString(StringTable.Get(118752), resourceCulture);

        /// <summary>
        /// A static property named Name, read as Resources.Name. It uses the same lookup as every
        /// other property and carries no special handling.
        /// </summary>
        public static string Name => ResourceManager.GetString(StringTable.Get(118282), resourceCulture);

        /// <summary>
        /// Begins the NarrativeReport properties. Their getters differ from the MiddleNode ones
        /// only in the integer passed to StringTable.Get.
        /// </summary>
        public static string NarrativeReport_Accept_AcceptAll_Text => ResourceManager.GetString(StringTable.Get(118273), resourceCulture);

        public static string NarrativeReport_Accept_AcceptMoveToNext_Text => ResourceManager.GetString(StringTable.Get(118367), resourceCulture);

        public static string NarrativeReport_Accept_Text => ResourceManager.GetString(StringTable.Get(118386), resourceCulture);

        /// <summary>
        /// The Accept title and the tooltip on the next line use keys 118422 and 118448. A caller
        /// filling in both parts of one control makes two lookups.
        /// </summary>
        public static string NarrativeReport_Accept_Title_Text => ResourceManager.GetString(StringTable.Get(118422), resourceCulture);

        public static string NarrativeReport_Accept_ToolTip_Text => ResourceManager.GetString(StringTable.Get(118448), resourceCulture);

        public static string NarrativeReport_Actions_Header_Text => ResourceManager.GetString(StringTable.Get(118476), resourceCulture);

        public static string NarrativeReport_AddPage_Text => ResourceManager.GetString(StringTable.Get(118504), resourceCulture);

        /// <summary>
        /// The keys jump from the 118000s to the 127000s at this property. Nothing in the class
        /// ties a key's size to the property's place or prefix.
        /// </summary>
        public static string NarrativeReport_AddPage_Title_Text => ResourceManager.GetString(StringTable.Get(127247), resourceCulture);

        public static string NarrativeReport_AddPage_ToolTip_Text => ResourceManager.GetString(StringTable.Get(127272), resourceCulture);

        public static string NarrativeReport_AlignTextLeft_Text => ResourceManager.GetString(StringTable.Get(127303), resourceCulture);

        public static string NarrativeReport_AlignTextLeft_Title_Text => ResourceManager.GetString(StringTable.Get(127328), resourceCulture);

        public static string NarrativeReport_AlignTextLeft_ToolTip_Text => ResourceManager.GetString(StringTable.Get(127419), resourceCulture);

        /// <summary>
        /// The right-align text, title and tooltip each have their own key. For right-align the
        /// tooltip key, 126978, is smaller than the title key, 127464.
        /// </summary>
        public static string NarrativeReport_AlignTextRight_Text => ResourceManager.GetString(StringTable.Get(127436), resourceCulture);

        public static string NarrativeReport_AlignTextRight_Title_Text => ResourceManager.GetString(StringTable.Get(127464), resourceCulture);

        public static string NarrativeReport_AlignTextRight_ToolTip_Text => ResourceManager.GetString(StringTable.Get(126978), resourceCulture);

        public static string NarrativeReport_Append_Group_Header_Text => ResourceManager.GetString(StringTable.Get(127062), resourceCulture);

        /// <summary>
        /// Screen-tip description and title are separate resources. The
        /// NarrativeReport_AppendPdf_Button_ScreenTip_Title property below must be read on its own.
        /// </summary>
        public static string NarrativeReport_AppendPdf_Button_ScreenTip_Description => ResourceManager.GetString(StringTable.Get(127081), resourceCulture);

        public static string NarrativeReport_AppendPdf_Button_ScreenTip_Title => ResourceManager.GetString(StringTable.Get(127158), resourceCulture);

        public static string NarrativeReport_AppendPdf_Button_Text => ResourceManager.GetString(StringTable.Get(127169), resourceCulture);

        /// <summary>
        /// Like every getter here, this one returns a fresh lookup result on each read. A caller
        /// that wants stable text for a whole session must keep the returned string itself.
        /// </summary>
        public static string NarrativeReport_AppendPdf_Gallery_PopUp_ClearFiles_Header => ResourceManager.GetString(StringTable.Get(127775), resourceCulture);

        public static string NarrativeReport_AppendPdf_Header_Text => ResourceManager.GetString(StringTable.Get(127777), resourceCulture);

        /// <summary>
        /// The confirmation text is returned as stored. Any formatting or insertion of values into
        /// it is up to the caller, since this getter passes no arguments to GetString.
        /// </summary>
        public static string NarrativeReport_AppendPdf_Remove_AreYouSure_Text => ResourceManager.GetString(StringTable.Get(127871), resourceCulture);

        public static string NarrativeReport_AppendPdf_RemoveItem_Text => ResourceManager.GetString(StringTable.Get(127886), resourceCulture);

        public static string NarrativeReport_AppendPdf_ThisReport_Text => ResourceManager.GetString(StringTable.Get(127904), resourceCulture);

        /// <summary>
        /// The dialog-title string is obtained exactly as the labels are. The getter has no
        /// knowledge of the file dialog that shows it.
        /// </summary>
        public static string NarrativeReport_AppendPdfSelector_DialogTitle => ResourceManager.GetString(StringTable.Get(127994), resourceCulture);

        public static string NarrativeReport_Arrange_Title_Text => ResourceManager.GetString(StringTable.Get(127496), resourceCulture);

        public static string NarrativeReport_Arrangement_Header_Text => ResourceManager.GetString(StringTable.Get(127525), resourceCulture);

        public static string NarrativeReport_Arrow_Text => ResourceManager.GetString(StringTable.Get(127613), resourceCulture);

        /// <summary>
        /// ArrowHeadColor and ArrowLineColor each have separate title and tooltip properties, four
        /// lookups in total when all four are shown.
        /// </summary>
        public static string NarrativeReport_ArrowHeadColor_Title_Text => ResourceManager.GetString(StringTable.Get(127590), resourceCulture);

        public static string NarrativeReport_ArrowHeadColor_ToolTip_Text => ResourceManager.GetString(StringTable.Get(127672), resourceCulture);

        public static string NarrativeReport_ArrowLineColor_Title_Text => ResourceManager.GetString(StringTable.Get(127692), resourceCulture);

        public static string NarrativeReport_ArrowLineColor_ToolTip_Text => ResourceManager.GetString(StringTable.Get(127718), resourceCulture);

        /// <summary>
        /// Begins the ArrowShape tooltip properties. The Arrow numbers in their names are part of
        /// the identifiers only; the getters do not compute anything from them.
        /// </summary>
        public static string NarrativeReport_ArrowShape_Header_Text => ResourceManager.GetString(StringTable.Get(128314), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow1_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128339), resourceCulture);

        /// <summary>
        /// Each Filled variant has its own key. For example, Arrow1Filled uses 128414 while Arrow1
        /// uses 128339, so the two tooltips can read differently.
        /// </summary>
        public static string NarrativeReport_ArrowShape_Style_Arrow1Filled_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128414), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow2_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128419), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow2Filled_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128494), resourceCulture);

        /// <summary>
        /// Key 128051 is lower than the Arrow2 keys above it. Here too, the ArrowShape keys do not
        /// rise with the style numbers.
        /// </summary>
        public static string NarrativeReport_ArrowShape_Style_Arrow3_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128051), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow4_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128126), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow4Filled_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128133), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow5_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128206), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow5Filled_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128789), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow6_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128862), resourceCulture);

        public static string NarrativeReport_ArrowShape_Style_Arrow6Filled_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128869), resourceCulture);

        /// <summary>
        /// The tooltip for the None style is fetched the same way as the numbered styles.
        /// </summary>
        public static string NarrativeReport_ArrowShape_Style_None_ToolTip_Text => ResourceManager.GetString(StringTable.Get(128942), resourceCulture);

        /// <summary>
        /// The checkbox content, tooltip description and tooltip title for banded columns come from
        /// three separate keys. The banded-rows properties below repeat the same layout with their
        /// own keys.
        /// </summary>
        public static string NarrativeReport_BandedColumns_Checkbox_Content => ResourceManager.GetString(StringTable.Get(129019), resourceCulture);

        public static string NarrativeReport_BandedColumns_ToolTip_Description_Text => ResourceManager.GetString(StringTable.Get(128520), resourceCulture);

        public static string NarrativeReport_BandedColumns_ToolTip_Title_Text => ResourceManager.GetString(StringTable.Get(128593), resourceCulture);

        public static string NarrativeReport_BandedRows_Checkbox_Content => ResourceManager.GetString(StringTable.Get(128608), resourceCulture);

        public static string NarrativeReport_BandedRows_ToolTip_Description_Text => ResourceManager.GetString(StringTable.Get(128692), resourceCulture);

        public static string NarrativeReport_BandedRows_ToolTip_Title_Text => ResourceManager.GetString(StringTable.Get(128704), resourceCulture);

        /// <summary>
        /// The Bold title and the tooltip below it are separate lookups under the current
        /// resourceCulture.
        /// </summary>
        public static string NarrativeReport_Bold_Title_Text => ResourceManager.GetString(StringTable.Get(129302), resourceCulture);

        public static string NarrativeReport_Bold_ToolTip_Text => ResourceManager.GetString(StringTable.Get(129334), resourceCulture);

        public static string NarrativeReport_Bookmark_Text => ResourceManager.GetString(StringTable.Get(129360), resourceCulture);

        public static string NarrativeReport_Bookmark_Title_Text => ResourceManager.GetString(StringTable.Get(129398), resourceCulture);

        public static string NarrativeReport_Bookmark_ToolTip_Text => ResourceManager.GetString(StringTable.Get(129426), resourceCulture);

        /// <summary>
        /// Begins the Breaks properties, each with its own key.
        /// NarrativeReport_Breaks_NextPage_Text uses 129081, below the 129506 of the EvenPage entry
        /// above it.
        /// </summary>
        public static string NarrativeReport_Breaks_Column_Text => ResourceManager.GetString(StringTable.Get(129448), resourceCulture);

        public static string NarrativeReport_Breaks_Continuous_Text => ResourceManager.GetString(StringTable.Get(129477), resourceCulture);

        public static string NarrativeReport_Breaks_EvenPage_Text => ResourceManager.GetString(StringTable.Get(129506), resourceCulture);

        public static string NarrativeReport_Breaks_NextPage_Text => ResourceManager.GetString(StringTable.Get(129081), resourceCulture);

        public static string NarrativeReport_Breaks_OddPage_Text => ResourceManager.GetString(StringTable.Get(129108), resourceCulture);

        public static string NarrativeReport_Breaks_Page_Text => ResourceManager.GetString(StringTable.Get(129136), resourceCulture);

        public static string NarrativeReport_Breaks_PageBackground_Text => ResourceManager.GetString(StringTable.Get(129171), resourceCulture);

        public static string NarrativeReport_Breaks_PageBreaks_Text => ResourceManager.GetString(StringTable.Get(129188), resourceCulture);

        public static string NarrativeReport_Breaks_SectionBreaks_Text => ResourceManager.GetString(StringTable.Get(129277), resourceCulture);

        /// <summary>
        /// Key 129815 is higher than the keys of the Breaks properties above it. Order by name
        /// again does not match order by key.
        /// </summary>
        public static string NarrativeReport_Breaks_Text => ResourceManager.GetString(StringTable.Get(129815), resourceCulture);

        public static string NarrativeReport_Breaks_TextWrapping_Text => ResourceManager.GetString(StringTable.Get(129851), resourceCulture);

        public static string NarrativeReport_Breaks_Title_Text => ResourceManager.GetString(StringTable.Get(129874), resourceCulture);

        public static string NarrativeReport_Breaks_ToolTip_Text => ResourceManager.GetString(StringTable.Get(129900), resourceCulture);

        /// <summary>
        /// The BringForward and BringToTop properties share no key or cached value. Each read goes
        /// to GetString separately.
        /// </summary>
        public static string NarrativeReport_BringForward_Text => ResourceManager.GetString(StringTable.Get(129928), resourceCulture);

        public static string NarrativeReport_BringForward_ToolTip_Text => ResourceManager.GetString(StringTable.Get(129962), resourceCulture);

        public static string NarrativeReport_BringToTop_Text => ResourceManager.GetString(StringTable.Get(130044), resourceCulture);

        public static string NarrativeReport_BringToTop_Title_Text => ResourceManager.GetString(StringTable.Get(129564), resourceCulture);

        public static string NarrativeReport_BringToTop_ToolTip_Text => ResourceManager.GetString(StringTable.Get(129594), resourceCulture);

        public static string NarrativeReport_BulletList_Title_Text => ResourceManager.GetString(StringTable.Get(129618), resourceCulture);

        public static string NarrativeReport_BulletList_ToolTip_Text => ResourceManager.GetString(StringTable.Get(129640), resourceCulture);

        /// <summary>
        /// A heading string with the same lookup as the button labels. The getter cannot tell
        /// header text from button text.
        /// </summary>
        public static string NarrativeReport_Captions_Header_Text => ResourceManager.GetString(StringTable.Get(129664), resourceCulture);

        public static string NarrativeReport_CenterText_Text => ResourceManager.GetString(StringTable.Get(129759), resourceCulture);

        public static string NarrativeReport_CenterText_Title_Text => ResourceManager.GetString(StringTable.Get(129791), resourceCulture);

        public static string NarrativeReport_CenterText_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130325), resourceCulture);

        public static string NarrativeReport_ChangeStyles_Text => ResourceManager.GetString(StringTable.Get(130349), resourceCulture);

        public static string NarrativeReport_ChangeStyles_Title_Text => ResourceManager.GetString(StringTable.Get(130383), resourceCulture);

        public static string NarrativeReport_ChangeStyles_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130407), resourceCulture);

        /// <summary>
        /// The ClearFormatting title and tooltip use keys 130489 and 130514, each resolved on its
        /// own read.
        /// </summary>
        public static string NarrativeReport_ClearFormatting_Title_Text => ResourceManager.GetString(StringTable.Get(130489), resourceCulture);

        public static string NarrativeReport_ClearFormatting_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130514), resourceCulture);

        public static string NarrativeReport_Color_Header_Text => ResourceManager.GetString(StringTable.Get(130529), resourceCulture);

        public static string NarrativeReport_Comment_Text => ResourceManager.GetString(StringTable.Get(130051), resourceCulture);

        public static string NarrativeReport_Comment_Title_Text => ResourceManager.GetString(StringTable.Get(130086), resourceCulture);

        public static string NarrativeReport_Comment_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130115), resourceCulture);

        public static string NarrativeReport_Comments_Header_Text => ResourceManager.GetString(StringTable.Get(130206), resourceCulture);

        public static string NarrativeReport_ContinueButton_Text => ResourceManager.GetString(StringTable.Get(130229), resourceCulture);

        /// <summary>
        /// The DecreaseFontSize title and tooltip follow the same per-read lookup. Caching in a
        /// local variable avoids repeated GetString calls within one refresh.
        /// </summary>
        public static string NarrativeReport_DecreaseFontSize_Title_Text => ResourceManager.GetString(StringTable.Get(130257), resourceCulture);

        public static string NarrativeReport_DecreaseFontSize_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130277), resourceCulture);

        public static string NarrativeReport_DecreaseIndent_Title_Text => ResourceManager.GetString(StringTable.Get(130875), resourceCulture);

        public static string NarrativeReport_DecreaseIndent_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130893), resourceCulture);

        /// <summary>
        /// Only returns the heading text. It holds no font settings of any kind.
        /// </summary>
        public static string NarrativeReport_Default_TextBox_Font_Header_Text => ResourceManager.GetString(StringTable.Get(130913), resourceCulture);

        public static string NarrativeReport_DefineNewListStyle_Text => ResourceManager.GetString(StringTable.Get(130992), resourceCulture);

        /// <summary>
        /// The DeleteAllComments text, title and tooltip each have their own key. The tooltip key,
        /// 130612, is lower than the other two.
        /// </summary>
        public static string NarrativeReport_DeleteAllComments_Text => ResourceManager.GetString(StringTable.Get(131016), resourceCulture);

        public static string NarrativeReport_DeleteAllComments_Title_Text => ResourceManager.GetString(StringTable.Get(131041), resourceCulture);

        public static string NarrativeReport_DeleteAllComments_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130612), resourceCulture);

        public static string NarrativeReport_DeleteComment_Text => ResourceManager.GetString(StringTable.Get(130629), resourceCulture);

        public static string NarrativeReport_DeleteComment_Title_Text => ResourceManager.GetString(StringTable.Get(130662), resourceCulture);

        public static string NarrativeReport_DeleteComment_ToolTip_Text => ResourceManager.GetString(StringTable.Get(130745), resourceCulture);

        public static string NarrativeReport_DeletePage_Text => ResourceManager.GetString(StringTable.Get(130770), resourceCulture);

        public static string NarrativeReport_DeleteTable_Text => ResourceManager.GetString(StringTable.Get(130802), resourceCulture);

        /// <summary>
        /// The key drops to 123149 here, below the 130000s used just above. Key ranges cannot be
        /// used to group the NarrativeReport properties.
        /// </summary>
        public static string NarrativeReport_DeleteTable_Title_Text => ResourceManager.GetString(StringTable.Get(123149), resourceCulture);

        public static string NarrativeReport_DeleteTable_ToolTip_Text => ResourceManager.GetString(StringTable.Get(123178), resourceCulture);

        /// <summary>
        /// Begins the Design properties, which follow the same pattern. Each Close string is a
        /// separate resource read under resourceCulture.
        /// </summary>
        public static string NarrativeReport_Design_Close_Header_Text => ResourceManager.GetString(StringTable.Get(123261), resourceCulture);

        public static string NarrativeReport_Design_Close_Text => ResourceManager.GetString(StringTable.Get(123284), resourceCulture);

        public static string NarrativeReport_Design_Close_Title_Text => ResourceManager.GetString(StringTable.Get(123318), resourceCulture);

        public static string NarrativeReport_Design_Close_ToolTip_Text => ResourceManager.GetString(StringTable.Get(123342), resourceCulture);

        /// <summary>
        /// Content, title and tooltip for DifferentFirstPage are three independent lookups. The
        /// DifferentOddEvenPages properties below follow the same split.
        /// </summary>
        public static string NarrativeReport_Design_DifferentFirstPage_Content => ResourceManager.GetString(StringTable.Get(123360), resourceCulture);

        public static string NarrativeReport_Design_DifferentFirstPage_Title_Text => ResourceManager.GetString(StringTable.Get(122930), resourceCulture);

        public static string NarrativeReport_Design_DifferentFirstPage_ToolTip_Text => ResourceManager.GetString(StringTable.Get(123001), resourceCulture);

        public static string NarrativeReport_Design_DifferentOddEvenPages_Content => ResourceManager.GetString(StringTable.Get(123014), resourceCulture);

        public static string NarrativeReport_Design_DifferentOddEvenPages_Title_Text => ResourceManager.GetString(StringTable.Get(123085), resourceCulture);

        public static string NarrativeReport_Design_DifferentOddEvenPages_ToolTip_Text => ResourceManager.GetString(StringTable.Get(123669), resourceCulture);

        /// <summary>
        /// A read-only label. Nothing here stores, validates or converts any footer distance.
        /// </summary>
        public static string NarrativeReport_Design_FooterFromBottom_Content => ResourceManager.GetString(StringTable.Get(123743), resourceCulture);

        public static string NarrativeReport_Design_FooterFromBottom_Title_Text => ResourceManager.GetString(StringTable.Get(123759), resourceCulture);

        public static string NarrativeReport_Design_FooterFromBottom_ToolTip_Text => ResourceManager.GetString(StringTable.Get(123832), resourceCulture);

        public static string NarrativeReport_Design_Header_Text => ResourceManager.GetString(StringTable.Get(123847), resourceCulture);

        /// <summary>
        /// Like the FooterFromBottom properties, HeaderFromTop has separate content, title and
        /// tooltip entries with their own keys.
        /// </summary>
        public static string NarrativeReport_Design_HeaderFromTop_Content => ResourceManager.GetString(StringTable.Get(123872), resourceCulture);

        public static string NarrativeReport_Design_HeaderFromTop_Title_Text => ResourceManager.GetString(StringTable.Get(123447), resourceCulture);

        public static string NarrativeReport_Design_HeaderFromTop_ToolTip_Text => ResourceManager.GetString(StringTable.Get(123463), resourceCulture);

        public static string NarrativeReport_Design_Insert_Header_Text => ResourceManager.GetString(StringTable.Get(123537), resourceCulture);

        /// <summary>
        /// The InsertDateTime strings are fixed resource text. This getter does not insert or
        /// format any date or time value.
        /// </summary>
        public static string NarrativeReport_Design_InsertDateTime_Text => ResourceManager.GetString(StringTable.Get(123563), resourceCulture);

        public static string NarrativeReport_Design_InsertDateTime_Title_Text => ResourceManager.GetString(StringTable.Get(123644), resourceCulture);

        public static string NarrativeReport_Design_InsertDateTime_ToolTip_Text => ResourceManager.GetString(StringTable.Get(124175), resourceCulture);

        /// <summary>
        /// The InsertPageNum label, title and tooltip are plain lookups. No page number is computed
        /// here.
        /// </summary>
        public static string NarrativeReport_Design_InsertPageNum_Text => ResourceManager.GetString(StringTable.Get(124248), resourceCulture);

        public static string NarrativeReport_Design_InsertPageNum_Title_Text => ResourceManager.GetString(StringTable.Get(124274), resourceCulture);

        public static string NarrativeReport_Design_InsertPageNum_ToolTip_Text => ResourceManager.GetString(StringTable.Get(124290), resourceCulture);

        /// <summary>
        /// The last property in this part of the class. It is retrieved like all the others, so a
        /// change to resourceCulture or to ResourceManager's resources affects it on the next read.
        /// </summary>
        public static string NarrativeReport_Design_LinkToPrevious_Text => ResourceManager.GetString(StringTable.Get(124364), resourceCulture);
    }
}
