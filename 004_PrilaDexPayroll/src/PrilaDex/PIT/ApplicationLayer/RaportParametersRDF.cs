/*
 * Settings bag implementing IRaportParametersRDF with a repx name, a title, and lists of objects,
 * descriptions and employee ids, all null until assigned.
 */
using PrilaDex.PIT.Interfaces;
using System.Collections.Generic;

namespace PrilaDex.PIT.ApplicationLayer
{
    public class RaportParametersRDF : IRaportParametersRDF
    {
        public string RepxName { get; set; }

        public List<object> PitObject { get; set; }

        public List<string> DescriptionList { get; set; }

        public List<int> IdsEmployeeList { get; set; }

        public string Title { get; set; }
    }
}
