/*
 * A template as the template managers return it by id or class.
 */
namespace PrilaDex.Payroll.Interfaces.Business
{
    public interface ITemplate
    {
        int Id { get; }

        string Name { get; }
    }
}
