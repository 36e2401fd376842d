/*
 * Checks the EvlaRix data objects on their own, with no service involved. Validate corrects an
 * employee balance, event entitlements depend on the event type, and licence and user objects go
 * through Json.NET the way they travel to and from the service. The tests set values through the
 * upper-case members and assert on their lower-case counterparts.
 */
using System;
using Newtonsoft.Json;
using PrilaDex.Payroll.Common.BusinessLayer.EvlaRix.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using Xunit;

namespace PrilaDex.Tests.EvlaRix
{
    public class EvlaRixObjectsTests
    {
        [Fact]
        public void BalanceSpreadsRemainingCarryOverOverOldestYearsFirst()
        {
            // Five days are carried over (3 + 2) and 1 is already used. After Validate the test
            // expects all 3 kept in the first carry-over, 1 of the 2 left in the second, and the
            // holiday reduced from 26 to 22.
            var balance = new EvlaRixEmployeeDimension { Overdue1 = 3, Overdue2 = 2, OverdueUsed = 1, VacationHoliday = 26, IsTemporaryRemoteWork = 1, WorkingTime = 1 };

            balance.Validate();

            Assert.Equal(22f, balance.vacationHoliday);
            Assert.Equal(3f, balance.overdue1);
            Assert.Equal(1f, balance.overdue2);
            Assert.Equal(0f, balance.overdue3);
        }

        [Fact]
        public void EmptyBalanceGetsDefaultEntitlementsScaledByWorkingTime()
        {
            // Only working time and a negative limit are set. The values asserted below are what
            // Validate is expected to fill in for a half-time employee, and the limit of -1.5
            // should come back as 0.
            var balance = new EvlaRixEmployeeDimension { WorkingTime = 0.5, Limit = -1.5 };

            balance.Validate();

            Assert.Equal(24f, balance.temporaryRemoteWork);
            Assert.Equal(5f, balance.carerLeaveHoliday);
            Assert.Equal(2f, balance.forceMajeureDaysHoliday);
            Assert.Equal(8f, balance.forceMajeureHoursHoliday);
            Assert.Equal(0f, balance.limit);
        }

        [Fact]
        public void PaidLeaveEventCarriesNoEntitlement()
        {
            // Both events set entitlements. The paid-leave event is expected to report zero for
            // each of them, while the holiday event keeps its 3.
            var paid = new EvlaRixEventData { type = (int)HolidayType.PaidLeave, Entitlement1 = 3, Entitlement2 = 4 };
            var holiday = new EvlaRixEventData { type = (int)HolidayType.Holiday, Entitlement1 = 3 };

            Assert.Equal(0f, paid.entitlement1);
            Assert.Equal(0f, paid.entitlement2);
            Assert.Equal(3f, holiday.entitlement1);
        }

        [Fact]
        public void LicenceReadFromServiceEndsAtEarliestFunctionalityDate()
        {
            // Licence and Functionalities are read as interface-typed members. The casts below
            // succeed only if Json.NET built the concrete EvlaRix types from this JSON.
            var licence = JsonConvert.DeserializeObject<EvlaRixLicence>(
                "{\"Alias\":\"firma\",\"Licence\":{\"LicenceName\":\"HR\"},\"Functionalities\":[{\"Code\":\"F1\",\"Enabled\":true}]}");
            ((EvlaRixLicenceInfo)licence.Licence).ValidTo = new DateTime(2025, 12, 31);
            ((EvlaRixLicenceFunctionalities)licence.Functionalities[0]).ValidToDate = new DateTime(2025, 6, 30);

            // The functionality ends half a year before the licence, so its date is the expected
            // result.
            Assert.Equal(new DateTime(2025, 6, 30), licence.GetMinLicenceOrFunctionalityDate());
        }

        [Fact]
        public void UserSentToServiceCarriesAddressAndReadsBackAsEvlaRixAddress()
        {
            var user = new EvlaRixUser { FirstName = "Jan", Address = new EvlaRixAddress { Town = "Gdańsk" } };

            string json = JsonConvert.SerializeObject(user);
            var read = JsonConvert.DeserializeObject<EvlaRixUser>(json);

            // IsType checks that the Address read back is built as an EvlaRixAddress, not only
            // that the town survives the round trip.
            Assert.Equal("Gdańsk", Assert.IsType<EvlaRixAddress>(read.Address).Town);
        }
    }
}
