namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface IHRComponentUnsafe
    {
        int GetAttribIndexById(int attrId);

        int GetValuesCount();

        long GetEventID(int index);

        bool GetValue(out IHRValue value, int index, int attrIndex);
    }
}
