using System;

namespace PrilaDex.CommonDocuments.Client
{
    /// <summary>
    /// A declaration in the register: its id, name, XML, status and the reference number the
    /// office gave it.
    /// </summary>
    public class RegisteredDeclaration
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Xml { get; set; }

        public Guid Status { get; set; }

        public string ReferenceNumber { get; set; }
    }
}
