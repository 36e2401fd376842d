using System.Collections.Generic;
using PrilaDex.Administration.Interfaces.Models;

namespace PrilaDex.Administration.BusinessLayer.Models
{
    /// <summary>
    /// A titled group of label/value rows in a data summary.
    /// </summary>
    public class SummaryNode : ISummaryNode
    {
        public SummaryNode(string title)
        {
            Title = title;
            NodeStrings = new List<Strings>();
        }

        public string Title { get; }

        public List<Strings> NodeStrings { get; set; }

        /// <summary>
        /// One row: a label and its value.
        /// </summary>
        public class Strings
        {
            public Strings(string label, string value)
            {
                Label = label;
                Value = value;
            }

            public string Label { get; }

            public string Value { get; }
        }
    }
}
