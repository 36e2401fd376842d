/*
 * Empty implementation of IAddDatabaseData, carrying no data and no logic.
 */
using PrilaDex.Payroll.PersonalFiles.Interfaces.Models;

namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer.Models
{
    public class AddDatabaseData : IAddDatabaseData
    {
        public AddDatabaseData()
        {
        }
    }
}
