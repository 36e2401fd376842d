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
    }
}
