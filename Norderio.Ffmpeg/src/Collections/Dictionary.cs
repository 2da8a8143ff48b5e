/*
 * Exposes an FFmpeg AVDictionary as a string-to-string IDictionary. The struct holds the address
 * of an av_malloc'd slot that contains the dictionary pointer. Because of that slot, av_dict_set
 * can replace the dictionary and every copy of the struct still sees the current one. Lookups go
 * through av_dict_get, while Count, Keys, Values, copying and enumeration walk the entries with
 * av_dict_iterate through the nested Iterator. Removing and clearing throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Norderio.Ffmpeg.native.avutil;

namespace Norderio.Ffmpeg.Collections;

public readonly partial struct Dictionary : IDictionary<string, string>, IDisposable, IEquatable<Dictionary>
{
    
    /// <summary>
    /// Wraps an existing pointer-to-pointer without allocating or initializing it.
    /// </summary>
    internal unsafe Dictionary(AVDictionary** reference)
    {
        Pointer = (nint) reference;
    }

    /// <summary>
    /// Allocates the slot and sets it to null, which FFmpeg treats as an empty dictionary. The
    /// first av_dict_set then creates the real dictionary and writes its address into the slot.
    /// </summary>
    public unsafe Dictionary()
        : this((AVDictionary**) C.av_malloc((nuint) sizeof(AVDictionary*)))
    {
        *(AVDictionary**) Pointer = null;
    }

    public Dictionary(IEnumerable<KeyValuePair<string, string>> entries)
        : this()
    {
        // Goes through the indexer, so a later entry with a repeated key overwrites an earlier one
        // instead of throwing as Add would.
        foreach (var entry in entries)
        {
            this[entry.Key] = entry.Value;
        }
    }
    
    public unsafe void Dispose()
    {
        // av_dict_free frees the dictionary and its entries and sets the slot back to null, so
        // copies of this struct then see an empty dictionary.
        C.av_dict_free((AVDictionary**) Pointer);
    }

    nint Pointer { get; init; }

    internal unsafe AVDictionary** Native => (AVDictionary**) Pointer;

    public unsafe string this[string key]
    {
        get
        {
            if (!TryGetValue(key, out var value))
            {
                throw new KeyNotFoundException("Key not found: " + key);
            }
            return value;
        }
        // Passes flags 0 to av_dict_set, which replaces any existing value for the key, so
        // assignment works as insert-or-update.
        set => C.av_dict_set((AVDictionary**) Pointer, key, value, 0);
    }

    /// <summary>
    /// Returns the first entry matching the key, or null. The null previous-entry argument starts
    /// the search at the beginning.
    /// </summary>
    private unsafe AVDictionaryEntry* Entry(string key) => C.av_dict_get(*Native, key, null, 1);

    /// <summary>
    /// Builds a new list on every call, so the result is a snapshot that does not follow later
    /// changes.
    /// </summary>
    public ICollection<string> Keys
    {
        get
        {
            List<string> keys = new List<string>();
            keys.AddRange(this.AsEnumerable().Select(x => x.Key));
            return keys;
        }
    }

    public ICollection<string> Values
    {
        get
        {
            List<string> values = new List<string>();
            values.AddRange(this.AsEnumerable().Select(x => x.Value));
            return values;
        }
    }

    /// <summary>
    /// No count is stored, so each call walks every entry, an O(n) cost.
    /// </summary>
    public unsafe int Count
    {
        get
        {
            var count = 0;

            AVDictionaryEntry* entry = null;
            while ((entry = C.av_dict_iterate(*Native, entry)) != null)
            {
                count++;
            }

            return count;
        }
    }

    public bool IsReadOnly => false;

    /// <summary>
    /// Checks first because the indexer setter would silently overwrite an existing key.
    /// </summary>
    public void Add(string key, string value)
    {
        if (ContainsKey(key))
        {
            throw new ArgumentException(key + " already exists within the dictionary", nameof(key));
        }

        this[key] = value;
    }

    public void Add(KeyValuePair<string, string> item)
    {
        Add(item.Key, item.Value);
    }

    public void Clear() => throw new NotSupportedException();

    public unsafe bool Contains(KeyValuePair<string, string> item)
    {
        // The loop body always returns on its first pass, so it acts as an if. A matching key then
        // leads to an ordinal comparison of the values.
        var entry = Entry(item.Key);
        while (entry != null)
        {
            if (item.Key != Marshal.PtrToStringUTF8((nint) entry->key)) return false;
            return item.Value == Marshal.PtrToStringUTF8((nint) entry->value);
        }

        return false;
    }

    public unsafe bool ContainsKey(string key) => Entry(key) != null;

    void ICollection<KeyValuePair<string, string>>.CopyTo(KeyValuePair<string, string>[] array, int arrayIndex)
    {
        using var enumerator = GetEnumerator();
        // Stops at whichever runs out first, the array or the entries. With arrayIndex 2 in a
        // length-5 array and 4 entries, slots 2 to 4 receive the first three entries.
        for (var index = arrayIndex; index < array.Length; index++)
        {
            if (!enumerator.MoveNext()) break;
            array[index] = enumerator.Current;
        }
    }

    public unsafe IEnumerator<KeyValuePair<string, string>> GetEnumerator()
    {
        // The iterator captures the dictionary pointer held in the slot at this moment, not the
        // slot itself.
        return new Iterator(*Native);
    }

    public bool Remove(string key) => throw new NotSupportedException();

    public bool Remove(KeyValuePair<string, string> item) => throw new NotSupportedException();

    public unsafe bool TryGetValue(string key, [MaybeNullWhen(false)] out string value)
    {
        value = null;
        var entry = Entry(key);
        if (entry == null) return false;
        value = Marshal.PtrToStringUTF8((nint) entry->value);
        return true;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    private bool PrintMembers(StringBuilder builder)
    {
        // Formats entries as "k1 = v1, k2 = v2". An empty dictionary gives
        // "Norderio.Ffmpeg.Collections.Dictionary {  }", with two spaces.
        builder.Append(string.Join(", ", this.Select(x => $"{x.Key} = {x.Value}")));
        return true;
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        builder.Append("Norderio.Ffmpeg.Collections.Dictionary");
        builder.Append(" { ");
        if (PrintMembers(builder))
        {
            builder.Append(' ');
        }

        builder.Append('}');
        return builder.ToString();
    }

    public static bool operator !=(Dictionary left, Dictionary right)
    {
        return !(left == right);
    }

    public static bool operator ==(Dictionary left, Dictionary right)
    {
        return left.Equals(right);
    }

    public override int GetHashCode()
    {
        return EqualityComparer<nint>.Default.GetHashCode(Pointer);
    }

    public override bool Equals(object? obj)
    {
        return obj is Dictionary other && Equals(other);
    }

    /// <summary>
    /// Equality is by slot address. Two dictionaries with identical entries but separate
    /// allocations are unequal, while copies of one struct are equal.
    /// </summary>
    public bool Equals(Dictionary other)
    {
        return EqualityComparer<nint>.Default.Equals(Pointer, other.Pointer);
    }

    /// <summary>
    /// Keeps the last visited entry and passes it to av_dict_iterate, which returns the following
    /// entry, or the first entry when given null.
    /// </summary>
    internal class Iterator : IEnumerator<KeyValuePair<string, string>>
    {
        public unsafe Iterator(AVDictionary* reference)
        {
            Native = reference;
        }

        private unsafe AVDictionaryEntry* Entry { get; set; }
        private unsafe AVDictionary* Native { get; }

        public unsafe KeyValuePair<string, string> Current
        {
            get
            {
                var key = Marshal.PtrToStringUTF8((nint) Entry->key);
                var value = Marshal.PtrToStringUTF8((nint) Entry->value);
                return new KeyValuePair<string, string>(key, value);
            }
        }

        object IEnumerator.Current => Current;

        public void Dispose()
        {
        }

        public unsafe bool MoveNext()
        {
            // Returns false once av_dict_iterate yields null after the last entry.
            Entry = C.av_dict_iterate(Native, Entry);
            return Entry != null;
        }

        public unsafe void Reset()
        {
            // Clearing the position makes the next MoveNext start again from the first entry.
            Entry = null;
        }
    }
}
