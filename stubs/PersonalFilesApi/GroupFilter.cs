// Stand-in for the client library of the personal-files (e-folder) document server, which is not
// available here: only the members the modules use.
using System.Collections.Generic;

namespace PersonalFilesApi.BusinessModel.Filters
{
    /// <summary>
    /// Group search; unset fields do not narrow the result.
    /// </summary>
    public class GroupFilter
    {
        public string Name { get; set; }

        public List<int> EmployeeExternalId { get; set; }

        public List<long> SectionIds { get; set; }
    }
}
