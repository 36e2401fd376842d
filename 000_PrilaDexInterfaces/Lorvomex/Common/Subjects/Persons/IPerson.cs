namespace Lorvomex.Common.Subjects.Persons
{
    /// <summary>
    /// A person of the common library.
    /// </summary>
    public interface IPerson
    {
        string Firstname { get; }

        string Surname { get; }
    }
}
