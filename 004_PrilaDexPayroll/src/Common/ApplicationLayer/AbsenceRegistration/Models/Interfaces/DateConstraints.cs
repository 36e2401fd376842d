using System;

namespace PrilaDex.Payroll.Common.ApplicationLayer.AbsenceRegistration.Models.Interfaces
{
    /// <summary>
    /// Cechy określające ograniczenia modyfikacji dat w kalendarzu.
    /// </summary>
    public class DateConstraints
    {
        /// <summary>
        /// Czy można edytować datę poczatkową.
        /// </summary>
        public virtual bool CanEditBegin { get; protected set; }

        /// <summary>
        /// Czy można edytować datę końcową.
        /// </summary>
        public virtual bool CanEditEnd { get; protected set; }

        /// <summary>
        /// Minimalna dozwolona wartość poczatku absencji.
        /// </summary>
        public virtual DateTime MinBegin { get; protected set; }

        /// <summary>
        /// Minimalna dozwolona wartość końca absencji.
        /// </summary>
        public virtual DateTime MinEnd { get; protected set; }

        /// <summary>
        /// Domyślna wartość
        /// </summary>
        public virtual DateTime? DefaultDate { get; protected set; }

        /// <summary>
        /// Konstruktor klasy
        /// </summary>
        public DateConstraints(bool canEditBegin, bool canEditEnd, DateTime minBegin, DateTime minEnd, DateTime? defaultDate)
        {
            // Setters are protected, so after construction only a derived class can change these
            // limits. The constructor stores the values as given and does not check that MinEnd is
            // on or after MinBegin.
            CanEditBegin = canEditBegin;
            CanEditEnd = canEditEnd;
            MinBegin = minBegin;
            MinEnd = minEnd;
            DefaultDate = defaultDate;
        }

    }
}
