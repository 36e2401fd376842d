/*
 * View models for an employee summary. A DisplayGroup holds Item entries, each either an
 * ItemDouble with one string value plus HR element and attribute ids, or an ItemString holding
 * several ItemSpecification values. HasValue is computed from the contents on every read. Its
 * setters ignore the value and only raise PropertyChanged("HasValue"), so code assigns HasValue to
 * make bindings read it again. PersonalData is a separate flat holder of personal and employment
 * fields.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.Interfaces.Business;
using PrilaDex.Payroll.Common.BusinessLayer.Absence;

namespace PrilaDex.Payroll.Common.BusinessLayer.EmployeeView
    {
    public class DisplayGroup : INotifyPropertyChanged
        {
        public string GroupName { get; set; }
        public bool ShowGroupName { get; set; }
        public Guid? GuidId { get; set; }
        public ExtendedObservableCollection<Item> Items { get; set; }

        /// <summary>
        /// True when any item has a value and false for an empty Items; a null Items makes Any
        /// throw ArgumentNullException. Assigning true or false here changes nothing but the
        /// notification.
        /// </summary>
        public virtual bool HasValue
            {
            get
                    {
                return this.Items.Any(x=>x.HasValue);
                    }
            set
                    {
                OnPropertyChanged("HasValue");
                    }
            }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));}

        }

    /// <summary>
    /// Abstrakcyjna kalsa służaca do reprezentowania elementów wykresami
    /// </summary>
    public abstract class Item
        {
        /// <summary>
        /// Subclasses compute this from their own data; the base class has no change notification.
        /// </summary>
        public abstract bool HasValue { get; set; }

        public string ItemName { get; set; }
        public DateTime? DateFrom { get; set; }
        }

    /// <summary>
    /// Klasa reprezentujące elementy podstawowe jak wynagrodzenie zasadnicze, płaca minimalna, stanowisko itd.
    /// </summary>
    public class ItemDouble : Item , INotifyPropertyChanged
        {
        private string stringValue;

        /// <summary>
        /// Id pracownika
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Wartość elementu
        /// </summary>
        public string StringValue {
            get { return this.stringValue; }
            set
                    {
                // Only "StringValue" is raised here, though HasValue depends on it, so a binding
                // to HasValue refreshes only when HasValue is assigned.
                if (value != this.stringValue)
                    {
                    this.stringValue = value;
                    this.OnPropertyChanged("StringValue");
                    }
                    }
            }

        /// <summary>
        /// Id elementu z HR
        /// </summary>
        public long IdElement { get; set; }
        ///<summary>
        /// Id Atrybutu z HR(zazwyczaj 0)
        ///</summary>
        public long IdAtrybutu { get; set; }


        public string ToolTip { get; set; }

        public override bool HasValue
            {
            get
                    {
                // IsNullOrEmpty does not trim, so null or "" gives false while " " gives true.
                return !string.IsNullOrEmpty(this.StringValue);
                    }
            set
                    {
                OnPropertyChanged("HasValue");
                    }
            }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass property names as literals, so CallerMemberName does not supply them, and
        /// renaming a property leaves the old string in place.
        /// </summary>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        }

    /// <summary>
    /// Klasa służąca wyświetlnia wielu wartości jednoczasnych np. wartości w przedziale
    /// </summary>
    public class ItemString : Item, INotifyPropertyChanged
        {
        public ExtendedObservableCollection<ItemSpecification> Items { get; set; }

        public override bool HasValue
            {
            get
                    {
                // An entry counts only with a non-empty StringValue and an IdElement above 0. An
                // entry with StringValue "5" and IdElement 0 does not count, so a list of only
                // such entries yields false.
                return this.Items.Any(x => !string.IsNullOrEmpty(x.StringValue) && x.IdElement > 0);
                    }
            set
                    {
                OnPropertyChanged("HasValue");
                    }
            }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        }

    /// <summary>
    /// Klasa służąca do reprezentowania pojedynczych wartości, typów klasy string
    /// </summary>
    public class ItemSpecification : INotifyPropertyChanged
        {
        /// <summary>
        /// Backing fields for StringValue and CustomText. ItemSpecification does not derive from
        /// Item, so its DateFrom is separate from Item.DateFrom.
        /// </summary>
        private string stringValue;
        private string customText;

        /// <summary>
        /// Id pracownika
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Wartość elementu
        /// </summary>
        public string StringValue {
            get { return this.stringValue; }
            set
                    {
                if (value != this.stringValue)
                    {
                    this.stringValue = value;
                    this.OnPropertyChanged("StringValue");
                    }
                    }
            }
        /// <summary>
        /// Id elementu z HR
        /// </summary>
        public long IdElement { get; set; }
        ///<summary>
        /// Id Atrybutu z HR(zazwyczaj 0)
        ///</summary>
        public long IdAtrybutu { get; set; }

        public DateTime? DateFrom { get; set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// CustomText raises its own change event, while DateFrom and ToolTip raise none.
        /// </summary>
        public string CustomText {
            get { return this.customText; }
            set
                    {
                if (value != this.customText)
                    {
                    this.customText = value;
                    this.OnPropertyChanged("CustomText");
                    }
                    }
            }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        }

    /// <summary>
    /// PersonalData has no change notification. Dates are kept as strings, so no date format is
    /// checked, and Gender takes any string even though its comment lists four values.
    /// </summary>
    public class PersonalData
        {
        /// <summary>
        /// Imię
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Nazwisko
        /// </summary>
        public virtual string Surname { get; set; }

        /// <summary>
        /// Zdjęcie
        /// </summary>
        public virtual ImageSource CustomImage { get; set; }

        /// <summary>
        /// Gender [male|female|transgender|optout]
        /// </summary>
        public virtual string Gender { get; set; }

        /// <summary>
        /// Pesel
        /// </summary>
        public virtual string PESEL { get; set; }

        /// <summary>
        /// Numer ewidencyjny
        /// </summary>
        public virtual string NrEwidencyjny { get; set; }

        /// <summary>
        /// Data urodzenia
        /// </summary>
        public virtual string DataUrodzenia { get; set; }

        /// <summary>
        /// Telefon 1
        /// </summary>
        public virtual string Tel1 { get; set; }

        /// <summary>
        /// Telefon 2
        /// </summary>
        public virtual string Tel2 { get; set; }

        /// <summary>
        /// EMail
        /// </summary>
        public virtual string EMail { get; set; }

        /// <summary>
        /// Data zatrudnienia od
        /// </summary>
        public virtual string DataZatrudnieniaOd { get; set; }

        /// <summary>
        /// Data zatrudnienia do
        /// </summary>
        public virtual string DataZatrudnieniaDo { get; set; }

        /// <summary>
        /// Umowa o prace
        /// </summary>
        public virtual bool IsUoP { get; set; }
        /// <summary>
        /// Zawarto umowę cywilnoprawną
        /// </summary>
        public virtual bool IsUCP { get; set; }
        }
    }
