namespace Lorvomex.Common.Subjects.Persons
{
    /// <summary>
    /// A person with a name.
    /// </summary>
    public class CPerson : IPerson
    {
        public string Firstname { get; set; }

        public string Surname { get; set; }
    }
}
