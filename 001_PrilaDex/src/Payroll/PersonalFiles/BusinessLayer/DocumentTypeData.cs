/*
 * Plain field-only record of a document type's id, names and type definition number.
 */
namespace PrilaDex.Payroll.PersonalFiles.BusinessLayer
{
    public class DocumentTypeData
    {
        public long Id;
        public string Name;
        public string ShortName;
        public int DocTypeDef;
    }
}
