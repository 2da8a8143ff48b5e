/*
 * Records the C type name of an interop member as metadata only.
 */
using System.Diagnostics.CodeAnalysis;

namespace Norderio.Ffmpeg;

[AttributeUsage(AttributeTargets.All)]
[ExcludeFromCodeCoverage]
internal class NativeTypeNameAttribute(string TypeName) : Attribute;
