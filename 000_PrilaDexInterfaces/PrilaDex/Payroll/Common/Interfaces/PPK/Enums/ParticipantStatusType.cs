/*
 * States of a PPK participant, numbered 0 to 4 in order.
 */
namespace PrilaDex.Payroll.Common.Interfaces.PPK.Enums
{
    public enum ParticipantStatusType
    {
        New,
        Register,
        Inactive,
        Fired,
        Denided,
    }
}
