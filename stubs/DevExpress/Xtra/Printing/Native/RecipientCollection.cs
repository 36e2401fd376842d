// Stands in for DevExpress (DevExpress.XtraPrinting.Native.RecipientCollection): the addressees of a mail.
using System.Collections.ObjectModel;

namespace DevExpress.XtraPrinting.Native
{
    public class RecipientCollection : Collection<Recipient>
    {
    }
}
