/*
 * Extension methods that read and write named values on a Metadata instance, each tied to a fixed
 * string key through Metadata.Get and Metadata.Set. Most members are one-key accessors. The
 * date-time group keeps three keys in step: a file date-time, an original date-time and a legacy
 * offset in milliseconds. Several of these methods fold the legacy offset into the two date-times
 * and then remove it, grouping those writes in a BatchChanges scope and using the project's
 * current time zone when none is passed. The default display pair goes through a key name stored
 * in the metadata itself and falls back to the title key.
 */
using INPUT.Lib.NodeData;
using INPUT.Lib.Models;
using System.Collections.Generic;

namespace INPUT.Lib.Extensions;

/// <summary>
/// Every member rejects a null metadata with ArgumentNullException before touching any key, so
/// callers get that exception rather than a failure inside Get or Set.
/// </summary>
public static class MetadataMixins
{
   #region Settings Metadata
   #region GetDefaultDisplayMapping
   /// <summary>
   /// Reads the key name stored under the display-key entry and returns the value under that name,
   /// or under the title key when the name is null or whitespace. For example, a stored name
   /// "Exhibit" returns the entry under "Exhibit" through ToString. A null entry gives null through
   /// the conditional access.
   /// </summary>
   public static string GetDefaultDisplay(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      var defaultDisplay = metadata.Get<string>("59857544-7A1C-4501-A9ED-4A5D24CE9EED");
      var key = string.IsNullOrWhiteSpace(defaultDisplay) ? "12CEAC64-75CD-4004-818F-E19D0387C6C0" : defaultDisplay;
      return metadata.Get<object>(key)?.ToString();
   }
   #endregion
   #region SetDefaultDisplayMapping
   /// <summary>
   /// Writes through the same redirect as GetDefaultDisplay, so with no display key set this
   /// overwrites the title entry.
   /// </summary>
   public static void SetDefaultDisplay(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      var defaultDisplay = metadata.Get<string>("59857544-7A1C-4501-A9ED-4A5D24CE9EED");
      var key = string.IsNullOrWhiteSpace(defaultDisplay) ? "12CEAC64-75CD-4004-818F-E19D0387C6C0" : defaultDisplay;
      metadata.Set<object>(key, value);
   }
   #endregion
   #region GetDefaultDisplayKey
   /// <summary>
   /// Returns the redirect key name itself, not the value it points to; a null or blank result
   /// means the display accessors use the title key.
   /// </summary>
   public static string GetDefaultDisplayKey(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<string>("59857544-7A1C-4501-A9ED-4A5D24CE9EED");
   }
   #endregion
   #region SetDefaultDisplayKeyName
   public static void SetDefaultDisplayKey(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("59857544-7A1C-4501-A9ED-4A5D24CE9EED", value);
   }
   #endregion
   #region GetDefaultNarrativeReportKeys
   /// <summary>
   /// Returns the list exactly as Get yields it, which callers must allow to be null when nothing
   /// was stored.
   /// </summary>
   public static IList<string> GetDefaultNarrativeReportKeys(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<IList<string>>("4F1F471B-1DE6-4B14-8373-FE76D8E3234F");
   }
   #endregion
   #region AddDefaultNarrativeReportKey
   /// <summary>
   /// A missing list starts as a new empty one. The value is appended only if it is not already
   /// present, and the list is then always written back. The empty branch skips Contains because an
   /// empty list has nothing to duplicate.
   /// </summary>
   public static void AddDefaultNarrativeReportKey(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      var keys = GetDefaultNarrativeReportKeys(metadata) ?? [];
      if (keys.Count > 0)
      {
         if (!keys.Contains(value)) keys.Add(value);
      }
      else
      {
         keys.Add(value);
      }

      SetDefaultNarrativeReportKeys(metadata, keys);
   }
   #endregion
   #region RemoveDefaultNarrativeReportKey
   /// <summary>
   /// Removes one occurrence of value from the stored list, or does nothing when no list is stored.
   /// The setter is called only when the list ends up empty, and it then stores null rather than an
   /// empty list.
   /// </summary>
   public static void RemoveDefaultNarrativeReportKey(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      var keys = GetDefaultNarrativeReportKeys(metadata);
      if (keys != null)
      {
         keys.Remove(value);
         if (keys.Count == 0) SetDefaultNarrativeReportKeys(metadata, null);
      }
   }
   #endregion
   #region SetDefaultNarrativeReportKeys
   public static void SetDefaultNarrativeReportKeys(this Metadata metadata, IList<string> value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("4F1F471B-1DE6-4B14-8373-FE76D8E3234F", value);
   }
   #endregion
   #endregion
   #region Public Metadata Mixins
   #region GetTitle
   /// <summary>
   /// The title key is also the fallback target of GetDefaultDisplay and SetDefaultDisplay, so both
   /// paths can change this same entry.
   /// </summary>
   public static string GetTitle(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<string>("12CEAC64-75CD-4004-818F-E19D0387C6C0");
   }
   #endregion
   #region SetTitle
   public static void SetTitle(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("12CEAC64-75CD-4004-818F-E19D0387C6C0", value);
   }
   #endregion
   #region GetNarrativeReportText
   public static string GetNarrativeReportText(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<string>("760DF3A7-9ABD-4951-A15A-9EE1ECE428E1");
   }
   #endregion
   #region SetNarrativeReportText
   public static void SetNarrativeReportText(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("760DF3A7-9ABD-4951-A15A-9EE1ECE428E1", value);
   }
   #endregion
   #region GetLocationName
   public static string GetLocationName(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<string>("5AA97C38-A330-4165-AA66-DF52D2A3B5B9");
   }
   #endregion
   #region SetLocationName
   public static void SetLocationName(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("5AA97C38-A330-4165-AA66-DF52D2A3B5B9", value);
   }
   #endregion
   #region GetLocationAddres
   public static string GetLocationAddress(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<string>("6CD2912E-13C4-437F-AFED-6A6178EC5F0F");
   }
   #endregion
   #region SetLocationAddress
   public static void SetLocationAddress(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("6CD2912E-13C4-437F-AFED-6A6178EC5F0F", value);
   }
   #endregion
   #region GetLocationLatLong
   /// <summary>
   /// The pin location and the map center use separate keys, so setting one leaves the other
   /// unchanged.
   /// </summary>
   public static GpsLocation GetLocationLatLong(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<GpsLocation>("225C4746-A648-443F-AFE2-6772AF009E03");
   }
   #endregion
   #region SetLocationLatLong
   public static void SetLocationLatLong(this Metadata metadata, GpsLocation value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("225C4746-A648-443F-AFE2-6772AF009E03", value);
   }
   #endregion
   #region GetMapCenter
   public static GpsLocation GetMapCenter(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<GpsLocation>("CCB27298-0B34-4A8D-8321-E3DAE506604A");
   }
   #endregion
   #region SetMapCenter
   public static void SetMapCenter(this Metadata metadata, GpsLocation value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("CCB27298-0B34-4A8D-8321-E3DAE506604A", value);
   }
   #endregion
   #region GetFileDateTime
   /// <summary>
   /// Returns the stored file date-time adjusted for display. A legacy offset may first be migrated
   /// into stored values, so this getter can write to metadata.
   /// </summary>
   public static System.DateTime? GetFileDateTime(this Metadata metadata, System.TimeZoneInfo timeZone = null)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);
      // A null zone falls back to the project zone current at call time, and that zone is used
      // only for converting UTC values.
      timeZone ??= FileList.ProjectTimeZone.Current;

      var metadataDateTime = metadata.Get<System.DateTime?>("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A");
      // With no file date-time stored, null is returned before any legacy migration, so the offset
      // stays in place.
      if (metadataDateTime == null) return null;
      var dateTime = metadataDateTime.Value;

      // Handle legacy time offset, this assumes that it was applied since a get of metadataDateTime was not null
      var legacyOffset = metadata.Get<double?>("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96");
      if (legacyOffset.HasValue)
      {
         var value = legacyOffset.GetValueOrDefault();
         var originalDateTime = metadata.Get<System.DateTime?>("22E2CDCA-56DA-426D-A832-2E33D156D31C");
         // Migration runs only when no original date-time exists. If one is already stored, the
         // legacy offset is left as is and the file date-time is returned without adding it.
         if (originalDateTime == null)
         {
            // Create the original time code and remove the offset, then update the file time with the corrected offset
            using (metadata.BatchChanges())
            {
               metadata.Remove("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96");
               metadata.Set("22E2CDCA-56DA-426D-A832-2E33D156D31C", dateTime);
               // The pre-offset time becomes the original and the shifted time becomes the file
               // time. For example, 10:00 with an offset of 3,600,000 stores 10:00 as the original
               // and 11:00 as the file time. Adding a TimeSpan keeps the DateTimeKind.
               metadata.Set("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A", dateTime = dateTime + System.TimeSpan.FromMilliseconds(value));
            }
         }
      }

      // UTC values are converted into the zone. Local values are only relabelled Unspecified, with
      // no clock shift. Unspecified values pass through unchanged.
      return dateTime.Kind switch
      {
         System.DateTimeKind.Utc => System.TimeZoneInfo.ConvertTimeFromUtc(dateTime, timeZone),
         System.DateTimeKind.Local => System.DateTime.SpecifyKind(dateTime, System.DateTimeKind.Unspecified),
         _ => dateTime
      };
   }
   #endregion
   #region SetFileDateTime
   /// <summary>
   /// Stores a new file date-time and makes sure an original date-time exists, deriving it from any
   /// legacy offset, then drops that offset. All writes share one batch.
   /// </summary>
   public static void SetFileDateTime(this Metadata metadata, System.DateTime? value, System.TimeZoneInfo timeZone = null)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);
      timeZone ??= FileList.ProjectTimeZone.Current;

      using (metadata.BatchChanges())
      {
         var metadataDateTime = metadata.Get<System.DateTime?>("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A");
         // If the stored value is UTC and the caller passes an Unspecified time, the input is
         // treated as wall-clock time in the zone and converted to UTC. This keeps the stored kind
         // consistent. A Local or UTC input is stored as given.
         if (metadataDateTime.HasValue && (metadataDateTime ?? default).Kind == System.DateTimeKind.Utc && value.HasValue && value.Value.Kind == System.DateTimeKind.Unspecified)
            value = System.TimeZoneInfo.ConvertTimeToUtc(value.Value, timeZone);

         metadata.Set("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A", value);

         // A null value clears the file date-time and returns here, leaving the original and any
         // legacy offset untouched. The using block still disposes the batch.
         if (!value.HasValue) return;

         var originalDateTime = value.Value;

         // Handle legacy time offset, remove and set original time
         var metadataLegacyOffset = metadata.Get<double?>("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96");
         if (metadataLegacyOffset.HasValue)
         {
            var offset = metadataLegacyOffset.GetValueOrDefault();
            // Undoes the legacy shift to recover the original. For example, 11:00 with a 3,600,000
            // ms offset gives 10:00.
            originalDateTime -= System.TimeSpan.FromMilliseconds(offset);
         }

         var metadataOriginalDateTime = metadata.Get<System.DateTime?>("22E2CDCA-56DA-426D-A832-2E33D156D31C");
         // An existing original is never overwritten here. Only a missing one is filled from the
         // new file time.
         if (metadataOriginalDateTime == null)
            metadata.Set("22E2CDCA-56DA-426D-A832-2E33D156D31C", originalDateTime);


         // Remove the legacy offset
         metadata.Remove("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96");

      }
   }
   #endregion
   #region GetOriginalDateTime
   /// <summary>
   /// Returns the stored original directly when present. The timeZone argument is only used on the
   /// fallback path.
   /// </summary>
   public static System.DateTime? GetOriginalDateTime(this Metadata metadata, System.TimeZoneInfo timeZone = null)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      if (metadata.Get<System.DateTime?>("22E2CDCA-56DA-426D-A832-2E33D156D31C") is System.DateTime originalDateTime)
         return originalDateTime;

      // Handle legacy time offset
      GetFileDateTime(metadata, timeZone);
      return metadata.Get<System.DateTime?>("22E2CDCA-56DA-426D-A832-2E33D156D31C");
   }
   #endregion
   #region SetOriginalDateTime
   /// <summary>
   /// Stores the original, including null. A non-null value fills in a missing file date-time and
   /// leaves an existing one alone.
   /// </summary>
   public static void SetOriginalDateTime(this Metadata metadata, System.DateTime? value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      using (metadata.BatchChanges())
      {
         metadata.Set("22E2CDCA-56DA-426D-A832-2E33D156D31C", value);
         if (value != null)
         {
            // Generate the video creation time
            if (metadata.Get<System.DateTime?>("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A") == null)
            {
               // A missing legacy offset counts as zero, so the new file time equals the original.
               // With 1,800,000 ms and an original of 09:00, the file time becomes 09:30.
               var offset = metadata.Get<double?>("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96") ?? 0.0;
               metadata.Set("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A", value + System.TimeSpan.FromMilliseconds(offset));

               // Remove the legacy offset
               metadata.Remove("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96");
            }
         }
      }
   }
   #endregion
   #region ClearDateTime
   /// <summary>
   /// Clears all three date-time keys in one batch, so no partial state with only a legacy offset
   /// or only one date-time is left behind.
   /// </summary>
   public static void ClearDateTime(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      using (metadata.BatchChanges())
      {
         metadata.Remove("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A");
         metadata.Remove("22E2CDCA-56DA-426D-A832-2E33D156D31C");

         metadata.Remove("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96");
      }
   }
   #endregion
   #region GetDateTimeOffset
   /// <summary>
   /// Returns file minus original when both are stored, else the legacy offset, else null. DateTime
   /// subtraction ignores Kind, hence the correction below.
   /// </summary>
   public static System.TimeSpan? GetDateTimeOffset(this Metadata metadata, System.TimeZoneInfo timeZone = null)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);
      timeZone ??= FileList.ProjectTimeZone.Current;

      if (metadata.Get<System.DateTime?>("22E2CDCA-56DA-426D-A832-2E33D156D31C") is System.DateTime originalDateTime && metadata.Get<System.DateTime?>("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A") is System.DateTime fileDateTime)
      {
         var offset = fileDateTime - originalDateTime;
         // A UTC file time is compared with an unconverted original, so the zone's UTC offset at
         // that instant is added back. With an original of 10:00, a file time of 15:00 UTC and a
         // zone at UTC-5, the result is 5h + (-5h) = 0.
         if (fileDateTime.Kind == System.DateTimeKind.Utc)
            offset += timeZone.GetUtcOffset(fileDateTime);
         return offset;
      }

      if (metadata.Get<double?>("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96") is double legacyOffset)
         return System.TimeSpan.FromMilliseconds(legacyOffset);

      return null;
   }
   #endregion
   #region SetDateTimeOffset
   /// <summary>
   /// The inverse of GetDateTimeOffset. When an original exists, the offset is turned into a new
   /// file date-time. Otherwise it is kept as a legacy millisecond value.
   /// </summary>
   public static void SetDateTimeOffset(this Metadata metadata, System.TimeSpan? value, System.TimeZoneInfo timeZone = null)
   {
      timeZone ??= FileList.ProjectTimeZone.Current;

      System.ArgumentNullException.ThrowIfNull(metadata);

      using (metadata.BatchChanges())
      {
         // GetOriginalDateTime may migrate a legacy offset first. That write happens inside this
         // batch.
         if (metadata.GetOriginalDateTime(timeZone) is System.DateTime originalDateTime)
         {
            if (value.HasValue)
            {
               var offset = value.GetValueOrDefault();
               // Account for local time to UTC conversion
               if (originalDateTime.Kind == System.DateTimeKind.Utc)
                  value = offset - timeZone.GetUtcOffset(originalDateTime);
            }

            // A null value makes the sum null, which clears the file date-time. The legacy offset
            // is removed in either case.
            metadata.Set("40E99B76-C8D9-4C06-BE3E-03F80E44FA2A", originalDateTime + value);
            metadata.Remove("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96");
         }
         else
         {
            // With no original, a null value stores null under the legacy key instead of removing
            // it.
            metadata.Set("8ACFC384-ECF9-4DFB-BC38-366C6F2B0A96", value?.TotalMilliseconds);
         }
      }
   }
   #endregion


   #region GetNodeHasUniqueTimestamps
   /// <summary>
   /// Nullable, so unset, true and false are three distinct states passed through from the store.
   /// </summary>
   public static bool? GetNodeHasUniqueTimestamps(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<bool?>("9A7B8920-8480-4236-B6EB-8D344C29100B");
   }
   #endregion
   #region SetNodeHasUniqueTimestamps
   public static void SetNodeHasUniqueTimestamps(this Metadata metadata, bool? value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("9A7B8920-8480-4236-B6EB-8D344C29100B", value);
   }
   #endregion

   #region SetNodeHasContentWarning
   /// <summary>
   /// False is stored by removing the key rather than writing false, so only true values occupy the
   /// entry.
   /// </summary>
   public static void SetNodeHasContentWarning(this Metadata metadata, bool value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      if (value)
      {
         metadata.Set("3EF4257D-0578-4396-9E60-91A3BD34F426", value);
      }
      else
      {
         metadata.Remove("3EF4257D-0578-4396-9E60-91A3BD34F426");
      }
   }
   #endregion
   #region GetNodeHasContentWarning
   /// <summary>
   /// Reads the flag as a non-nullable bool, so what a removed key yields depends on
   /// Metadata.Get&lt;bool&gt;.
   /// </summary>
   public static bool GetNodeHasContentWarning(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<bool>("3EF4257D-0578-4396-9E60-91A3BD34F426");
   }
   #endregion
   #endregion

   #region Demo Metadata Mixins
      #region GetPersonName
      /// <summary>
      /// Demo accessors are plain string pairs. Each getter returns Get&lt;string&gt; for its key,
      /// and each setter stores the given string, null included.
      /// </summary>
      public static string GetPersonName(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("1D5EF253-34E7-40B5-8C34-F8D0522568F6");
      }
      #endregion
      #region SetPersonName
      public static void SetPersonName(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("1D5EF253-34E7-40B5-8C34-F8D0522568F6", value);
      }
      #endregion
      #region GetPersonDescription
      public static string GetPersonDescription(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("39A09DFD-BCD1-4EB9-98CE-006242962AD9");
      }
      #endregion
      #region SetPersonDescription
      public static void SetPersonDescription(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("39A09DFD-BCD1-4EB9-98CE-006242962AD9", value);
      }
      #endregion
      #region GetPersonAge
      /// <summary>
      /// Age is kept as a string, so no numeric parsing or range check happens here. The same holds
      /// for height below.
      /// </summary>
      public static string GetPersonAge(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("E42B00F9-88FD-4A4B-A2F2-76F2B82BACDA");
      }
      #endregion
      #region SetPersonAge
      public static void SetPersonAge(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("E42B00F9-88FD-4A4B-A2F2-76F2B82BACDA", value);
      }
      #endregion
      #region GetPersonHeight
      public static string GetPersonHeight(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("609DF2A6-9C01-4C99-A679-6ED2B69E6787");
      }
      #endregion
      #region SetPersonHeight
      public static void SetPersonHeight(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("609DF2A6-9C01-4C99-A679-6ED2B69E6787", value);
      }
      #endregion
      #region GetPersonGender
      public static string GetPersonGender(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("68F5CD06-CAD0-453E-9980-2D9EB48E5275");
      }
      #endregion
      #region SetPersonGender
      public static void SetPersonGender(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("68F5CD06-CAD0-453E-9980-2D9EB48E5275", value);
      }
      #endregion
      #region GetActivity
      public static string GetActivity(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("763397AC-4E48-4E46-8595-1A3D85957C83");
      }
      #endregion
      #region SetActivity
      public static void SetActivity(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("763397AC-4E48-4E46-8595-1A3D85957C83", value);
      }
      #endregion
      #region GetObject
      public static string GetObject(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("6F212EDD-B046-4C6B-890D-587604AA19B9");
      }
      #endregion
      #region SetObject
      public static void SetObject(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("6F212EDD-B046-4C6B-890D-587604AA19B9", value);
      }
      #endregion
      #region GetType
      /// <summary>
      /// Called as metadata.GetType(), the instance method Object.GetType wins overload resolution.
      /// This accessor is reached only by calling MetadataMixins.GetType(metadata).
      /// </summary>
      public static string GetType(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("BFA648B4-AEDF-471B-A858-4735987516F9");
      }
      #endregion
      #region SetType
      public static void SetType(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("BFA648B4-AEDF-471B-A858-4735987516F9", value);
      }
      #endregion
      #region GetParentFile
      /// <summary>
      /// Stores a reference to a parent as plain text. No lookup or validation of the named file
      /// happens here.
      /// </summary>
      public static string GetParentFile(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("F4BA5976-3D13-4C83-A0D2-3A8C22A5D09");
      }
      #endregion
      #region SetParentFile
      public static void SetParentFile(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("F4BA5976-3D13-4C83-A0D2-3A8C22A5D09", value);
      }

      #endregion
      #region GetExhibitReference
      public static string GetExhibitReference(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("ec408499-23e6-489c-864c-5ae89878bb12");
      }
      #endregion
      #region SetExhibitReference
      public static void SetExhibitReference(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("ec408499-23e6-489c-864c-5ae89878bb12", value);
      }
      #endregion
      #region GetExhibitDescription
      public static string GetExhibitDescription(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("A85B2DA7-DBC1-4828-BBD3-40B3F86B8EB4");
      }
      #endregion
      #region SetExhibitDescription
      public static void SetExhibitDescription(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("A85B2DA7-DBC1-4828-BBD3-40B3F86B8EB4", value);
      }
      #endregion
      #region GetSubclipStartTime
      /// <summary>
      /// Start and end times are kept as strings, so nothing here parses them or checks that the
      /// start comes before the end.
      /// </summary>
      public static string GetSubclipStartTime(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("4E64799F-901C-40DA-918A-DD8F1B0655FE");
      }
      #endregion
      #region SetSubclipStartTime
      public static void SetSubclipStartTime(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("4E64799F-901C-40DA-918A-DD8F1B0655FE", value);
      }
      #endregion
      #region GetSubclipEndTime
      public static string GetSubclipEndTime(this Metadata metadata)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         return metadata.Get<string>("52F1AB52-85B5-49E6-90DB-B6CE6F303D1B");
      }
      #endregion
      #region SetSubclipEndTime
      public static void SetSubclipEndTime(this Metadata metadata, string value)
      {
         System.ArgumentNullException.ThrowIfNull(metadata);
         metadata.Set("52F1AB52-85B5-49E6-90DB-B6CE6F303D1B", value);
      }
   #endregion
   #endregion
   #region Settings Values
   #region SetMarkerTimestamp
   /// <summary>
   /// SetMarkerTimestamp and GetMarkerTime share one key, so they form a pair even though their
   /// names differ.
   /// </summary>
   public static void SetMarkerTimestamp(this Metadata metadata, string value)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      metadata.Set("83D0A470-510C-4A2B-AAF1-6CE121DC2660", value);
   }
   #endregion
   #region GetMarkerTimestamp
   public static string GetMarkerTime(this Metadata metadata)
   {
      System.ArgumentNullException.ThrowIfNull(metadata);

      return metadata.Get<string>("83D0A470-510C-4A2B-AAF1-6CE121DC2660");
   }
   #endregion
   #endregion
}
