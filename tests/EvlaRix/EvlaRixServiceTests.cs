/*
 * Drives the EvlaRix loader and service through an EvlaRixLink. The link hands out registered
 * services, answers the API routes queued with Api.Reply, and records each sent request in
 * Api.Requests as a route with its JSON body. The tests cover the gate that keeps synchronization
 * from starting without the module licence, sending the licence once, creating an instance under a
 * stored request id, checking signed replies, surfacing refused requests, and the synchronization
 * lock. Each test builds its own link in a using block, so no state passes between tests.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.OnlineLicencing.Interfaces.Entities;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using PrilaDex.Payroll.EvlaRix.Interfaces.Exceptions;
using Stubs.Host;
using Xunit;

namespace PrilaDex.Tests.EvlaRix
{
    public class EvlaRixServiceTests
    {
        [Fact]
        public void LoaderDoesNotStartTheLinkWithoutTheModuleLicence()
        {
            using (var link = new EvlaRixLink())
            {
                link.Get<IHRsysLoader>();
                // Gives the active-employees query one employee, so an empty export below can't be
                // explained by there being no one to send.
                link.Sql.Register("[KD].[kd_EvlaRix_GetAllActiveEmployees]", new PrilaDex.Payroll.EvlaRix.BusinessLayer.EmployeesSqlResultData { Idpracownika = 1 });

                ((AdministrationStateManager)link.Get<PrilaDex.Administration.Interfaces.IAdministrationStateManager>()).RaiseShowMainFrame();
                link.Get<IHRsysService>().StartSynchronizeInitializeData();

                // An empty event definition export shows that synchronization did not run without
                // the module licence.
                Assert.Empty(((EventDefinitionRepository)link.Get<IEventDefinitionRepository>()).Export);
            }
        }

        [Fact]
        public void BehindTheGateTheLicenceWithItsDatesIsSentOnceAndItsDateKept()
        {
            using (var link = new EvlaRixLink())
            {
                var loader = link.Get<IHRsysLoader>();
                var service = link.Get<IHRsysService>();
                // The pull flag is set before the licence is sent. Every settings call in this
                // test uses 0 as its first argument.
                link.Settings.SetValue(0, PrilaDex.Payroll.Interfaces.SettingsType.EvlaRixPullFlag, 1);
                link.Api.Reply("v1/licence/update", new ResponseData { Request = new RequestInfo { Data = new IData[] { new Data { RequestStatus = "Prepared" } } } });
                // The licence is valid for 30 days and has one enabled functionality ending ten
                // days from today. That functionality date is what the sent request is expected to
                // carry.
                var licence = new Licence { Module = "HRC", ValidPeriod = 30 };
                licence.Functionalities.Add(new Functionality { Code = "HR", Enabled = true, ValidTo = DateTime.Today.AddDays(10) });

                // What the loader runs once GetModuleLicence("HRC") gave a licence (the licence stand-in gives none).
                service.Initialize();
                service.SaveInstanceActiveStatus();
                // UpdateHRCLicence is non-public, so it is looked up by name through reflection.
                // If it is renamed, GetMethod returns null and the Invoke below throws.
                var update = typeof(EvlaRixLoader).GetMethod("UpdateHRCLicence", BindingFlags.NonPublic | BindingFlags.Instance);
                update.Invoke(loader, new object[] { licence, service });
                // The valid-licence setting is written asynchronously. The test waits up to ten
                // seconds for it so that the second call runs only after the first has finished.
                Assert.True(SpinWait.SpinUntil(() => link.Settings.GetStringData(0, PrilaDex.Payroll.Interfaces.SettingsType.EvlaRixValidLicence) != null, 10000));
                // The same licence is passed again, and it is expected to send no new request.
                update.Invoke(loader, new object[] { licence, service });

                // Single over the recorded requests proves that the second call did not repeat the
                // licence update.
                var sent = Assert.Single(link.Api.Requests, r => r.Item1 == "v1/licence/update").Item2["parameters"];
                Assert.Equal(EvlaRixLink.Alias, (string)sent["Alias"]);
                // The date is compared as the text that DateTime.ToString gives under the test's
                // culture.
                Assert.Equal(DateTime.Today.AddDays(10).ToString(), (string)sent["Functionalities"][0]["ValidTo"]);
            }
        }

        [Fact]
        public async Task NewInstanceIsCreatedUnderTheStoredRequestIdAndItsStatusReadBack()
        {
            using (var link = new EvlaRixLink())
            {
                var service = link.Get<IHRsysService>();
                service.Initialize();
                // Instance creation is answered with no body; the 200 asserted below is the status
                // of that reply.
                link.Api.Reply("v1/instance/create", null);
                link.Api.Reply("v1/request/get", new ResponseData { Request = new RequestInfo { Data = new IData[] { new Data { RequestStatus = "OK" } } } });

                var created = await service.CreateNewInstanceAsync("kadry@firma.pl", "5261000000");
                var status = await service.GetStatusCreateInstanceAsync();

                // The request ids are built from the alias, a hyphen and this GUID, which is
                // stored in the request data repository.
                Guid guid = link.Get<IRequestDataRepository>().GetInstanceInitializationGuid();
                Assert.Equal(200, created.StatusCode);
                // The create call puts the id in its header, and the status query sends the same
                // id as a parameter. That shared id is how the status is matched to the creation.
                Assert.Equal("firma-" + guid, (string)link.Api.Requests[0].Item2["Header"]["requestId"]);
                Assert.Equal("kadry@firma.pl", (string)link.Api.Requests[0].Item2["parameters"]["Email"]);
                Assert.Equal("firma-" + guid, (string)link.Api.Requests[1].Item2["parameters"]["RequestId"]);
                // A request status of "OK" read back is expected to map to ResponseCodeEnum.OK.
                Assert.Equal(ResponseCodeEnum.OK, status);

                // The active status is stored where the loader and the import window look for it.
                service.SaveInstanceActiveStatus();
                Assert.Equal("Aktywny", link.Get<PrilaDex.Payroll.Interfaces.ISettingsSafe>().GetStringData(0, PrilaDex.Payroll.Interfaces.SettingsType.EvlaRixInstanceStatus));
            }
        }

        [Fact]
        public async Task ServerIsAvailableOnlyWhenItsSignedReplyChecksOut()
        {
            // The second link is built with a delegate that returns "00" for any data, id and
            // time, so its replies do not check out.
            using (var link = new EvlaRixLink())
            using (var forged = new EvlaRixLink((data, id, time) => "00"))
            {
                link.Get<IHRsysService>().Initialize();
                forged.Get<IHRsysService>().Initialize();
                link.Api.Reply("v1/testRoute", null);
                forged.Api.Reply("v1/testRoute", null);

                // The normal link reports the test route as available. The other link throws
                // CommunicationException instead of returning false.
                Assert.True(await link.Get<IHRsysService>().IsConnectionServerAvailableAsync());
                await Assert.ThrowsAsync<CommunicationException>(() => forged.Get<IHRsysService>().IsConnectionServerAvailableAsync());
            }
        }

        [Fact]
        public async Task RefusedRequestSurfacesTheServiceMessage()
        {
            using (var link = new EvlaRixLink())
            {
                var service = link.Get<IHRsysService>();
                service.Initialize();
                // The reply is a 422 carrying an error message.
                link.Api.Reply("v1/instance/create", null, 422, "Alias zajęty");

                // A refused request is raised as an APIRequestException that holds the service's
                // message text unchanged.
                var error = await Assert.ThrowsAsync<APIRequestException>(() => service.CreateNewInstanceAsync("kadry@firma.pl", "5261000000"));

                Assert.Equal("Alias zajęty", error.APIErrorMessage);
            }
        }

        [Fact]
        public void SecondSynchronizationLockIsRefusedUntilTheFirstIsReleased()
        {
            using (var link = new EvlaRixLink())
            {
                var locks = link.Get<ISynchronizationLockService>();

                // The lock is not reentrant: a second LockSynchronization returns false while the
                // first is held. Once UnLockSynchronization returns true, the lock can be taken
                // again.
                Assert.True(locks.LockSynchronization());
                Assert.False(locks.LockSynchronization());
                Assert.True(locks.UnLockSynchronization());
                Assert.True(locks.LockSynchronization());
            }
        }
    }
}
