using System.Collections.Generic;

namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface ITemplateMgrUnsafe
    {
        List<ITemplate> GetTemplateByClass(int classId);
    }
}
