using System.IO;

namespace Norderio.Partner.Api.Client.Shared
{
    /// <summary>
    /// Represents a file passed onto an API call as a parameter.
    /// </summary>
    public partial class FileParameter
    {
        /// <summary>
        /// Name of the given file
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Content as a stream
        /// </summary>
        public Stream Content { get; }

        /// <summary>
        /// Content as a byte array
        /// </summary>
        public byte[] ContentBytes { get; }

        /// <summary>
        /// Main constructor
        /// </summary>
        /// <param name="name">Name of the given file</param>
        /// <param name="content">Content as a stream</param>
        public FileParameter(string name, Stream content)
        {
            // Only Content is set here, so ContentBytes stays null; exactly one of the two holds
            // data.
            Name = name;
            Content = content;
        }

        /// <summary>
        /// Constructor for a stream without a name
        /// </summary>
        /// <param name="content">Content as a stream</param>
        public FileParameter(Stream content) : this("no_file_name_provided", content)
        {
        }

        /// <summary>
        /// Alternative constructor
        /// </summary>
        /// <param name="name">Name of the given file</param>
        /// <param name="content">Content as byte array</param>
        public FileParameter(string name, byte[] content)
        {
            // Content stays null on this path, so consumers must check ContentBytes as well.
            Name = name;
            ContentBytes = content;
        }
    }
}
