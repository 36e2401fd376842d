using System;
using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    /// <summary>
    /// The native program's templates (e.g. working time patterns), grouped in classes.
    /// </summary>
    public interface ITemplateMgr
    {
        ITemplate GetTemplate(long templateId);

        List<ITemplate> GetTemplateByClass(int classId);

        /// <summary>
        /// Whether the employee already has the template over the whole period.
        /// </summary>
        bool CheckTemplateForEmployees(int employeeId, int templateId, DateTime dateFrom, DateTime dateTo);

        bool CanAssignedTemplateToEmployess(TemplEmpl template);

        bool AssignedTemplateToEmployess(TemplEmpl template);

        /// <summary>
        /// Whether the user may use the template.
        /// </summary>
        bool HasAccess(int templateId);
    }
}
