/*
 * Describes one optional PPK data item a user can select, with its group, caption, description,
 * selection and enablement state, keyed by an OptionalDataItemsEnum value. Values come from an
 * OptionalPpkItemAttribute passed in, from one looked up for the enum value, or from explicit
 * arguments, and Clone returns a new instance with all seven properties copied.
 */
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Interfaces;
using PrilaDex.Payroll.Interfaces.Attributes;
using System.ComponentModel.DataAnnotations;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK
{
	public class OptionalDataItem : IOptionalDataItem
	{
		public int GroupIndex { get; set; }

		public string GroupName { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public bool Selected { get; set; }

		public bool Enabled { get; set; }

		public OptionalDataItemsEnum EnumType { get; set; }


		public OptionalDataItem() 
		{
			Enabled = true;
		}

		/// <summary>
		/// With a null attribute the strings stay null, GroupIndex becomes 0, Selected false and
		/// Enabled true; the explicit constructor's own default GroupIndex is 1 instead.
		/// </summary>
		public OptionalDataItem(OptionalPpkItemAttribute dataItemAttribute, OptionalDataItemsEnum enumItem) 
			: this(enumItem, dataItemAttribute?.GroupName, dataItemAttribute?.Name, dataItemAttribute?.Description
					, dataItemAttribute?.GroupIndex ?? 0, dataItemAttribute?.Selected ?? false, dataItemAttribute?.Enabled ?? true)
		{
		}

		public OptionalDataItem(OptionalDataItemsEnum enumItem, string groupName, string name, string description, int groupIndex = 1, bool selected = false, bool enabled = true)
			: this()
		{
			EnumType = enumItem;
			GroupName = groupName;
			Name = name;
			Description = description;
			GroupIndex = groupIndex;
			Selected = selected;
			Enabled = enabled;
		}

		public OptionalDataItem(OptionalDataItemsEnum enumItem)
			: this()
		{
			EnumType = enumItem;
			// When no attribute is found, only EnumType is set, and Enabled keeps the true from
			// the parameterless constructor.
			var attr = enumItem.GetOptionalPpkItemFromAttribute();
			if (attr != null)
			{
				GroupName = attr.GroupName;
				Name = attr.Name;
				Description = attr.Description;
				GroupIndex = attr.GroupIndex;
				Selected = attr.Selected;
				Enabled = attr.Enabled;
			}
		}

		public IOptionalDataItem Clone()
		{
			return new OptionalDataItem()
			{
				GroupIndex = this.GroupIndex,
				GroupName = this.GroupName,
				Name = this.Name,
				Description = this.Description,
				Selected = this.Selected,
				Enabled = this.Enabled,
				EnumType = this.EnumType
			};
		}

	}
}
