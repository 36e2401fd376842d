/*
 * Works on a PPK document typed only as object: strips its empty contributions, saves it for a
 * month with a file status, API mode and transfer id, or loads it by id together with display rows
 * and a date. The other members return lists of employee ids.
 */
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.Interfaces.PPK.Enums;

namespace PrilaDex.Payroll.Common.Interfaces.PPK
{
    /// <summary>
    /// Prepares the PPK document to be saved or sent.
    /// </summary>
    public interface IPrepareDateToSend
    {
        object RemoveEmptyContribution(object document);

        bool SaveAllDataToDatabase(object doc, DateTime onMonth, FileStatusType fileStatusType, bool apiMode, int contributionsTransferId);

        object GetContributionDocument(int idDocument, out List<IContributionsToSendSummaryBase> listToDisplay, out DateTime? date);

        List<int> GetEmployeesWithContribution(DateTime selectedMonth);

        List<int> GetChangedDataPerson(bool apiMode = false);

        List<int> GetEmployeesHiredOneMoreTime(DateTime selectedMonth);

        void GetDenidedEmployeeInMonth(DateTime selectedMonth, out List<int> Denided, out List<int> Registered, List<IParticipantDeclarationPPK> participantDeclarationPPKs = null);
    }
}
