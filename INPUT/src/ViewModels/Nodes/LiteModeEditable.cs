/*
 * Declares an empty marker attribute that can go on any target; it carries no data, so only its
 * presence can matter.
 */
using System;
using INPUT.Lib.NodeData;
using INPUT.Lib.Settings;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using INPUT.ViewModels.Settings;
using INPUT.Lib.ComponentModel;
using INPUT.Localization;
using INPUT.Lib.Common.Licensing;

namespace INPUT.ViewModels.Nodes;

[AttributeUsage(AttributeTargets.All)]
internal class LiteModeEditable : Attribute
{
}
