// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel.Filters
{
    /// <summary>
    /// Document search: an empty or null list does not narrow the result.
    /// </summary>
    public class DocumentFilter
    {
        public List<long> SectionIds { get; set; }

        public List<long> DocumentTypeIds { get; set; }

        public List<int> EmployeeExternalIds { get; set; }

        public List<long> DocumentStateIds { get; set; }

        public List<long> LocalizationIds { get; set; }

        public string GroupName { get; set; }
    }
}
