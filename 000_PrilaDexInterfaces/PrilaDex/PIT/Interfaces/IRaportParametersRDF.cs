using System.Collections.Generic;

namespace PrilaDex.PIT.Interfaces
{
    /// <summary>
    /// The declarations printed through one report layout, with the employee of each at the same index.
    /// </summary>
    public interface IRaportParametersRDF
    {
        string RepxName { get; set; }

        List<object> PitObject { get; set; }

        List<string> DescriptionList { get; set; }

        List<int> IdsEmployeeList { get; set; }

        string Title { get; set; }
    }
}
