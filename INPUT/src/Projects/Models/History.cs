/*
 * Record wrapping a read-only list of history events, serialized by Newtonsoft.Json under the name
 * Events.
 */
using System.Collections.Generic;
using INPUT.ViewModels.Workflows;
using Newtonsoft.Json;

namespace INPUT.Projects.Models;

internal record History([property: JsonProperty("Events")] IReadOnlyList<HistoryEvent> Events);
