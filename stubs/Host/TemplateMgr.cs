// Stands in for the native program's template manager (ITemplateMgr): it answers from the
// templates and assignments the test or run sets.
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Payroll.Interfaces.Business;

namespace Stubs.Host
{
    public class TemplateMgr : ITemplateMgr, ITemplateMgrUnsafe
    {
        /// <summary>
        /// Templates by class id.
        /// </summary>
        public Dictionary<int, List<ITemplate>> Classes { get; } = new Dictionary<int, List<ITemplate>>();

        /// <summary>
        /// Ids of the templates the user may use.
        /// </summary>
        public HashSet<int> Accessible { get; } = new HashSet<int>();

        public List<TemplEmpl> Assignments { get; } = new List<TemplEmpl>();

        public ITemplate GetTemplate(long templateId)
        {
            return Classes.Values.SelectMany(t => t).FirstOrDefault(t => t.Id == templateId);
        }

        public List<ITemplate> GetTemplateByClass(int classId)
        {
            return Classes.TryGetValue(classId, out var templates) ? templates : new List<ITemplate>();
        }

        public bool CheckTemplateForEmployees(int employeeId, int templateId, DateTime dateFrom, DateTime dateTo)
        {
            return Assignments.Any(a => a.IdEmpl == employeeId && a.IdTempl == templateId && a.BeginDate <= dateFrom && a.EndDate >= dateTo);
        }

        public bool CanAssignedTemplateToEmployess(TemplEmpl template)
        {
            return GetTemplate(template.IdTempl) != null && template.BeginDate <= template.EndDate;
        }

        public bool AssignedTemplateToEmployess(TemplEmpl template)
        {
            if (!CanAssignedTemplateToEmployess(template))
            {
                return false;
            }

            Assignments.Add(template);
            return true;
        }

        public bool HasAccess(int templateId)
        {
            return Accessible.Contains(templateId);
        }
    }
}
