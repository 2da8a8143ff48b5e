using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using OpenAPIDateConverter = Norderio.Partner.Api.Client.Shared.OpenAPIDateConverter;

namespace Norderio.Partner.Api.Client.CourtExports.Model
{
    /// <summary>
    /// CourtExportRequestAttributes
    /// </summary>
    public partial class CourtExportRequestAttributes : IValidatableObject
    {
        /// <summary>
        /// State of Export Job.
        /// </summary>
        /// <value>State of Export Job.</value>
        [JsonConverter(typeof(StateEnumJsonConverter))]
        public enum StateEnum
        {
            /// <summary>
            /// Enum Queued for value: queued
            /// </summary>
            Queued = 1,

            /// <summary>
            /// Enum Processing for value: processing
            /// </summary>
            Processing = 2,

            /// <summary>
            /// Enum Done for value: done
            /// </summary>
            Done = 3,

            /// <summary>
            /// Enum Failed for value: failed
            /// </summary>
            Failed = 4,

            /// <summary>
            /// Enum Removed for value: removed
            /// </summary>
            Removed = 5
        }

        /// <summary>
        /// To validate all properties of the instance
        /// </summary>
        IEnumerable<ValidationResult> IValidatableObject.Validate(ValidationContext validationContext)
        {
            yield break;
        }
    }
}
