using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using ProtoBuf;
using ProtoBuf.Meta;

internal static class Initializer
{
	/// <summary>
	/// Runs at module load, before other code here serializes.
	/// </summary>
	[ModuleInitializer]
//Preconstruct the serialization models (i.e. mappings from the .NET
// type model to a unified GPB+DataContract type model). No type needs
// serializing for this - just construct the model
public static void PrepareProtobufSerializers()
{
    var r = RuntimeTypeModel.Default;
    // Without this, DateTime values lose their Utc or Local kind when saved and loaded.
    r.IncludeDateTimeKind = true;

    var types = 
        typeof(Initializer).Assembly.GetTypes().Where(t => t.GetCustomAttribute<ProtoContractAttribute>() != null);
    foreach (var type in types)
        r.Add(type, true);
    
    // NB only works after **all** relevant types added to the model
    r.CompileInPlace();
}

}
