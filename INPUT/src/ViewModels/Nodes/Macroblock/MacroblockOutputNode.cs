/*
 * Configures the final step of a macroblock analysis workflow. The node keeps a chosen analysis
 * node in Analyzer. When GetProcessor is called, it rewires every execution graph so that each
 * root item feeds the analyzer's data, and the analyzer feeds the graph's single
 * MacroblockOutputNodeData. The rewired graphs and this node's own data then go to a
 * MacroblockExecutionProcessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using INPUT.Interfaces;
using INPUT.Lib;
using INPUT.Lib.Common.Licensing;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.FileList;
using INPUT.Lib.Graphs;
using INPUT.Lib.NodeData;
using INPUT.Lib.NodeData.MacroblockNodeData;
using INPUT.Lib.Utilities;
using INPUT.Localization;
using INPUT.Properties;
using INPUT.Services.Workflows;
using INPUT.ViewModels.Dialogs.Nodes;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;

namespace INPUT.ViewModels.Nodes.Macroblock
{
    [JsonObject(MemberSerialization.OptIn)]
    [NodeDescription(LicenseFeature.Macroblocks, Invert = true)]
    public class MacroblockOutputNode : FfmpegOutputNode, INeedBaseInputNode
    {
        private readonly IServiceProvider _Provider;

        /// <summary>
        /// Opt-in JSON serialization stores the chosen analysis node under the key "Analyzer". A
        /// new node starts with the remove-8x8-prediction analysis.
        /// </summary>
        [JsonProperty(nameof(Analyzer))]
        public MacroblockAnalysisNode Analyzer { get; set; } = new Remove8x8PredictionNode();

        public MacroblockOutputNode(IDialogService dialogService, ILocalizer stringLocalizer, IOptionsMonitor<WorkflowOptions> settings, IServiceProvider provider) : base(dialogService,
            stringLocalizer, settings)
        {
            this._Provider = provider ?? throw new ArgumentNullException(nameof(provider));

            // New nodes default to the performance setting rather than best quality.
            this.IsBestQuality = false;
            this.IsBestPerformance = true;
        }

        public override string Name => this._StringLocalizer.GetString(LocalizationKey.ToolsTab_MacroblockAnalysis_Text);

        public override MacroblockExecutionProcessor GetProcessor(IEnumerable<ExecutionGraph> graphs)
        {
            // The input is materialized once, so the graphs that get rewired are the same
            // instances passed to the processor.
            List<ExecutionGraph> executionGraphs = graphs.ToList();
            
            foreach (ExecutionGraph graph in executionGraphs)
            {
                // Roots are captured before the analyzer is added, so the analyzer is not among
                // the items connected to it below.
                List<INodeData> rootItems = graph.GetRootItems().ToList();
                
                INodeData analyzer = this.Analyzer.GetData();
                graph.Add(analyzer);
                
                foreach (INodeData item in rootItems)
                {
                    graph.Remove(item, false);
                    graph.Add(item);
                    
                    graph.Connect(item, analyzer);
                }
                
                // Single throws unless the graph holds exactly one MacroblockOutputNodeData, so
                // each graph must already contain this output's data.
                graph.Connect(analyzer, graph.OfType<MacroblockOutputNodeData>().Single());
            }

            return new MacroblockExecutionProcessor(executionGraphs, (MacroblockOutputNodeData)this.GetData(), Locator.GetRequiredService<ITempFileManager>(), this._Provider,
                Locator.GetRequiredService<ILogger<MacroblockExecutionProcessor>>());
        }

        protected override INodeData CreateData()
        {
            // Passes the node's current output settings into the data that the processor receives.
            return new MacroblockOutputNodeData(this, this.TranscodeVideo, this.OutputPath, this.Name, this.OutputCodec, this.Compression, this.PixelFormat,
                this.InputFrameRate, this.FrameRate, this.GopInterval, this.TranscodeAudio, this.HasVideoSettings(), this.IgnoreDeltaFrames, this.H264Preset,
                this.IsBestPerformance, this.CopyToFilePath, this.H264ForceEvenSize, this.SendOutputToFileListPane, this.SetMaxMuxCacheSize, this.MovFastStart)
            {
            };
        }
    }
}
