using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;

namespace PrilaDex.Internal.Tools
{
    /// <summary>
    /// Takes files out of a (password protected) zip archive.
    /// </summary>
    public static class ZipClass
    {
        /// <summary>
        /// Extracts the files whose names (without folders) are in fileNames, or every file when
        /// fileNames is null; names compare ignoring case unless caseSensitive is set.
        /// </summary>
        public static IList<ZipItemContent> ExtractZipFile(Stream zipStream, string password, IList<string> fileNames, bool caseSensitive)
        {
            var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var result = new List<ZipItemContent>();
            using (var zipFile = new ZipFile(zipStream, true))
            {
                zipFile.Password = string.IsNullOrEmpty(password) ? null : password;
                foreach (ZipEntry entry in zipFile)
                {
                    var name = Path.GetFileName(entry.Name);
                    if (!entry.IsFile || (fileNames != null && !fileNames.Any(n => string.Equals(n, name, comparison))))
                    {
                        continue;
                    }

                    var content = new MemoryStream();
                    try
                    {
                        using (var entryStream = zipFile.GetInputStream(entry))
                        {
                            entryStream.CopyTo(content);
                        }
                    }
                    catch (ZipException ex) when (entry.IsCrypted)
                    {
                        throw new WrongZipPasswordException(ex.Message, ex);
                    }

                    content.Position = 0;
                    result.Add(new ZipItemContent { Name = name, Content = content });
                }
            }

            return result;
        }
    }
}
