/*
 * Carries what is known about one imported column: its name in the file, target element and
 * pattern, value and element types, dictionary values and flags. ChildColumnsInfos lets one column
 * hold nested column descriptions.
 */
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities
{
    public class ColumnInfo : IColumnInfo
    {
        public string ColumnNameFromFile { get; set; }

        public string RightsToElementsAndTemplates { get; set; }

        public PrilaDex.Payroll.Interfaces.Business.Enums.ElementValueTypeEnum ElementValueType { get; set; }

        public long DictionaryId { get; set; }
        /// <summary>
        /// Null until assigned, because the empty constructor creates no collection;
        /// ChildColumnsInfos starts null the same way.
        /// </summary>
        public Collection<IDictElem> DictionaryElements { get; set; }
        public int ElementId { get; set; }
        public int Index { get; set; }
        public string ElementName { get; set; }
        public int PatternId { get; set; }
        public string PatternName { get; set; }
        public System.Collections.Generic.List<IColumnInfo> ChildColumnsInfos { get; set; }

        public PrilaDex.Payroll.Interfaces.Business.Enums.ElementTypeEnum ElementType { get; set; }

        public bool CanHasMultiValues { get; set; }

        public bool isOpenTransaction { get; set; }

        public bool isReleaseTransaction { get; set; }
        public bool CanIdentyfity { get; set; }
        public ArrangementTypeEnum ArrangementType { get; set; }
        public bool isGodzinyMinuty { get; set; }
        public ColumnInfo() { }
    }
}
