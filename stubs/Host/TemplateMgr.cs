// Stands in for the native program's template manager (ITemplateMgr): templates, their HR data
// and the employees' assignments kept in memory as the test or run puts them in.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class TemplateMgr : ITemplateMgr
    {
        /// <summary>
        /// Templates by class id.
        /// </summary>
        public Dictionary<int, List<ITemplate>> Classes { get; } = new Dictionary<int, List<ITemplate>>();

        public Dictionary<int, List<ITemplateHrData>> HrData { get; } = new Dictionary<int, List<ITemplateHrData>>();

        public List<ITemplEmpl> Assigned { get; } = new List<ITemplEmpl>();

        /// <summary>
        /// Whether the program accepts an assignment (as its rules on dates would); all by default.
        /// </summary>
        public Func<ITemplEmpl, bool> Accepts { get; set; } = t => true;

        public ITemplate GetTemplate(long templateId)
        {
            return Classes.Values.SelectMany(x => x).FirstOrDefault(x => x.Id == templateId);
        }

        public List<ITemplate> GetTemplateByClass(int classId)
        {
            return Classes.TryGetValue(classId, out var templates) ? templates.ToList() : new List<ITemplate>();
        }

        public List<ITemplEmpl> GetTemplateForEmployees(int empId)
        {
            var assigned = Assigned.Where(x => x.IdEmpl == empId).ToList();
            return assigned.Count > 0 ? assigned : null;
        }

        public bool AssignedTemplateToEmployess(ITemplEmpl templEmpl)
        {
            if (!Accepts(templEmpl))
            {
                return false;
            }
            Assigned.Add(templEmpl);
            return true;
        }

        public bool RemoveAssignedTemlateToEmployess(ITemplEmpl templEmpl)
        {
            return Assigned.Remove(templEmpl);
        }

        public List<ITemplateHrData> GetDefConstHrDataForTemplate(int templateId)
        {
            return HrData.TryGetValue(templateId, out var data) ? data.ToList() : new List<ITemplateHrData>();
        }

        public bool CheckTemplateForEmployees(int empId, int templateId, DateTime dateFrom, DateTime dateTo)
        {
            return Assigned.Any(x => x.IdEmpl == empId && x.IdTempl == templateId
                && (x.BeginDate ?? DateTime.MinValue) <= dateTo && (x.EndDate ?? DateTime.MaxValue) >= dateFrom);
        }
    }
}
