/*
 * Lists the employee data items a user may choose for the export, each tagged through
 * OptionalPpkItem with a group index, group name, label and default selection. Items that share a
 * GroupIndex share a GroupName, so the index groups and orders the items shown. Every member sets
 * Selected = true except DateOfEmployment and DateOfRegistration, which instead carry a
 * Description.
 */
using PrilaDex.Payroll.Interfaces.Attributes;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK
{
    /// <summary>
    /// The employee data a user may leave out of the export (a deselected item is sent blank), and
    /// the dates that are read from the HR data when selected.
    /// </summary>
    public enum OptionalDataItemsEnum
    {
        /// <summary>
        /// Group 1 is personal data; GroupIndex and GroupName must agree for every member of a
        /// group.
        /// </summary>
        [OptionalPpkItem(GroupIndex = 1, GroupName = "Dane osobowe", Name = "Drugie imię", Selected = true)]
        SecondName,

        [OptionalPpkItem(GroupIndex = 1, GroupName = "Dane osobowe", Name = "Płeć", Selected = true)]
        Sex,

        [OptionalPpkItem(GroupIndex = 2, GroupName = "Dane PPK", Name = "Identyfikator PPK", Selected = true)]
        IDPPK,

        [OptionalPpkItem(GroupIndex = 2, GroupName = "Dane PPK", Name = "Numer rachunku PPK", Selected = true)]
        PZIFRachPPK,

        [OptionalPpkItem(GroupIndex = 3, GroupName = "Dane kontaktowe", Name = "Adres e-mail", Selected = true)]
        Email,

        [OptionalPpkItem(GroupIndex = 3, GroupName = "Dane kontaktowe", Name = "Telefon", Selected = true)]
        Phone,

        /// <summary>
        /// The two members after these two have the same labels with "z kartoteki" added and read
        /// their dates from the HR records.
        /// </summary>
        [OptionalPpkItem(GroupIndex = 4, GroupName = "Zatrudnienie", Name = "Data obowiązku", Selected = true)]
        ReasonObligation,

        [OptionalPpkItem(GroupIndex = 4, GroupName = "Zatrudnienie", Name = "Data zatrudnienia", Selected = true)]
        EmploymentDate,

        /// <summary>
        /// One of only two members without Selected and with a Description; see DateOfRegistration.
        /// </summary>
        [OptionalPpkItem(GroupIndex = 4, GroupName = "Zatrudnienie", Name = "Data zatrudnienia z kartoteki", Description = "Data zatrudnienia odczytana z danych kadrowych")]
        DateOfEmployment,

        [OptionalPpkItem(GroupIndex = 4, GroupName = "Zatrudnienie", Name = "Data obowiązku z kartoteki", Description = "Data obowiązku odczytana z danych kadrowych")]
        DateOfRegistration,

        /// <summary>
        /// The residence and correspondence groups both have items labelled "Poczta" and "Numer
        /// lokalu", so Name alone does not identify an item; GroupName is needed with it.
        /// </summary>
        [OptionalPpkItem(GroupIndex = 5, GroupName = "Adres zamieszkania", Name = "Poczta", Selected = true)]
        ResidenceCity,

        [OptionalPpkItem(GroupIndex = 5, GroupName = "Adres zamieszkania", Name = "Numer lokalu", Selected = true)]
        ResidenceApartamentNo,

        /// <summary>
        /// Group 6, the correspondence address, is the largest group, with six items.
        /// </summary>
        [OptionalPpkItem(GroupIndex = 6, GroupName = "Adres korespondencyjny", Name = "Kraj", Selected = true)]
        CorrespondenceCountry,

        [OptionalPpkItem(GroupIndex = 6, GroupName = "Adres korespondencyjny", Name = "Kod pocztowy", Selected = true)]
        CorrespondencePostalCode,

        [OptionalPpkItem(GroupIndex = 6, GroupName = "Adres korespondencyjny", Name = "Poczta", Selected = true)]
        CorrespondenceCity,

        [OptionalPpkItem(GroupIndex = 6, GroupName = "Adres korespondencyjny", Name = "Miejscowość", Selected = true)]
        CorrespondenceMunicipalities,

        [OptionalPpkItem(GroupIndex = 6, GroupName = "Adres korespondencyjny", Name = "Numer domu", Selected = true)]
        CorrespondenceHouseNo,

        [OptionalPpkItem(GroupIndex = 6, GroupName = "Adres korespondencyjny", Name = "Numer lokalu", Selected = true)]
        CorrespondenceApartamentNo,
    }
}
