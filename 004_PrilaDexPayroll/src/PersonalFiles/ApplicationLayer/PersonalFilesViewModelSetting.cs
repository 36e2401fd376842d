/*
 * Declares a parameterless void delegate for connection manager change notifications.
 */
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public delegate void ConnectionManagerChangedEventHandler();
}
