/*
 * JSON-bound licence and file models behind the IHRsys interfaces. EvlaRixLicence has
 * interface-typed properties whose JsonConverter attributes name JsonTypeConverter with the
 * concrete EvlaRixLicenceInfo and EvlaRixLicenceFunctionalities classes. The ValidTo dates are
 * JsonIgnore, so they are set in code rather than read from JSON, and
 * GetMinLicenceOrFunctionalityDate reduces them to the earliest one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using PrilaDex.Payroll.Common.Interfaces.EvlaRix;
using PrilaDex.Payroll.BusinessLayer;

namespace PrilaDex.Payroll.Common.BusinessLayer.EvlaRix.EvlaRixObject
    {
    public class EvlaRixLicence : IHRsysLicence
        {
        [JsonProperty("Alias")]
        public string Alias { get; set; }

        [JsonConverter(typeof (JsonTypeConverter<EvlaRixLicenceInfo>))]
        [JsonProperty("Licence")]
        public IHRsysLicenceInfo Licence { get; set; }

        [JsonConverter(typeof (JsonTypeConverter<EvlaRixLicenceFunctionalities>))]
        [JsonProperty("Functionalities")]
        public IHRsysLicenceFunctionalities[] Functionalities { get; set; }

        /// <summary>
        /// Collects each functionality's ValidToDate, or an empty list when Functionalities is
        /// null, then adds Licence.ValidTo, so Min always has at least one item and never throws
        /// for an empty list. With functionalities valid to days A and C and the licence to day B,
        /// where A &lt; B &lt; C, it returns A. Licence must not be null.
        /// </summary>
        public DateTime GetMinLicenceOrFunctionalityDate()
            {
            var functional = Functionalities?.Select(x => x.ValidToDate).ToList() ?? new List<DateTime>();
            functional.Add(Licence.ValidTo);
            return functional.Min();
            }
        }

    public class EvlaRixLicenceInfo : IHRsysLicenceInfo
        {
        public string Kind { get; set; }

        public string LicenceName { get; set; }

        public string LicenceNumber { get; set; }

        public string Module { get; set; }

        public bool MultiCompany { get; set; }

        public string VersionMax { get; set; }

        public string VersionMin { get; set; }

        /// <summary>
        /// Not read from or written to JSON. Left unassigned, it stays DateTime.MinValue and then
        /// becomes the minimum in GetMinLicenceOrFunctionalityDate.
        /// </summary>
        [JsonIgnore]
        public DateTime ValidTo { get; set; }
        }

    public class EvlaRixLicenceFunctionalities : IHRsysLicenceFunctionalities
        {
        public string Code { get; set; }

        public bool Enabled { get; set; }

        public string Name { get; set; }

        public int UseLimit { get; set; }

        /// <summary>
        /// Read-only text of ValidToDate in the current culture's format. It is written when
        /// serialized but, having no setter, is never filled when deserializing.
        /// </summary>
        public string ValidTo
            {
            get
                    {
                return this.ValidToDate.ToString();
                    }
            }

        public string UserInfo { get; set; }

        [JsonIgnore]
        public DateTime ValidToDate { get; set; }
        }

    public class EvlaRixFiles : IHRsysFiles
        {
        public string UserIdentifier { get; set; }

        public string FileName { get; set; }

        public string FileExtension { get; set; }

        public string FileBlob { get; set; }

        public string FileIdentifier { get; set; }
        }
    }
