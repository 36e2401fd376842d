using System.IO;

namespace PrilaDex.Internal.Tools
{
    /// <summary>
    /// One file taken out of an archive.
    /// </summary>
    public class ZipItemContent
    {
        public string Name { get; set; }

        public Stream Content { get; set; }
    }
}
