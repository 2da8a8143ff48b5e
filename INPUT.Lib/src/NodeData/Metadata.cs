/*
 * Keeps a string-keyed bag of arbitrary values for a node and announces every change, both through
 * the Updated event and as a MetadataUpdated message on a messenger. Set, Remove, ReplaceWith,
 * MergeMetadata and the collection interface each report the keys they touch through OnUpdated.
 * While a BatchChanges scope is open in the current async flow, those keys are gathered in a
 * ChangeBatch and posted once, deduplicated, when the last scope is disposed. Get reads values
 * back with type conversion, and only the private dictionary is serialized to JSON.
 */
using CommunityToolkit.Mvvm.Messaging;
using INPUT.Lib.Extensions;
using INPUT.Lib.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace INPUT.Lib.NodeData;

[DebuggerDisplay("Count = {Count}")]
[DebuggerTypeProxy(typeof(MetadataDebuggerDisplay))]
[JsonObject(MemberSerialization.OptIn)]
public class Metadata : ICollection<KeyValuePair<string, object>>,IEquatable<Metadata>
{
    /// <summary>
    /// Holds the open batch per async flow, so a batch started in one flow does not collect changes
    /// made concurrently in another.
    /// </summary>
    private readonly AsyncLocal<ChangeBatch> _Batches = new();

    /// <summary>
    /// Only this dictionary is serialized, under the name Values; the messenger, the batch and the
    /// event subscribers are not.
    /// </summary>
    [JsonProperty("Values")]
    private readonly Dictionary<string, object> _Values = new();

    private readonly IMessenger _Messenger;

    public Metadata(IMessenger messenger)
    {
        _Messenger = messenger ?? throw new ArgumentNullException(nameof(messenger));
    }

    public Metadata() : this(WeakReferenceMessenger.Default) { }

    public event EventHandler<ReadOnlyMemory<string>> Updated;

    private void OnUpdated(params string[] keys)
    {
        // Inside a batch the keys are only recorded, even an empty set. Outside one, an empty key
        // list raises nothing, so clearing an empty bag is silent.
        if (_Batches.Value is { } current)
        {
            current.Add(keys);
            return;
        }

        if (keys.Length != 0)
            PostUpdated(keys);
    }

    private void PostUpdated(ReadOnlyMemory<string> changes)
    {
        Updated?.Invoke(this, changes);
        _Messenger.Send(new MetadataUpdated(this, changes));
    }

    public IDisposable BatchChanges()
    {
        var current = _Batches;
        // Nested calls in the same flow reuse the open batch and raise its count. For example, two
        // nested scopes give a count of 2, and changes post only when both are disposed.
        var value = current.Value ??= new ChangeBatch(this);
        value.ReferenceCount++;
        return value;
    }

    [return: MaybeNull]
    [SuppressMessage("ReSharper", "MethodOverloadWithOptionalParameter")]
    public T Get<T>(string key)
    {
        // Null, empty or whitespace keys read as the default of T without touching the dictionary.
        if (string.IsNullOrWhiteSpace(key))
            return default;

        if (_Values.TryGetValue(key, out var value))
        {
            if (value is T desired)
                return desired;

            if (value is null)
                return default;

            // Conversion is tried in two stages: first a TypeDescriptor converter for T, then
            // Convert.ChangeType with invariant culture. A stored long 5 read as int does not pass
            // the converter's check, so ChangeType yields 5. A value that ChangeType cannot handle
            // throws, which Set catches.
            var converter = TypeDescriptor.GetConverter(typeof(T));

            if (converter.CanConvertFrom(value.GetType()))
                if (converter.ConvertFrom(value) is T other)
                    return other;

            var conversionTargetType = typeof(T);

            // Convert.ChangeType cannot target Nullable<T>, so a request for int? converts to int
            // and the result boxes into the nullable.
            if (conversionTargetType.IsGenericType && conversionTargetType.GetGenericTypeDefinition() == typeof(Nullable<>))
                conversionTargetType = Nullable.GetUnderlyingType(conversionTargetType);

            return (T)Convert.ChangeType(value, conversionTargetType, CultureInfo.InvariantCulture);
        }

        return default;
    }

    public void Set<T>(string key, T value)
    {
        ArgumentNullException.ThrowIfNull(key);

        // Events fire only for a new key or a changed value; the comparison uses Get<T>, so a
        // stored "5" set again as int 5 converts equal and stays the string. A stored value that
        // cannot be converted to T counts as changed.
        bool unchanged;
        try
        {
            unchanged = _Values.ContainsKey(key) && EqualityComparer<T>.Default.Equals(value, Get<T>(key));
        }
        catch (Exception e) when (e is ArgumentException or FormatException or InvalidCastException or OverflowException or NotSupportedException)
        {
            unchanged = false;
        }

        if (!unchanged)
        {
            _Values[key] = value;
            OnUpdated(key);
        }
    }

