/*
 * Two bindable model types for user-defined display elements. CustomElementDisplay carries a
 * header, type, visibility, owner id and a list of ElementDescription parts. Each
 * ElementDescription points at an element and attribute id or holds custom text. Properties marked
 * NotMapped are left out of database mapping, and only some setters raise PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.CompilerServices;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;

namespace PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement
    {
    public class CustomElementDisplay : INotifyPropertyChanged, ICustomElementDisplay
        {

        /// <summary>
        /// The field starts false, so CanDisplay = true goes through the setter and raises
        /// PropertyChanged before anyone can subscribe. Elements is created here, so a new object
        /// never has a null list.
        /// </summary>
        public CustomElementDisplay()
            {
            CanDisplay = true;
            Elements = new List<IElementDescription>();
            }
        /// <summary>
        /// Chaining to this() first gives the copy a new empty Elements list. The source's Elements
        /// are not copied, and the copied CanDisplay overrides the true default.
        /// </summary>
        public CustomElementDisplay(ICustomElementDisplay item):this()
            {
            Id = item.Id;
            ElementType = item.ElementType;
            CanDisplay = item.CanDisplay;
            IdElementDictionary = item.IdElementDictionary;
            HeaderName = item.HeaderName;
            UserId = item.UserId;
            GuidId = item.GuidId;
            ElementName = item.ElementName;
            }


        /// <summary>
        /// Id, ElementType and UserId are plain auto-properties and raise no change events.
        /// </summary>
        public int Id { get; set; }
        public CustomElementTypeEnum ElementType { get; set; }
        private bool canDisplay;
        public bool CanDisplay { 
            get { return this.canDisplay; }
            set
                {
                if (value != this.canDisplay)
                    {
                    this.canDisplay = value;
                    this.OnPropertyChanged();
                    }
                } 
            }

        private int idElement;
        public int IdElementDictionary {
            get { return this.idElement; }
            // Unlike the other backed properties, this setter raises no PropertyChanged, so a
            // binding does not see changes made after it read the value.
            set
                    {
                if (value != this.idElement)
                    {
                    this.idElement = value;
                    }
                    }
            }

        private string headerName;
        public string HeaderName
            {
            get { return this.headerName; }
            set
                    {
                if (value != this.headerName)
                    {
                    this.headerName = value;
                    this.OnPropertyChanged();
                    }
                    }
            }
        public int UserId { get; set; }

        /// <summary>
        /// NotMapped keeps GuidId, ElementName and Elements out of the database mapping, so after
        /// loading they hold only what code sets.
        /// </summary>
        [NotMapped]
        public Guid? GuidId { get; set; }

        private string elementName;
        [NotMapped]
        public string ElementName
            {
            get { return this.elementName; }
            set
                    {
                if (value != this.elementName)
                    {
                    this.elementName = value;
                    this.OnPropertyChanged();
                    }
                    }
            }
        [NotMapped]
        public List<IElementDescription> Elements { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        }

    public class ElementDescription : IElementDescription, INotifyPropertyChanged
        {
        public ElementDescription() { }

        /// <summary>
        /// Copies all seven properties; DisplayName goes through its setter, whose event has no
        /// listeners yet.
        /// </summary>
        public ElementDescription(IElementDescription item)
            {
            Id = item.Id;
            CustomElementId = item.CustomElementId;
            CustomText = item.CustomText;
            IdElement = item.IdElement;
            IdAtrybutu = item.IdAtrybutu;
            IsElement = item.IsElement;
            DisplayName = item.DisplayName;
            }

        public int Id { get; set; }
        public int CustomElementId { get; set; }
        public string CustomText { get; set; }
        public long  IdElement { get; set; }
        public long  IdAtrybutu { get; set; }
        public bool IsElement { get; set; }

        private string displayName;
        /// <summary>
        /// DisplayName is the only property in ElementDescription that raises PropertyChanged, and
        /// it is NotMapped.
        /// </summary>
        [NotMapped]
        public string DisplayName {
            get { return this.displayName; }
            set
                    {
                if (value != this.displayName)
                    {
                    this.displayName = value;
                    this.OnPropertyChanged();
                    }
                    }
            }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        }
    }
