/*
 * Describes an external PDF by name, Id and file, with one shared placeholder instance. An empty
 * Id marks IsPlaceholder, and FromFile wraps a file input node in a PdfNodeReference.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.ViewModels.Nodes;
using Newtonsoft.Json;
using System;
using System.IO;

namespace INPUT.ViewModels.NarrativeReport
{
    [ObservableObject]
    public abstract partial record ExternalPdf {
        private record PlaceholderPdf : ExternalPdf {
            public override string Name => "Placeholder";
        }
        public static ExternalPdf Placeholder { get; } = new PlaceholderPdf();

        private readonly FileInfo _file;

        public abstract string Name { get; }
        [JsonIgnore]
        public virtual Guid Id => Guid.Empty;
        [JsonIgnore]
        public bool IsPlaceholder => Id == Guid.Empty;
        [JsonIgnore]
        public virtual FileInfo File => _file;

        public static ExternalPdf FromFile(FileInputNode node, Guid? reportId) => new PdfNodeReference(node, reportId);
    }

}
