/*
 * Builds a filter's option string by reflection. Arguments walks public properties and non-public
 * instance fields, and keeps those marked with FilterPropertyAttribute. It formats each kept value
 * by its runtime type and emits it as name=value. Options joins these with the filter element
 * delimiter, or returns null when nothing remains. Subclasses supply Filter and Inputs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Norderio.Ffmpeg.Extensions.Internal;
using Norderio.Ffmpeg.Models;
using Norderio.Ffmpeg.Util;

namespace Norderio.Ffmpeg.Filters;

public abstract record FilterSpecBase {

	/// <summary>
	/// Each instance gets a fresh GUID string by default, so unnamed specs get distinct names.
	/// </summary>
	virtual public string Name { get; init; } = Guid.NewGuid().ToString();

	public abstract string Filter { get; }

	public abstract MediaTypes Inputs { get; }

	virtual public MediaTypes Outputs {
		get { return Inputs; }
	}

	public string? Options {
		get {
			var options = string.Join(FilteringSymbols.DELIM_FILTER_ELEM, Arguments());
			return
				string.IsNullOrWhiteSpace( options ) ?
					null : options;
		}
	}

	protected virtual IEnumerable<string> Arguments() {

		var opts = System.Linq.Enumerable.Select(
			this.GetType().GetProperties().Select(pi => ( member : (MemberInfo)pi, getValue : (Func<object?, object?>)pi.GetValue))
				.Concat(this.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Select(fi => ( member : (MemberInfo)fi, getValue : (Func<object?, object?>)fi.GetValue))),
			((MemberInfo member, Func<object?, object?> getValue) item) => {
				var attr = item.member.GetCustomAttribute<FilterPropertyAttribute>();
				if (attr == null)
					return null;
				var val = item.getValue(this);
				// TimeSpan becomes total seconds, so 1.5 s gives "1.5". Doubles use the invariant
				// culture, so the decimal separator is a dot under any locale.
				string? valStr =
					val switch {
						null
							=> null,
						double valDouble
							=> valDouble.ToString(CultureInfo.InvariantCulture),
						TimeSpan valTimeSpan
							=> valTimeSpan.TotalSeconds.ToString(CultureInfo.InvariantCulture),
						Color valColor
							=> valColor.GetFfmpegColorString(),
						Enum valEnum
							=> valEnum.GetDescription(),
						bool valBool
							=> valBool ? "1" : "0",
						FileInfo valFileInfo
							=> $"'{valFileInfo.FullName.Replace("'", "'\\\\\\\\\\\\''")}'",
						Size size
							=> FormattableString.Invariant($"{size.Width}x{size.Height}"),
						Rational rational
							=> $"{rational.Num}/{rational.Den}",
						_ =>
							val.ToString()
					};
				// A null or empty value drops the whole option instead of emitting a bare "name=".
				if ( string.IsNullOrEmpty( valStr ) )
					return null;
				return $"{attr.Name}={valStr}";
			}
		);
		foreach ( var opt in opts )
			if ( !string.IsNullOrWhiteSpace( opt ) )
				yield return opt;
	}

}
