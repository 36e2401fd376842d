/*
 * Holds the identity of an insured person and produces one identifier string from it: the PESEL
 * when present, otherwise a document number with its kind spelled out. Names are normalised
 * through FormatName in the setters, and the copying constructor goes through those setters, so
 * copied names are normalised again.
 */
using PrilaDex.Payroll.PayerZus.Interfaces.InsuredPerson;
using System;
using PrilaDex.Payroll.ApplicationLayer;

namespace PrilaDex.Payroll.PayerZus.BusinessLayer.InsuredPerson
{
    public class InsuredPersonIdentData : IInsuredPersonIdentData
    {
        private string firstName;
        private string surname;

        public InsuredPersonIdentData()
        { }

        /// <summary>
        /// A null source leaves every field at its default. Document type and number are copied
        /// only when PESEL is empty, so a person with a PESEL gets no document data; NIP, date of
        /// birth and status description are never copied.
        /// </summary>
        public InsuredPersonIdentData(IInsuredPersonIdentData iInsuredPersonIdentData)
        {
            if (iInsuredPersonIdentData != null)
            {
                this.ID_InsuredPerson = iInsuredPersonIdentData.ID_InsuredPerson;
                this.FirstName = iInsuredPersonIdentData.FirstName;
                this.Surname = iInsuredPersonIdentData.Surname;
                this.Pesel = iInsuredPersonIdentData.Pesel;
                if (string.IsNullOrEmpty(this.Pesel))
                {
                    this.TypeOfDocument = iInsuredPersonIdentData.TypeOfDocument;
                    this.SeriesNumberOfDocument = iInsuredPersonIdentData.SeriesNumberOfDocument;
                }
            }
        }

        public int ID_InsuredPerson { get; set; }

        public string Pesel { get; set; }

        public string NIP { get; set; }

        public string TypeOfDocument { get; set; }

        public string SeriesNumberOfDocument { get; set; }

        /// <summary>
        /// Example: Pesel empty, TypeOfDocument "2", SeriesNumberOfDocument "AB123" gives "Paszport
        /// AB123"; type "1" uses the identity-card prefix, and an empty or any other type returns
        /// the bare number, which may itself be null.
        /// </summary>
        public string GetIdentityStringValue
        {
            get
            {
                if (string.IsNullOrEmpty(Pesel))
                {
                    if (string.IsNullOrEmpty(TypeOfDocument))
                    {
                        return SeriesNumberOfDocument;
                    }
                    else
                    {
                        if (string.Equals(TypeOfDocument, "1"))
                        {
                            return "Dowód osobisty " + SeriesNumberOfDocument;
                        }
                        else if (string.Equals(TypeOfDocument, "2"))
                        {
                            return "Paszport " + SeriesNumberOfDocument;
                        }
                        else
                        {
                            return SeriesNumberOfDocument;
                        }
                    }
                }
                else
                {
                    return Pesel;
                }
            }
        }

        public string Surname
        {
            get
            {
                return surname;
            }

            set
            {
                surname = value != null ? value.FormatName() : null;
            }
        }

        public string FirstName
        {
            get
            {
                return firstName;
            }

            set
            {
                firstName = value != null ? value.FormatName() : null;
            }
        }

        public DateTime DateOfBirth { get; set; }

        /// <summary>
        /// The only property here carrying IgnoreField(true); code that honours that attribute
        /// leaves it out.
        /// </summary>
        [Payroll.Interfaces.Attributes.IgnoreField(true)]
        public string StatusDescription { get; set; }
    }
}
