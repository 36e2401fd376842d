/*
 * Describes how one column of an imported file is mapped: a column name and type tied to a
 * profile, parent and child element ids and a pattern. It derives from ObservableModel and calls
 * RaisePropertyChanged from its setters, so bound views follow edits.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities
{
    public class Arrangement : ObservableModel, IArrangement
    {
        #region IArrangement       
        private bool _canIdentyfity;
        public int Id { get; set; }
        public int ProfileId { get; set; }

        public string ColumnNameFromFile { get; set; }
        public ArrangementTypeEnum Type { get; set; }


        public int HRElementParentId { get; set; }
        public int HRElementChildId { get; set; }
        public int PatternId { get; set; }


        /// <summary>
        /// Setting this to true clears PatternId to 0 and PatternName to an empty string, so an
        /// identifying column never keeps a pattern; setting it to false leaves both alone. The
        /// change is raised on every set, even when the value is the same.
        /// </summary>
        public bool CanIdentyfity
        {
            get
            {
                return _canIdentyfity;
            }
            set
            {
                _canIdentyfity = value;
                if (_canIdentyfity)
                {
                    PatternId = 0;
                    PatternName = "";
                }
                RaisePropertyChanged(nameof(CanIdentyfity));
            }
        }
        #endregion  
        public virtual Profile Profile { get; set; }

        private string _hRElementName;
        /// <summary>
        /// NotMapped keeps this display value out of the database mapping. Unlike PatternName and
        /// ColumnName below, it raises a change only when the value differs.
        /// </summary>
        [NotMapped]
        public string HRElementName
        {
            get => _hRElementName;
            set
            {
                if (_hRElementName != value)
                {
                    _hRElementName = value;
                    RaisePropertyChanged(nameof(HRElementName));
                }
            }
        }

        private string _patternName;
        [NotMapped]
        public string PatternName
        {
            get => _patternName;
            set
            {
                _patternName = value;
                RaisePropertyChanged(nameof(PatternName));
            }
        }

        private string _columnName;
        [NotMapped]
        public string ColumnName
        {
            get => _columnName;
            set
            {
                _columnName = value;
                RaisePropertyChanged(nameof(ColumnName));
            }
        }

        /// <summary>
        /// Going through the setter means a new arrangement starts with PatternId 0 and PatternName
        /// empty rather than null.
        /// </summary>
        public Arrangement()
        {
            CanIdentyfity = false;
        }
    }
}
