/*
 * Adds a section name to the API document type; Json.NET deserialization fails when SectionName is
 * absent or null.
 */
using Newtonsoft.Json;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    public class DocumentTypeUpgrade : PersonalFilesApi.BusinessModel.DocumentType
    {
        [JsonProperty("SectionName", Required = Required.Always)]
        public string SectionName { get; set; }
    }
}
