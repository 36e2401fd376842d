/*
 * Holds the identity fields of one employee for binding. Every property setter stores its value
 * through Set, which raises PropertyChanged with that property's name on each assignment, even one
 * that keeps the same value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Interfaces.Enums;

namespace PrilaDex.Payroll.BusinessLayer
{
    /// <summary>
    /// Identity data of one employee; every change is announced through PropertyChanged.
    /// </summary>
    public class EmplData : IEmplData, INotifyPropertyChanged
    {
        private int _id;
        private int _flags;
        private string _displayName;
        private string _name1;
        private string _name2;
        private string _surname;
        private string _pesel;
        private int _identityDocumentType;
        private string _identityDocumentNumber;
        private string _peselOrPassportToDisplay;
        private FindEmploeeStatus _status;

        public int id { get => _id; set => Set(ref _id, value); }

        public int Flags { get => _flags; set => Set(ref _flags, value); }

        public string DisplayName { get => _displayName; set => Set(ref _displayName, value); }

        public string Name1 { get => _name1; set => Set(ref _name1, value); }

        public string Name2 { get => _name2; set => Set(ref _name2, value); }

        public string Surname { get => _surname; set => Set(ref _surname, value); }

        public string Pesel { get => _pesel; set => Set(ref _pesel, value); }

        public int IdentityDocumentType { get => _identityDocumentType; set => Set(ref _identityDocumentType, value); }

        public string IdentityDocumentNumber { get => _identityDocumentNumber; set => Set(ref _identityDocumentNumber, value); }

        public string PeselOrPassportToDisplay { get => _peselOrPassportToDisplay; set => Set(ref _peselOrPassportToDisplay, value); }

        public FindEmploeeStatus Status { get => _status; set => Set(ref _status, value); }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName from the calling setter, so assigning Surname raises
        /// "Surname". A caller other than a setter must pass the name itself.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            // The ?. operator reads the event once, so a handler removed between the test and the
            // call causes no null reference. The field is already stored when the handlers run.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
