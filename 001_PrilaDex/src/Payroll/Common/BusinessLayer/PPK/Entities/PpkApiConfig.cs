/*
 * A plain record that holds an API client's identifier, its name, its configuration text and who
 * last updated it and when.
 */
using System;

namespace PrilaDex.Payroll.Common.BusinessLayer.PPK.Entities
{
    public class PpkApiConfig
    {
        public int Id { get; set; }
        public Guid APIClientId { get; set; }
        public string APIClientName { get; set; }
        public string Configuration { get; set; }
        public DateTime LastUpdate { get; set; }
        public string UpdatedBy { get; set; }
    }
}
