using PrilaDex.Payroll.Interfaces.Specific;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK
{
    /// <summary>
    /// Each member's Display name is the text shown for the filter in the participant list, so
    /// renaming a member does not change the UI, but changing its Display name does. Members are
    /// numbered by position, so inserting or reordering changes the numeric values of all later
    /// members.
    /// </summary>
    public enum ParticipantFilter
    {
        /// <summary>
        /// Aktywni uczestnicy PPK
        /// </summary>
        [Display(Name = "aktywni uczestnicy PPK")]
        Active,
        /// <summary>
        /// do aktualizacji danych
        /// </summary>
        [Display(Name = "do aktualizacji danych")]
        DataActualization,
        /// <summary>
        /// do przystąpienia
        /// </summary>
        [Display(Name = "do przystąpienia")]
        ToJoinInPPK,
        /// <summary>
        /// z rezygnacją
        /// </summary>
        [Display(Name = "z rezygnacją")]
        Denided,
        /// <summary>
        /// nowo zatrudnieni
        /// </summary>
        [Display(Name = "nowo zatrudnieni")]
        NewParticipants,
        /// <summary>
        /// z zakończeniem współpracy
        /// </summary>
        [Display(Name = "z zakończeniem współpracy")]
        ParticipationEnded,
        /// <summary>
        /// do zgłoszenia w instytucji
        /// </summary>
        [Display(Name = "do zgłoszenia w instytucji")]
        ToRegistration,
        /// <summary>
        /// wszyscy
        /// </summary>
        [Display(Name = "wszyscy")]
        AllParticipation,
        /// <summary>
        /// nadpłaty PPK do rozliczenia
        /// </summary>
        [Display(Name = "nadpłaty PPK do rozliczenia")]
        CorrectionToAccount,
        /// <summary>
        /// wysłane dyspozycje o zwrot nadpłat
        /// </summary>
        [Display(Name = "wysłane dyspozycje o zwrot nadpłat")]
        CorrectionSent,
        /// <summary>
        /// wypłaty transferowe do zgłoszenia
        /// </summary>
        [Display(Name = "wypłaty transferowe do zgłoszenia")]
        TransferPaymentToSent,
    };
}
