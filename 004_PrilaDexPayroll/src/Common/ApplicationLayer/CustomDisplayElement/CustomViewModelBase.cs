/*
 * Turns the configured custom display rows for one element type into extra grid columns and the
 * text shown in them. The constructor reads the rows from the repository once and copies each
 * row's HeaderName into CustomColumnDefinition, so column i matches row i. AddCustomColumnToHrMgr
 * registers every accessible element these rows reference with the HR manager. ReadCustomElements
 * then reads values through hRMgr.GetComponent for the same element ids, and joins them with the
 * rows' plain-text parts.
 */
using PrilaDex.Common.Tools.Extensions;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;
using PrilaDex.Payroll.Interfaces.Business;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement
{
	public class CustomViewModelBase
	{
		/// <summary>
		/// One header per row, in the same order as customElementDisplays; it stays empty when the
		/// repository returns null or no rows.
		/// </summary>
		public List<string> CustomColumnDefinition { get; set; }
		public List<ICustomElementDisplay> customElementDisplays { get; set; }
		private ICustomDisplayElementRepository customDisplayElementRepository;
		protected IElementMgrUnsafe elementMgr;

		public CustomViewModelBase(ICustomDisplayElementRepository customDisplayElementRepository, IElementMgrUnsafe elementMgr, CustomElementTypeEnum customElementTypeEnum)
		{
			this.customDisplayElementRepository = customDisplayElementRepository;
			this.elementMgr = elementMgr;
			CustomColumnDefinition = new List<string>();

			customElementDisplays = new List<ICustomElementDisplay>();
			// The repository result replaces the empty list, so customElementDisplays can be null
			// here; every later caller guards for that.
			customElementDisplays = customDisplayElementRepository.ReadElements(customElementTypeEnum);
			if (customElementDisplays?.Count() > 0)
			{
				foreach (var item in this.customElementDisplays)
					CustomColumnDefinition.Add(item.HeaderName);
			}
		}

		public void AddCustomColumnToHrMgr(IHRMgrUnsafe hRMgr)
		{
			if (this.customElementDisplays?.Count() > 0)
			{
				foreach (var row in this.customElementDisplays)
				{
					if (row.Elements?.Count() > 0)
					{
						foreach (var elem in row.Elements)
						{
							// Only parts marked as elements, with a positive id and
							// hasZestawAccess true, are registered; plain-text parts need no HR
							// component.
							if (elem.IsElement &&
								elem.IdElement > 0 &&
								elementMgr.hasZestawAccess(elem.IdElement))
							{
								hRMgr.AddHRComponent(elem.IdElement);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one space-joined string per row and writes it into absencesDisplay.CustomElement
		/// at the row's position; hrComponent and hrValue are ref, so the caller is left holding
		/// the last component and value read.
		/// </summary>
		public void ReadCustomElements(ICustomColumnValue absencesDisplay, IHRMgrUnsafe hRMgr, ref IHRComponentUnsafe hrComponent, ref IHRValue hrValue)
		{
			long count = this.customElementDisplays?.Count() ?? 0;
			if (count > 0)
			{
				// iCol is 1-based, so row iCol-1 fills slot iCol-1; three rows fill slots 0, 1 and
				// 2.
				for (int iCol = 1; iCol <= count; iCol++)
				{
					var row = this.customElementDisplays[iCol - 1];
					if (row != null && row.Elements?.Count() > 0)
					{
						string resultStr = string.Empty;
						foreach (var elem in row.Elements)
						{
							if (elem.IsElement &&
								elem.IdElement > 0 &&
								elementMgr.hasZestawAccess(elem.IdElement))
							{
								hRMgr.GetComponent(out hrComponent, elem.IdElement);
								int valueCount = hrComponent.GetValuesCount();
								if (valueCount > 0)
								{
									// The value position passed is valueCount, and the attribute
									// index comes from IdAtrybutu when it is positive, otherwise
									// from IdElement; with IdAtrybutu 0 and IdElement 512, the
									// index of attribute 512 is used.
									hrComponent.GetValue(out hrValue, valueCount, hrComponent.GetAttribIndexById((elem.IdAtrybutu > 0)
										? (int)elem.IdAtrybutu
										: (int)elem.IdElement));
									if (hrValue != null)
									{
										if (!string.IsNullOrEmpty(resultStr))
											resultStr += " ";

										resultStr += hrValue.StrValue;
									}
								}
							}
							else if (!elem.IsElement)
							{
								if (!string.IsNullOrEmpty(resultStr))
									resultStr += " ";

								resultStr += elem.CustomText;
							}
						}
						// The slot is written only when the target array has at least iCol
						// entries, so rows beyond its length produce no output.
						if (absencesDisplay != null && absencesDisplay.CustomElement?.Count() >= iCol)
						{
							absencesDisplay.CustomElement[iCol - 1] = resultStr;
						}
					}
				}
			}
		}
	}
}
