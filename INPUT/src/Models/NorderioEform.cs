using Norderio.Partner.Api.Client.Eforms.Model;

namespace INPUT.Models
{
    /// <summary>
    ///     Represents an eForm.
    /// </summary>
    /// <param name="Id">The EForm ID.</param>
    /// <param name="TemplateId">The template used to create the eForm.</param>
    /// <param name="Title">The eForm title.</param>
    public record NorderioEform( Guid Id, Guid TemplateId, string Title )
    {
        /// <summary>
        ///     Gets the EForm ID.
        /// </summary>
        public Guid Id { get; init; } = Id;

        /// <summary>
        ///     Gets the template used to create the eForm.
        /// </summary>
        public Guid TemplateId { get; init; } = TemplateId;

        /// <summary>
        ///     Gets the EForm title.
        /// </summary>
        public string Title { get; init; } = Title;

        /// <summary>
        ///     Gets the EForm fields.
        /// </summary>
        public IReadOnlyList<EformField>? Fields { get; init; }

        /// <summary>
        ///     Gets the form type.
        /// </summary>
        public FormType FormType { get; init; }

        /// <summary>
        ///     Gets the form content type.
        /// </summary>
        public string? ContentType { get; init; }

        /// <summary>
        ///     Gets the form content path.
        /// </summary>
        public string? ContentPath { get; init; }
    }
}
