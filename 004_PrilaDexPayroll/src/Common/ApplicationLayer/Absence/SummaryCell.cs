/*
 * Holds one editable value of a summary table, stored in one of four typed properties chosen by
 * HRType, along with layout flags for the view. After the values are filled, DataInitialized
 * stores a copy of them as InitValues and turns on change tracking. From then on, HasNewChanges
 * compares the current values with that copy through Equals, which looks only at the property
 * matching HRType. GetHrValue turns the current values into an HrDataValue.
 */
using System;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Business.Enums;
using PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.ViewModels.SummaryTable;
using DevExpress.Mvvm.POCO;
using System.Collections.ObjectModel;

namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence
{
    public class SummaryCell : ISummaryTableValues, ICloneable, IEquatable<ISummaryTableValues>
    {
        /// <summary>
        /// Built with nameof, so the four value property names follow any rename.
        /// </summary>
        public static string[] HrDataPropNames { get; } = new string[] { nameof(DateValue), nameof(DictValue), nameof(DoubleValue), nameof(StringValue) };
        private readonly HrDataId dataId;
        public readonly DateRange Range;

        public HrDataId GetID { get { return dataId; } }

        public readonly int Index;
        public int GetIndex { get { return Index; } }

        /// <summary>
        /// Selects the property that Equals compares and decides whether GetHrValue requires
        /// DictValue.
        /// </summary>
        public virtual HrValueType HRType { get; set; }

        public virtual string StringValue { get; set; }
        public virtual double DoubleValue { get; set; }
        public virtual DateTime? DateValue { get; set; }

        public virtual DictionaryElement DictValue { get; set; }

        /// <summary>
        /// Stays null until DataInitialized succeeds.
        /// </summary>
        public ISummaryTableValues InitValues { get; private set; }

        public bool EligibleForUpdate
        {
            // The header and range flags are checked again here because they can still be set
            // after initialization.
            get { return isReadyForAnUpdate && (!IsSummaryRangeCell && !IsHeaderCell); }
        }

        public bool HasNewChanges
        {
            // Example: a Numeric cell initialized at 8.0 and edited to 6.5 gives Equals false, so
            // this returns true.
            get { return EligibleForUpdate && !Equals(InitValues); }
        }

        public virtual double Width { get; set; }
        public virtual bool IsLastColumn { get; set; }

        public virtual bool IsHeaderCell { get; set; }
        public virtual bool IsSummaryRangeCell { get; set; }
        public virtual bool IsMoney { get; set; }
        public virtual string Title { get; set; }
        public virtual bool IsVisibleInShortenVersion { get; set; }
        public virtual bool IsColEnabled { get; set; }
        public virtual ObservableCollection<DictionaryElement> AllDictValues { get; set; }

        public SummaryCell(HrDataId dataId, DateRange range, int index)
        {
            this.dataId = dataId;
            Range = range;

            // A null dataId leaves HRType at the enum's zero value.
            HRType = dataId?.Type ?? 0;
            Index = index;
        }

        /// <summary>
        /// Used by Clone; copies only the four values, not the flags, Width or Title.
        /// </summary>
        public SummaryCell(HrDataId dataId, DateRange range, ISummaryTableValues tblVal, int index)
        {
            this.dataId = dataId;
            Range = range;

            HRType = dataId?.Type ?? 0;
            DateValue = tblVal.DateValue;
            DictValue = tblVal.DictValue;
            DoubleValue = tblVal.DoubleValue;
            StringValue = tblVal.StringValue;

            Index = index;
        }

        private bool isReadyForAnUpdate = false;
        public Action<double> OnWidthUpdateAction;

        /// <summary>
        /// Funkcja reagująca na zmianę wartości szerokości w widoku
        /// </summary>
        protected void OnWidthChanged()
        {
            // Under DevExpress POCO view-model generation, a protected On<Property>Changed method
            // runs after the matching virtual property changes; here it passes the new Width to
            // the subscriber.
            if (OnWidthUpdateAction != null)
                OnWidthUpdateAction(Width);
        }

        public void DataInitialized()
        {
            // Must be called after the values and flags are set, because the copy is taken at this
            // moment.
            if (dataId != null && Range != null)
            {
                if (!IsHeaderCell && !IsSummaryRangeCell)
                {
                    InitValues = (ISummaryTableValues)Clone();
                    isReadyForAnUpdate = true;
                }
                else
                    throw new NotSupportedException("Kolumny nagłówka lub zakresu nie da się zainicjalizować.");
            }
            else
                throw new ArgumentException(String.Format("{0}, {1} nie mogą być nullem.", nameof(dataId), nameof(Range)));
        }

        public HrDataValue GetHrValue()
        {
            // A Dictionary cell with nothing selected gives null; every other case passes all four
            // values, with dictionary ids of 0 when DictValue is null.
            if (HRType != HrValueType.Dictionary || DictValue != null)
            {
                return HrDataValue.FromAll(DoubleValue, StringValue, DateValue, DictValue?.DictId ?? 0, DictValue?.ValueId ?? 0);
            }
            else return null;
        }

        public object Clone()
        {
            return new SummaryCell(dataId, Range, this, Index);
        }

        public bool Equals(ISummaryTableValues other)
        {
            // this is never null, so a null argument gives false.
            if (other == null)
                return this == other;

            // Only the property for HRType is compared; an unlisted type, including the zero
            // value, gives false.
            switch (HRType)
            {
                case HrValueType.Date:
                    // Two empty dates count as equal; one empty and one set do not.
                    if (DateValue == null && other.DateValue == null)
                        return true;
                    else if (DateValue != null && other.DateValue != null)
                    {
                        if (DateValue.Value == other.DateValue)
                            return true;
                    }
                    break;
                case HrValueType.Dictionary:
                    // Two null dictionary values count as different, so a null value always
                    // reports a change.
                    if (DictValue != null && other.DictValue != null && DictValue.DictId == other.DictValue.DictId && DictValue.ValueId == other.DictValue.ValueId && DictValue.Value == other.DictValue.Value)
                        return true;
                    break;
                case HrValueType.Numeric:
                    if (DoubleValue == other.DoubleValue)
                        return true;
                    break;
                case HrValueType.String:
                    if (StringValue == other.StringValue)
                        return true;
                    break;
            }

            return false;
        }
    }
}
