namespace PrilaDex.Payroll.Common.ApplicationLayer.Absence.Registration.Models.Interfaces
{
    using DevExpress.Mvvm;
    using DevExpress.Mvvm.POCO;
    using PrilaDex.Payroll.Interfaces;
    using PrilaDex.Payroll.Interfaces.Business;
    using System;
    using System.Linq;
    using PrilaDex.Common.Tools.Wpf.Validation;

    #region ApplicationData

    /// <summary>
    /// The application data ( we need to keep some data from the official absence application).
    /// </summary>
    public class ApplicationData
    {
        /// <summary>
        /// Gets or sets the value  - e.g. 0/10 
        /// </summary>
        public virtual int Value { get; set; }

        /// <summary>
        /// Gets the begin of data .
        /// </summary>
        public virtual DateTime Begin { get; private set; }
        /// <summary>
        /// Gets the end of data.
        /// </summary>
        public virtual DateTime End { get; private set; }

        /// <summary>
        /// Gets the Imie
        /// </summary>
        public virtual string Imie { get; private set; }

        /// <summary>
        /// Gets the Nazwisko
        /// </summary>
        public virtual string Nazwisko { get; private set;}

        /// <summary>
        /// Gets the DataUrodzenia
        /// </summary>
        public virtual DateTime? DataUrodzenia { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationData"/> class.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="begin">The begin.</param>
        /// <param name="end">The end.</param>
        /// <param name="imie">Imie</param>
        /// <param name="nazwisko">Nazwisko</param>
        /// <param name="dataUrodzenia">Data urodzenia</param>
        public ApplicationData(int value, DateTime begin, DateTime end, string imie, string nazwisko, DateTime? dataUrodzenia)
        {
            // Begin, End and the child fields can be set only here. Value stays writable after
            // construction.
            this.Value = value;
            this.Begin = begin;
            this.End = end;
            this.Imie = imie;
            this.Nazwisko = nazwisko;
            this.DataUrodzenia = dataUrodzenia;
        }
    }

    #endregion


    #region RelationshipCodeDictionaryElement

    public class RelationshipCodeDictionaryElement
    {
        public DictionaryElement DictionaryElement;

        /// <summary>
        /// Shows "Attribute - Value", for example "A - Son", and null when no element is set.
        /// </summary>
        public string DisplayText
        {
            get
            {
                if (this.DictionaryElement != null)
                    return this.DictionaryElement.Attribute + " - " + this.DictionaryElement.Value;

                return null;
            }
        }


        public RelationshipCodeDictionaryElement(DictionaryElement element)
        {
            this.DictionaryElement = element;
        }
    }

    #endregion
}
