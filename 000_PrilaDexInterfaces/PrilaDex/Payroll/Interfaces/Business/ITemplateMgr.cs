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
        /// The templates assigned to the employee (null when none).
        /// </summary>
        List<ITemplEmpl> GetTemplateForEmployees(int empId);

        bool AssignedTemplateToEmployess(ITemplEmpl templEmpl);

        bool RemoveAssignedTemlateToEmployess(ITemplEmpl templEmpl);

        /// <summary>
        /// The HR data the template sets, in the order it sets them.
        /// </summary>
        List<ITemplateHrData> GetDefConstHrDataForTemplate(int templateId);

        /// <summary>
        /// Whether the template is assigned to the employee within the period.
        /// </summary>
        bool CheckTemplateForEmployees(int empId, int templateId, DateTime dateFrom, DateTime dateTo);
    }
}
