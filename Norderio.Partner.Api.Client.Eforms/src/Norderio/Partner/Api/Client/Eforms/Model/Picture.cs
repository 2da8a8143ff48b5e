using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
namespace Norderio.Partner.Api.Client.Eforms.Model
{
    /// <summary>
    /// The picture (image or PDF) of a completed eForm, its bytes carried as base64.
    /// </summary>
    [DataContract(Name = "picture")]
    public class Picture
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Picture" /> class.
        /// </summary>
        [JsonConstructorAttribute]
        protected Picture() { }
        /// <summary>
        /// Initializes a new instance of the <see cref="Picture" /> class.
        /// </summary>
        /// <param name="contentType">MIME type of the picture.</param>
        /// <param name="fileData">The picture bytes, base64-encoded.</param>
        public Picture(string contentType = default, string fileData = default)
        {
            ContentType = contentType;
            FileData = fileData;
        }

        /// <summary>
        /// MIME type of the picture.
        /// </summary>
        [DataMember(Name = "contentType", EmitDefaultValue = false)]
        public string ContentType { get; set; }

        /// <summary>
        /// The picture bytes, base64-encoded.
        /// </summary>
        [DataMember(Name = "fileData", EmitDefaultValue = false)]
        public string FileData { get; set; }

        /// <summary>
        /// Decodes <see cref="FileData"/> to the picture bytes.
        /// </summary>
        public byte[] GetFileDataByteArray()
        {
            return Convert.FromBase64String(FileData);
        }
    }
}
