/*
 * Runs WebApiConnectionService.GetHoliday against the link's API, using connection data built from
 * the link's base URL and alias. One reply is queued for the holiday route, and both calls read
 * the same three holidays. The flag passed as the third argument decides which of them come back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PrilaDex.Common.Tools;
using PrilaDex.Company.Interfaces.DTO;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Interfaces;
using PrilaDex.Payroll.EvlaRix.ApplicationLayer.Services;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using Xunit;

namespace PrilaDex.Tests.EvlaRix
{
    public class WebApiConnectionServiceTests
    {
        [Fact]
        public async Task HolidaysReadFromTheServiceAreFilteredByTheirStatus()
        {
            using (var link = new EvlaRixLink())
            {
                var connection = new EvlaRixApiConnectionData(link.Api.BaseUrl, "proj", "req".ConvertToSecureString(), "resp".ConvertToSecureString(), EvlaRixLink.Alias);
                var api = new WebApiConnectionService(connection, link.Get<IRequestDataRepository>(), new CompanyData { Name = "Firma" });
                // The three holidays are one "Created" with type 2, one with status "aceepted",
                // and one for another user with no status. The assertions expect the third in
                // neither result.
                link.Api.Reply("v2/holiday/get", new EvlaRixEventImportData
                {
                    Holidays = new IHoliday[]
                    {
                        new Holiday { holidayIdentifier = Guid.NewGuid().ToString(), userIdentifier = 1, status = "Created", type = 2 },
                        new Holiday { holidayIdentifier = Guid.NewGuid().ToString(), userIdentifier = 1, status = "aceepted" },
                        new Holiday { holidayIdentifier = Guid.NewGuid().ToString(), userIdentifier = 2 },
                    },
                });

                var created = await api.GetHoliday(new DateTime(2026, 1, 1), new DateTime(2026, 3, 15), false);
                // Passing true is expected to return only the "aceepted" holiday, and passing
                // false only the "Created" one.
                var cancelled = await api.GetHoliday(new DateTime(2026, 1, 1), new DateTime(2026, 3, 15), true);

                // The cast checks that the returned item keeps the type it had in the reply.
                Assert.Equal(2, ((Holiday)created.Single()).type);
                Assert.Equal("aceepted", cancelled.Single().status);
                // The flag travels to the service as the deleted parameter of the request.
                Assert.False((bool)link.Api.Requests[0].Item2["parameters"]["deleted"]);
            }
        }
    }
}
