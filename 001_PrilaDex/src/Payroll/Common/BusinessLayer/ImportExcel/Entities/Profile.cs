/*
 * Describes a named import profile: its type, description, options and the names of key columns,
 * plus the Arrangement mappings that belong to it. Like Arrangement it derives from
 * ObservableModel, and its observable setters raise a change only when the new value differs.
 */
using PrilaDex.Payroll.Common.ApplicationLayer.ImportExcel;
using PrilaDex.Payroll.Common.Interfaces.ImportExcel.Enums;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations.Schema;

using IProfile = PrilaDex.Payroll.Common.Interfaces.ImportExcel.IProfile;

namespace PrilaDex.Payroll.Common.BusinessLayer.ImportExcel.Entities
{
    public class Profile : ObservableModel, IProfile
    {
        #region IProfield
        public int Id { get; set; }

        public string Name { get; set; }

        public ProfileTypeEnum Type { get; set; }

        public string Description { get; set; }

        private bool _importDateFromFile;
        public bool ImportDateFromFile
        {
            get => _importDateFromFile;
            set
            {
                if (_importDateFromFile != value)
                {
                    _importDateFromFile = value;
                    RaisePropertyChanged(nameof(ImportDateFromFile));
                }
            }
        }

        public string ColumnDataFrom { get; set; }




        public string ColumnDataTo { get; set; }



        public bool GenerateSettlements { get; set; }



        public bool PerformEvents { get; set; }




        public string ColumnTypeOfContract { get; set; }


        public string ColumnPayment { get; set; }
        #endregion
        /// <summary>
        /// Only replacing the whole collection passes through this setter and raises a change.
        /// Adding or removing items is reported by the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<Arrangement> _arrangements;
        public virtual ObservableCollection<Arrangement> Arrangements
        {
            get => _arrangements;
            set
            {
                if (_arrangements != value)
                {
                    _arrangements = value;
                    RaisePropertyChanged(nameof(Arrangements));
                }
            }
        }

        private bool _selected;
        /// <summary>
        /// Selected and MasterProfileID are NotMapped, so they live only in memory and are not
        /// stored with the profile.
        /// </summary>
        [NotMapped]
        public bool Selected
        {
            get => _selected;
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    RaisePropertyChanged(nameof(Selected));
                }
            }
        }

        [NotMapped]
        public int MasterProfileID { get; set; }

        /// <summary>
        /// A new profile starts with an empty Arrangements collection. Setting ImportDateFromFile
        /// to false raises nothing, because the field is already false.
        /// </summary>
        public Profile()
        {
            Arrangements = new ObservableCollection<Arrangement>();
            ImportDateFromFile = false;
        }
    }
}
