/*
 * Marks a property or field with the option name under which a filter spec writes its value into
 * the option string.
 */
using System;

namespace Norderio.Ffmpeg.Filters;

[AttributeUsage( AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true )]
public class FilterPropertyAttribute : Attribute {

	public string Name { get; }

	public FilterPropertyAttribute( string name ) {
		this.Name = name;
	}

}
