/*
 * Lists groups by a GroupFilter, saves a group and returns a Group, and removes a group either
 * alone or together with every document assigned to it.
 */
using System.Collections.Generic;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Filters;

namespace PrilaDex.Payroll.PersonalFiles.Interfaces
{
    /// <summary>
    /// Groups of documents.
    /// </summary>
    public interface IDocumentGroups
    {
        List<Group> GetAllLocalizations(GroupFilter filter);

        Group AddUpdateGroup(Group group);

        bool RemoveGroup(Group group);

        bool RemoveGroupAndAllDocumentsAssigned(Group group);
    }
}
