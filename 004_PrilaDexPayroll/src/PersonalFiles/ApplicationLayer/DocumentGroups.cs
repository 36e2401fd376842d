/*
 * Calls the remote document-group service to list, save and delete groups, through a client taken
 * from the connection manager. Each method follows the same order: check that the connection is
 * active, get the groups client, make one request and check its Success flag. Any exception in
 * those steps, including a failed response, is caught and turned into a fallback result (an empty
 * list, null or false), so callers never see the error message.
 */
using Microsoft.Practices.Unity;
using PersonalFilesApi.BusinessModel;
using PersonalFilesApi.BusinessModel.Filters;
using PersonalFilesApi.Client.ClientImplementation;
using PrilaDex.Payroll.PersonalFiles.Interfaces;
using System;
using System.Collections.Generic;
using PrilaDex.Payroll.Common.ApplicationLayer.PersonalFiles;

namespace PrilaDex.Payroll.PersonalFiles.ApplicationLayer
{
    public class DocumentGroups : IDocumentGroups
    {
        private IUnityContainer container;
        private IConnectionManager connectionManager;
        public DocumentGroups(IUnityContainer container, IConnectionManager connectionManager)
        {
            this.container = container;
            this.connectionManager = connectionManager;
        }

        /// <summary>
        /// Returns the groups that the service finds for the filter. A missing connection, a
        /// missing client or a failed response all give an empty list, so an empty result can also
        /// mean that the call failed.
        /// </summary>
        public List<Group> GetAllLocalizations(GroupFilter filter)
        {
            try
            {
                // The connection check runs before the client is requested. A failure is thrown as
                // an exception only so that the catch below turns it into the fallback value.
                if (!connectionManager.IsConnectionActive(true))
                    throw new Exception(PersonalFilesResources.NoConnection);

                var grp = connectionManager.GetGroupsClient(false);

                if (grp == null)
                    throw new Exception("brak klienta grup");

                var response = grp.FindGroups(filter);
                if (!response.Success)
                    throw new Exception(response.ErrorMsg);


                return response.Data;
            }
            catch
            {
                return new List<Group>();
            }
        }

        /// <summary>
        /// Returns the group as the service sends it back after the add or update. It returns null
        /// on any failure, so callers must check for null.
        /// </summary>
        public Group AddUpdateGroup(Group group)
        {
            try
            {
                if (!connectionManager.IsConnectionActive(true))
                    throw new Exception(PersonalFilesResources.NoConnection);

                var grp = connectionManager.GetGroupsClient(false);

                if (grp == null)
                    throw new Exception("brak klienta grup");

                var response = grp.AddUpdateDocumentGroup(group);

                if (!response.Success)
                    throw new Exception(response.ErrorMsg);

                return response.Data;
            }
            catch
            {
                return null;
            }
        }

        public bool RemoveGroup(Group group)
        {
            try
            {
                if (!connectionManager.IsConnectionActive(true))
                    throw new Exception(PersonalFilesResources.NoConnection);

                var grp = connectionManager.GetGroupsClient(false);

                if (grp == null)
                    throw new Exception("brak klienta grup");

                // The service takes the id as a string. A null group throws inside the try block,
                // so the method returns false.
                var response = grp.DeleteDocumentGroup(group.Id.ToString());

                if (!response.Success)
                    throw new Exception(response.ErrorMsg);

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Differs from RemoveGroup only in which service call it makes; the documents in the group
        /// are deleted on the service side by that call.
        /// </summary>
        public bool RemoveGroupAndAllDocumentsAssigned(Group group)
        {
            try
            {
                if (!connectionManager.IsConnectionActive(true))
                    throw new Exception(PersonalFilesResources.NoConnection);

                var grp = connectionManager.GetGroupsClient(false);

                if (grp == null)
                    throw new Exception("brak klienta grup");

                var response = grp.DeleteGroupAndAllDocumentsAssigned(group.Id.ToString());

                if (!response.Success)
                    throw new Exception(response.ErrorMsg);

                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
