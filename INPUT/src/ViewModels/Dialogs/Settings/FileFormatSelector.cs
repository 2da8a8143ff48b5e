/*
 * Builds the codec choices offered for an input node as name/value pairs. GetFormats starts with
 * every ForceInputCodec and its localized name. For a file node it then either relabels Auto with
 * the detected format or relabels Transcoded with the transcode format the transcoder detects. It
 * returns the list with Auto first, Mpeg2 second and the rest in enum order. The localizer and
 * transcoder are fixed by the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

using INPUT.Localization;
using INPUT.Lib.Extensions;
using INPUT.Lib.FileList;
using INPUT.Lib.NodeData;
using INPUT.Lib.CalreroParser;
using INPUT.MarkupExtensions;
using INPUT.Properties;
using INPUT.Services;
using INPUT.ViewModels.Nodes;

using Telerik.Windows.Controls;

namespace INPUT.ViewModels.Dialogs.Settings {
    public class FileFormatSelector : IFileFormatSelector {

        private ILocalizer StringLocalizer { get; }
        private ITranscoder Transcoder { get; }

        /// <summary>
        /// Both dependencies are required and throw ArgumentNullException when null.
        /// </summary>
        public FileFormatSelector(ILocalizer stringLocalizer, ITranscoder transcoder) {
            ArgumentNullException.ThrowIfNull(stringLocalizer);
            ArgumentNullException.ThrowIfNull(transcoder);
            this.StringLocalizer = stringLocalizer;
            this.Transcoder = transcoder;
        }

        public IEnumerable<NameValue> GetFormats(BaseInputNode node) {
            if (node == null) {
                // A null node yields an empty list rather than an exception.
                return [];
            }

            // Every codec starts with its localized display name, keyed by the codec.
            var codecs = Enum.GetValues<ForceInputCodec>()
                .ToDictionary(x => x, x => x.GetLocalizedDisplayName(this.StringLocalizer));

            if (node is FileInputNode fin) {
                this.AddAutoDetectedCodec(fin, codecs);
                this.AddTranscodeCodecs(fin, codecs);
            }

            // Auto maps to -2 and Mpeg2 to -1, so they lead ahead of codecs with non-negative
            // values. The rest sort by their numeric enum value.
            return codecs.OrderBy(x => {
                    switch (x.Key) {
                        case ForceInputCodec.Auto:
                            return -2;
                        case ForceInputCodec.Mpeg2:
                            return -1;
                        default:
                            return (int)x.Key;
                    }
                })
                .Select(x => new NameValue(x.Value, x.Key));
        }

        private void AddAutoDetectedCodec(FileInputNode fin, Dictionary<ForceInputCodec, string> codecs) {
            // Transcoded files are left to AddTranscodeCodecs, so at most one of the two helpers
            // changes the dictionary for a given node.
            if (fin.AutoDetectedCodec == ForceInputCodec.Transcoded) {
                return;
            }

            // Get name of codec from the format of the initially loaded file, using the codec enum as ID
            string? autoDetectCodec = fin.AutoDetectedCodec?.GetDescription();

            // ACE-format files replace the enum description with the format string from the file
            // info, which may itself be null.
            if (fin.IsAceFormatFile) {
                autoDetectCodec = fin.FileInfo?.DetectedFormat;
            }

            // With no usable name, Auto keeps its plain localized label.
            if (string.IsNullOrWhiteSpace(autoDetectCodec)) {
                return;
            }

            var autoDetectedText = this.StringLocalizer.GetString(LocalizationKey.ControlsDialogsSettingsFileFormatSelectorAutoDetected8G2hslukqh);
            codecs[ForceInputCodec.Auto] = $"{autoDetectCodec} ({autoDetectedText})";

            // If another codec's display name equals the detected name, ignoring case, that entry
            // is dropped so the format is not listed twice. For example, a detection of "h264"
            // removes an "H264" entry. No match gives a default pair with a null Value.
            var entryWithName = codecs.SingleOrDefault(x => string.Equals(x.Value, autoDetectCodec, StringComparison.OrdinalIgnoreCase));
            if (entryWithName.Value != null) {
                codecs.Remove(entryWithName.Key);
            }
        }

        private void AddTranscodeCodecs(FileInputNode fin, Dictionary<ForceInputCodec, string> codecs) {
            if (fin.AutoDetectedCodec != ForceInputCodec.Transcoded) {
                return;
            }

            if (fin.GetData() is not FileInputNodeData inputNodeData) {
                return;
            }
            // The out value is discarded. If no format is detected, Transcoded keeps its default
            // label.
            if (this.Transcoder.Detect(inputNodeData, out _) is not {} format) {
                return;
            }
            // A fallback key is used when the detected format's type has no localization of its
            // own.
            var formatName = this.StringLocalizer.GetString(INPUT.Localization.TypeMixins.GetLocalization(format.GetType()) ?? LocalizationKey.ControlsDialogsSettingsFileFormatSelectorRegionBasedOG10Vpipsswhp);
            // The localized template is filled with the format name using invariant culture.
            codecs[ForceInputCodec.Transcoded] = string.Format(System.Globalization.CultureInfo.InvariantCulture, this.StringLocalizer.GetString(LocalizationKey.ControlsDialogsSettingsFileFormatSelectorTranscodedY6ybT1F79Z), formatName);
        }
    }
}
