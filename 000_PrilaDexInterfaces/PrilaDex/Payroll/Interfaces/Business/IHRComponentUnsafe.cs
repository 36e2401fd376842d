/*
 * Reading-only calls on a component: look up an attribute's index by id, then read row values.
 */
namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IHRComponentUnsafe
    {
        int GetAttribIndexById(int attrId);

        int GetValuesCount();

        long GetEventID(long row);

        bool GetValue(out IHRValue value, long row, int attrIndex);

        string GetName();

        string GetAttrName(int attribIndex);
    }
}
