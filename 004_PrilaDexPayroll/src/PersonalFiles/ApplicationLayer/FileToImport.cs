/*
 * Holds one file's bytes, path and import flags, and raises PropertyChanged only when IsSigned is
 * set, so bound views see signing changes but no other property edits.
 */
using System;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class FileToImport : Interfaces.IFileToImport, System.ComponentModel.INotifyPropertyChanged
    {


        /// <summary>
        /// Backing field for IsSigned; writing it directly changes the value without raising
        /// PropertyChanged.
        /// </summary>
        public bool isSigned;
        public byte[] File { get; set; }

        public Guid Id { get; set; }
        public string Name { get; set; }

        public bool New { get; set; }

        public string Path { get; set; }

        public bool ToRemove { get; set; }

        public bool ToReplace { get; set; }

        public bool IsSigned { get
            {
                return isSigned;
            }
            set
            {
                isSigned = value;
                // CallerMemberName fills in "IsSigned" as the property name.
                OnPropertyChanged();
            }
        }

        public DateTime? SignedDate { get; set; }

        public string NameOfSignedFile { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // With no subscribers, nothing is raised.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
