/*
 * A report definition: id, report layout bytes, XAML view and view-model names as strings, a
 * numeric type, a location, a name and a shortcut.
 */
using PrilaDex.Payroll.Common.Interfaces.Raporty;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace PrilaDex.Payroll.Common.BusinessLayer.Raporty.Entities
{
    public class RaportyEntity : IRaportyEntity
    {
        public int ID
        {
            get;
            set;
        }
        /// <summary>
        /// The layout is raw bytes, null until set. Nothing here loads or checks it.
        /// </summary>
        public byte[] RepxFile
        {
            get;
            set;
        }
        public string XamlView
        {
            get;
            set;
        }
        public string ViewModel
        {
            get;
            set;
        }
        /// <summary>
        /// An int with no meaning fixed here; the enum or codes it stands for are not declared in
        /// this type.
        /// </summary>
        public int Type
        {
            get;
            set;
        }
        public string Location
        {
            get;
            set;
        }
        public string Name
        {
            get;
            set;
        }
        public string Shortcut
        {
            get;
            set;
        }
    }
}
