/*
 * Two helpers for Personal Files documents: one deep-copies a Document through a JSON round trip,
 * and the other writes a DocumentFile's bytes into a fresh temporary folder and opens the file
 * with the shell's associated program.
 */
using Newtonsoft.Json;
using PersonalFilesApi.BusinessModel;
using PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public static class DocumentExtensions
    {

        public static PersonalFilesApi.BusinessModel.Document CloneDocumentForFilter(this PersonalFilesApi.BusinessModel.Document source)
        {
            // A null source gives null instead of serializing the JSON literal null.
            if (source == null) return null;

            // Replace makes deserialization overwrite collections and objects that the Document
            // constructor already created, instead of adding to them; the copy shares no
            // references with the source.
            JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings()
            {
                ObjectCreationHandling = ObjectCreationHandling.Replace
            };

            return JsonConvert.DeserializeObject<PersonalFilesApi.BusinessModel.Document>(
                    JsonConvert.SerializeObject(source), jsonSerializerSettings
                );
        }

        public static void ShowDociumentFilePreview(this PersonalFilesApi.BusinessModel.DocumentFile documentFile)
        {
            // A new GUID folder per call keeps previews of files with the same name from
            // overwriting each other.
            var tmpFilePath = String.Format("{0}\\{1}", Path.GetTempPath(), Guid.NewGuid());
            Directory.CreateDirectory(tmpFilePath);
            if (!Directory.Exists(tmpFilePath))
            {
                tmpFilePath = String.Format("{0}\\{1}", Environment.GetEnvironmentVariable("tmp"), Guid.NewGuid());
            }

            if (Directory.Exists(tmpFilePath))
            {
                // GetFileName drops any directory part stored in the document's file name, so the
                // file lands directly in the temporary folder.
                tmpFilePath = tmpFilePath + String.Format(@"\{0}", Path.GetFileName(documentFile.Name));
                File.WriteAllBytes(tmpFilePath, documentFile.File);
                // Process.Start on a file path opens it with the program associated with its
                // extension.
                if(File.Exists(tmpFilePath))
                    Process.Start(tmpFilePath);
            }
        }
    }
}
