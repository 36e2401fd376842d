/*
 * Shapes holiday events for the HR service. It covers event records, bare holiday identifiers, the
 * request bodies that wrap arrays of them under an alias, and a query for events by user, date
 * range and source. EvlaRixEventData maps an incoming subtype code onto a HolidayType through the
 * write-only Type property and zeroes the entitlements for paid leave. Type therefore has to be
 * assigned before Entitlement1 and Entitlement2.
 */
using Newtonsoft.Json;
using PrilaDex.Payroll.BusinessLayer;
using PrilaDex.Payroll.BusinessLayer.Attributes;
using PrilaDex.Payroll.EvlaRix.Interfaces;
using PrilaDex.Payroll.EvlaRix.Interfaces.Enums;
using PrilaDex.Payroll.Interfaces.Attributes;
using System;
using System.Linq;

namespace PrilaDex.Payroll.EvlaRix.BusinessLayer.EvlaRixObject
{
    public class EvlaRixEventData : IHRsysEventData, IHRsysHolidayIdentifier, IEquatable<IHRsysEventData>
    {
        public string userIdentifier { get; set; }
        public string holidayIdentifier { get; set; }
        public int type { get; set; }
        public int dateFrom { get; set; }
        public int dateTo { get; set; }
        public float entitlement1 { get; set; } //duration
        public float entitlement2 { get; set; } //duration

        /// <summary>
        /// Write-only. It starts from HolidayType.Holiday and replaces it with the first enum
        /// member, in declaration order, whose attribute lists the value among its subtypes. A
        /// member without the attribute never matches.
        /// </summary>
        [JsonIgnore]
        public int Type
        {
            set
            {
                type = (int)HolidayType.Holiday;//optional data undefinied type. default value
                foreach (HolidayType holidayType in Enum.GetValues(typeof(HolidayType)).Cast<HolidayType>())
                {
                    if (holidayType.GetCustomFilterableElementAttribute()?.IsSubTypesContainsKey(value) ?? false)
                    {
                        type = (int)holidayType;
                        break;
                    }
                }
            }
        }
       


        /// <summary>
        /// Reads the already mapped type, so setting this before Type can keep a value that paid
        /// leave would have zeroed.
        /// </summary>
        [JsonIgnore]
        public float Entitlement1 { set => entitlement1 = type == (int)HolidayType.PaidLeave ? 0 : value; }
        [JsonIgnore]
        public float Entitlement2 { set => entitlement2 = type == (int)HolidayType.PaidLeave ? 0 : value; }

        /// <summary>
        /// Compares only the hash of holidayIdentifier, so events with the same identifier are
        /// equal whatever their dates, type or entitlements.
        /// </summary>
        public bool Equals(IHRsysEventData other)
        {
            return this.GetHashCode() == other.GetHashCode();
        }

        public override int GetHashCode()
        {
            return $"{holidayIdentifier}".GetHashCode();
        }
    }
    public class EvlaRixHolidayIdentifier : IHRsysHolidayIdentifier
    {
        public string holidayIdentifier { get; set; }
    }

    public class EvlaRixEventDataRequest : IHRsysEventDataRequest
    {
        public string alias { get; set; }
        public IHRsysEventData[] holidays { get; set; }
    }
    public class EvlaRixHolidayIdentifierRequest : IHRsysHolidayIdentifierRequest
    {
        public string alias { get; set; }
        public IHRsysHolidayIdentifier[] holidays { get; set; }
    }

    public class EvlaRixGetEventsReques
    {
        public string alias { get; set; }
        public string userIdentifier { get; set; } 
        public int dateFrom { get; set; } 
        public int dateTo { get; set; } 
        public string source { get; set; }//ex. S3000 ; required
        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool deleted { get; set; } = false;
    }
}
