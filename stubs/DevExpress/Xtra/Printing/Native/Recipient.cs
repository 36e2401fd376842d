// Stands in for DevExpress (DevExpress.XtraPrinting.Native.Recipient): an addressee of a mail.
namespace DevExpress.XtraPrinting.Native
{
    public class Recipient
    {
        public Recipient(string address, string name)
        {
            Address = address;
            Name = name;
        }

        public string Address { get; }

        public string Name { get; }
    }
}
