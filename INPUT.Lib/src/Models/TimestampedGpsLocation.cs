/*
 * A GPS position with a time, printed with the base record's members followed by the timestamp.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace INPUT.Lib.Models;

public record TimestampedGpsLocation : GpsLocation
{
   [JsonConstructor]
   public TimestampedGpsLocation(double latitude, double longitude, DateTime timeStamp)
       : base(latitude, longitude)
   {
      this.Latitude = latitude;
      this.Longitude = longitude;
      this.TimeStamp = timeStamp;
   }

   /// <summary>
   /// Without a time, DateTime.MaxValue is stored.
   /// </summary>
   public TimestampedGpsLocation(double latitude, double longitude)
       : this(latitude, longitude, DateTime.MaxValue)
   {
   }

   public DateTime TimeStamp { get; init; }

   protected override bool PrintMembers(StringBuilder builder)
   {
      // The separator is added only when the base printed members, avoiding a leading comma.
      if (base.PrintMembers(builder))
      {
         builder.Append(", ");
      }

      builder.Append($"{nameof(this.TimeStamp)} = {this.TimeStamp}");
      return true;
   }
}
