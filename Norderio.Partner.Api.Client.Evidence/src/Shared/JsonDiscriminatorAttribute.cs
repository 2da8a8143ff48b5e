using System;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Names the JSON property that tells which of a model's variants a payload holds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class JsonDiscriminatorAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonDiscriminatorAttribute" /> class.
        /// </summary>
        /// <param name="propertyName">Name of the discriminator property</param>
        public JsonDiscriminatorAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        /// <summary>
        /// Name of the discriminator property
        /// </summary>
        public string PropertyName { get; }
    }
}
