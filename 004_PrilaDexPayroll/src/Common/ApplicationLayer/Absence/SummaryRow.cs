/*
 * Represents one row of the summary table, tied to a record index in IHrComponentStorage.
 * RefreshRow reads that record and copies each attribute value into the cell with the matching
 * data id, using the property that fits the attribute's type. Cells must be assigned before
 * RefreshRow is called.
 */
using System.Collections.ObjectModel;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence
{
    public class SummaryRow
    {
        private readonly IHrComponentStorage dataStorage;

        private readonly int Index;

        public int GetIndex { get { return Index; } }

        public virtual ObservableCollection<SummaryCell> Cells { get; set; }

        public SummaryRow(IHrComponentStorage dataStorage, int index)
        {
            this.dataStorage = dataStorage;
            Index = index;
        }

        public bool RefreshRow()
        {
            // When the storage has no record for Index, the cells stay as they are and the method
            // returns false.
            var tmpData = dataStorage.ReadValueOrNull(Index);

            if (tmpData != null)
            {
                foreach (var element in tmpData.Attributes)
                {
                    // Attributes with no matching cell are skipped. If two cells share an id, only
                    // the first one is updated.
                    if (Cells.Any(x => element.DataId.Equals(x.GetID)))
                        switch (element.DataId.Type)
                        {
                            case PrilaDex.Payroll.Interfaces.Business.Enums.HrValueType.Numeric:
                                // InitValues is not refreshed, so a value read here that differs
                                // from the snapshot makes HasNewChanges true.
                                Cells.First(x => element.DataId.Equals(x.GetID)).DoubleValue = element.Value.DoubleValue;
                                break;
                            case PrilaDex.Payroll.Interfaces.Business.Enums.HrValueType.Date:
                                Cells.First(x => element.DataId.Equals(x.GetID)).DateValue = element.Value.DateValue;
                                break;
                            case PrilaDex.Payroll.Interfaces.Business.Enums.HrValueType.String:
                                Cells.First(x => element.DataId.Equals(x.GetID)).StringValue = element.Value.StringValue;
                                break;
                            case PrilaDex.Payroll.Interfaces.Business.Enums.HrValueType.Dictionary:
                                // The element is rebuilt from the stored string, dictionary id and
                                // element id, which are the three fields that Equals compares.
                                Cells.First(x => element.DataId.Equals(x.GetID)).DictValue = new DictionaryElement(element.Value.StringValue, element.Value.DictId, element.Value.ElementId);
                                break;
                        }
                }

                return true;
            }

            return false;
        }
    }
}
