/*
 * Names three entity message kinds: filtering documents, adding one, updated filters.
 */
namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer.Messages
{
    public enum EntityMessageType
    {
        FilterDocuments,
        AddDocument,
        FiltersUpdated
    }
}