    public void Remove(string key)
    {
        ArgumentNullException.ThrowIfNull(key);

        // Removing an absent key raises nothing.
        if (_Values.Remove(key))
            OnUpdated(key);
    }

    public void ReplaceWith(Metadata metadata)
    {
        ArgumentNullException.ThrowIfNull(metadata);

        // The source is copied to a list before clearing, so ReplaceWith(this) keeps its entries
        // instead of emptying itself. The event lists only the incoming keys.
        var range = metadata.ToList();

        _Values.Clear();
        _Values.AddRange(range);

        OnUpdated(range.Select(x => x.Key).ToArray());
    }

    public bool ContainsKey(string key)
    {
        return _Values.ContainsKey(key);
    }

    public Metadata Clone()
    {
        // The clone uses the default messenger rather than this instance's. It has no Updated
        // subscribers and raises no event while being filled.
        var metadata = new Metadata();

        metadata._Values.AddRange(_Values);

        return metadata;
    }

    public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
    {
        return _Values.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
    {
        // Adding through the collection interface goes through Set, so an existing key is
        // overwritten rather than rejected, and events follow Set's change check.
        Set(item.Key, item.Value);
    }

    void ICollection<KeyValuePair<string, object>>.Clear()
    {
        var keys = _Values.Keys.ToArray();
        _Values.Clear();
        OnUpdated(keys);
    }

    bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
    {
        // Matches on key only and ignores the value in the pair; the interface Remove below does
        // the same.
        return _Values.ContainsKey(item.Key);
    }

    void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
    {
        _Values.ToArray().CopyTo(array, arrayIndex);
    }

    bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
    {
        if (_Values.Remove(item.Key))
        {
            OnUpdated(item.Key);
            return true;
        }

        return false;
    }

    public int Count => _Values.Count;

    bool ICollection<KeyValuePair<string, object>>.IsReadOnly => false;

    public class MetadataKeyEqualityComparer : IEqualityComparer<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Compares pairs by ordinal key alone, ignoring values.
        /// </summary>
        public bool Equals(KeyValuePair<string, object> x, KeyValuePair<string, object> y)
        {
            return string.Equals(x.Key, y.Key, StringComparison.Ordinal);
        }

        public int GetHashCode(KeyValuePair<string, object> obj)
        {
            // ReSharper disable once StringGetHashCode
            return obj.Key.GetHashCode(StringComparison.Ordinal);
        }
    }

    public bool Equals(Metadata other)
    {
        if (other is null)
            return false;

        if (Count != other.Count)
            return false;

        // With equal counts, finding every key of this bag in the other means both hold the same
        // key set. Values then compare with object.Equals, so boxed 5 equals boxed 5, but two
        // distinct arrays with the same content do not.
        foreach (var kvp in _Values)
        {
            if (other._Values.TryGetValue(kvp.Key, out var item))
            {
                if (Equals(kvp.Value, item))
                    continue;

                return false;
            }

            return false;
        }

        return true;
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if (ReferenceEquals(this, obj))
            return true;
        return obj is Metadata other && Equals(other);
    }

    public override int GetHashCode()
    {
        // Seeds with the count, then folds in each key's ordinal hash and the value's hash in
        // enumeration order.
        return _Values.Aggregate(Count, (current, kvp) => HashCode.Combine(current, kvp.Key.GetHashCode(StringComparison.Ordinal), kvp.Value));
    }

    public void MergeMetadata(Metadata metadata)
    {
        ArgumentNullException.ThrowIfNull(metadata);

        var range = metadata.ToList();

        // Incoming keys overwrite matching ones and other existing keys stay. Every incoming key
        // is reported, even when its value did not change.
        foreach (var kvp in range)
            _Values[kvp.Key] = kvp.Value;

        OnUpdated(range.Select(x => x.Key).ToArray());
    }

    internal class MetadataDebuggerDisplay
    {
        private readonly Metadata _Metadata;

        public MetadataDebuggerDisplay(Metadata metadata)
        {
            _Metadata = metadata;
        }

