using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Norderio.Partner.Api.Client.Evidence.Model
{
    /// <summary>
    /// NotesInnerTextNoteCreatedByActor
    /// </summary>
    [DataContract(Name = "notes_inner_textNote_createdBy_actor")]
    public partial class NotesInnerTextNoteCreatedByActor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NotesInnerTextNoteCreatedByActor" /> class.
        /// </summary>
        public NotesInnerTextNoteCreatedByActor() { }
    }
}
