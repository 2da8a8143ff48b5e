/*
 * Assembly-level attribute holding a key string. ReadPublicKey looks it up on the assembly that
 * defines this type and returns null when that assembly carries no such attribute.
 */
using System.Reflection;

namespace INPUT.ComponentModel
{
    [AttributeUsage(AttributeTargets.Assembly)]
    internal class PublicKeyAttribute : Attribute
    {
        public PublicKeyAttribute(string key)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
        }

        public string? Key { get; }

        public static string? ReadPublicKey()
        {
            var attribute = typeof(PublicKeyAttribute).Assembly.GetCustomAttribute<PublicKeyAttribute>();
            return attribute is null ? null : attribute.Key;
        }
    }
}