        /// <summary>
        /// Built once by reflection from the public constants of MetadataKey, mapping each
        /// constant's value to its field name so the debugger shows names instead of raw keys. Two
        /// constants sharing a value would make ToDictionary throw on first use.
        /// </summary>
        private static IReadOnlyDictionary<string, string> ValueMapping { get; } =
            typeof(MetadataKey)
                .GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy)
                .Where(field => field is { IsLiteral: true, IsInitOnly: false })
                .Select(field => new { field, value = field.GetValue(null)?.ToString() })
                .Where(a => a is { value: not null })
                .Select(a => new { a.value, a.field.Name })
                .ToDictionary(x => x.value, x => x.Name);

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        public MetadataDebuggerDisplayRow[] Rows
        {
            get
            {
                var rows = new MetadataDebuggerDisplayRow[_Metadata.Count];
                var index = 0;

                foreach (var kvp in _Metadata)
                {
                    // A key with no matching constant leaves name null, and the row display falls
                    // back to the key.
                    ValueMapping.TryGetValue(kvp.Key, out var name);
                    rows[index++] = new MetadataDebuggerDisplayRow(name, kvp.Key, kvp.Value);
                }

                return rows;
            }
        }

        [DebuggerDisplay("{Name ?? Key} = {Value}")]
        internal record MetadataDebuggerDisplayRow(string Name, string Key, object Value);
    }

    public record MetadataUpdated(Metadata Sender, ReadOnlyMemory<string> Keys)
    {
        /// <summary>
        /// Key reported when the metadata is attached to a node.
        /// </summary>
        public const string NodeAttached = "NodeAttached";
    }

    private class ChangeBatch(Metadata sender) : Disposable
    {
        public HashSet<string> Changes { get; } = new();

        public Metadata Sender { get; } = sender;

        public int ReferenceCount { get; set; } = 0;

        protected override void Dispose(bool disposing)
        {
            if (!disposing)
                return;

            // The slot is cleared before posting, so handlers that change this metadata post at
            // once rather than adding to a finished batch. Changes come from a HashSet, so each
            // key appears once and order is not kept.
            if (--ReferenceCount is 0)
            {
                Sender._Batches.Value = null;
                if (Changes.ToArray() is { Length: > 0 } changes)
                    Sender.PostUpdated(changes);
            }
        }

        public void Add(string[] keys)
        {
            for (var i = 0; i < keys.Length; i++)
                Changes.Add(keys[i]);
        }
    }

    /// <summary>
    /// ReportHiddenKeys starts from a copy of this set and adds three more keys.
    /// </summary>
    public static IReadOnlySet<string> EditorHiddenKeys { get; } = new HashSet<string>
    {
        MetadataKey.EndNodeId,            //= "59857544-7A1C-4501-A9ED-4A5D24CE9EED";
        MetadataKey.EndNodeName,          //= "4F1F471B-1DE6-4B14-8373-FE76D8E3234F";
        MetadataKey.EndNodeType,          //= "8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96";
        MetadataKey.IsSynthetic,          //= "9A7B8920-8480-4236-B6EB-8D344C29100B";

        MetadataKey.ConcatId,             //= "22E2CDCA-56DA-426D-A832-2E33D156D31C";
        MetadataKey.ConcatInputIndex,     //= "40E99B76-C8D9-4C06-BE3E-03F80E44FA2A";

        MetadataKey.CompositeId,          //= "64e91974-b5c0-4afa-b33c-4017e26105a0";
        MetadataKey.CompositeSlot,        //= "7ab17728-b3e3-4b44-bb81-1b8b98fecd99";
        MetadataKey.CompositeSlotName,    //= "0352cc4f-ae0d-4215-9f24-73091b992a99";
    };

    public static IReadOnlySet<string> ReportHiddenKeys { get; } = new HashSet<string>(EditorHiddenKeys)
    {
        MetadataKey.RelativeElapsedSeconds,           //= "6CD2912E-13C4-437F-AFED-6A6178EC5F0F";
        MetadataKey.AddedSpatialReportTime,           //= "225C4746-A648-443F-AFE2-6772AF009E03";
        MetadataKey.AddedTemporalReportTime,          //= "5AA97C38-A330-4165-AA66-DF52D2A3B5B9";
    };
    
    /// <summary>
    /// A separate set, not built from the hidden sets, though three of its keys are also in
    /// ReportHiddenKeys.
    /// </summary>
    public static IReadOnlySet<string> ImageReportKeys { get; } = new HashSet<string>
    {
        MetadataKey.Addr,                             //= "A85B2DA7-DBC1-4828-BBD3-40B3F86B8EB4";
        MetadataKey.CueID,                            //= "ec408499-23e6-489c-864c-5ae89878bb12";
        MetadataKey.RelativeElapsedSeconds,           //= "6CD2912E-13C4-437F-AFED-6A6178EC5F0F";
        MetadataKey.AddedSpatialReportTime,           //= "225C4746-A648-443F-AFE2-6772AF009E03";
        MetadataKey.AddedTemporalReportTime,          //= "5AA97C38-A330-4165-AA66-DF52D2A3B5B9";
        MetadataKey.LaooWorkingDirectory,             //= "CCB27298-0B34-4A8D-8321-E3DAE506604A";
    };
}
