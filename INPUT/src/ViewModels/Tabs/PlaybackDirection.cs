/*
 * An internal enum for the direction of playback, forward or backward.
 */
using Norderio.Partner.Api.Client.Cases.Model;
using CommunityToolkit.Mvvm.ComponentModel;
using INPUT.Lib;
using INPUT.Lib.Execution.Processors;
using INPUT.Lib.Models;
using INPUT.Lib.NodeData;
using INPUT.Lib.Services;
using INPUT.Models;
using INPUT.Services;
using INPUT.ViewModels.Cases;
using INPUT.ViewModels.Dialogs;
using INPUT.ViewModels.FileList;
using INPUT.ViewModels.Interrogate;
using INPUT.ViewModels.Nodes;
using INPUT.ViewModels.Nodes.MetadataProviders;
using INPUT.ViewModels.Playlists;
using INPUT.ViewModels.Settings;
using INPUT.ViewModels.Tabs.Tools;
using INPUT.ViewModels.Workflows;
using INPUT.Views;
using INPUT.Views.Diagram;
using INPUT.Views.Diagram.DiagramDesigner;
using INPUT.Views.Tabs;
using INPUT.Views.Tabs.Tools;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Microsoft.Win32;
using Newtonsoft.Json;
using Polly;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using Epoch = Norderio.Partner.Api.Client.Evidence.Model.GetEvidenceLatestMetadata200ResponseDataExtractionEpochsInner;
using ApiCases = Norderio.Partner.Api.Client.Cases;
using EpochModel = Norderio.Partner.Api.Client.Evidence.Model.GetEvidenceLatestMetadata200ResponseDataExtractionEpochsInner;
using Norderio.Investigate.Player.Common;
using INPUT.Localization;

namespace INPUT.ViewModels.Tabs;

/// <summary>
/// Forward is 0, so a field of this type that has not been assigned reads as Forward.
/// </summary>
internal enum PlaybackDirection
{
    Forward,
    Backward,
}
