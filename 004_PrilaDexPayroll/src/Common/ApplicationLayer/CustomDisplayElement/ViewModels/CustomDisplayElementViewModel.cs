/*
 * View model for the screen that edits custom display rows. SetType picks the element type and the
 * group and restore flags. ReadSettings then loads rows from the repository into Elements inside a
 * dispatcher task. Edits to Elements and the row commands set IsEditingMode, and CanCloseWindow
 * checks it before discarding changes. Save writes the rows back and reloads them, and
 * RestoreDefault fills the grid with the PERSONAL_DATA defaults. RedisplayElementName rebuilds
 * each row's display text from element names looked up through the element manager resolved from
 * the container.
 */
using DevExpress.Mvvm;
using DevExpress.Mvvm.POCO;
using GalraRel.FinalView3.Admin.ServiceProxyWCF.Dictionaries;
using Microsoft.Practices.Unity;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Common.Tools.Extensions;
using PrilaDex.Payroll.ApplicationLayer;
using PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.Resource;
using PrilaDex.Payroll.Common.BusinessLayer.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement;
using PrilaDex.Payroll.Common.Interfaces.CustomDisplayElement.Enum;
using PrilaDex.Payroll.Interfaces.Business;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using Lorvomex.Common.Dictionaries;
using Extensions = Lorvomex.Common.Dictionaries.Extensions;

namespace PrilaDex.Payroll.Common.ApplicationLayer.CustomDisplayElement.ViewModels
{
	public class CustomDisplayElementViewModel
	{
		private IUnityContainer container;
		private ICustomDisplayElementRepository customDisplayElementRepository;
		private IKipDictionaryStorage dictStorage;
		private CustomElementTypeEnum customElementTypeEnum;
		Func<CustomElementDisplay, bool> elementEdited;
		/// <summary>
		/// Captured for the constructing thread; the dispatcher tasks post their final property
		/// changes back through it.
		/// </summary>
		private Dispatcher dispatcher = System.Windows.Threading.Dispatcher.FromThread(Thread.CurrentThread);
		public virtual PrilaDex.App.Interfaces.IApplicationInfo ApplicationInfo{ get; set; }
		public virtual System.Windows.Interop.IWin32Window Win32Window{ get; set; }
		protected virtual IMessageBoxService MessageBoxService => this.GetService<IMessageBoxService>();
		public IGridControlSafeUpdateService GridSafeUpdateService => this.GetService<IGridControlSafeUpdateService>();
		public virtual IDispatcherService DispatcherService{ get; }
		public virtual ExtendedObservableCollection<ICustomElementDisplay> Elements{ get; set; }
		public virtual ICustomElementDisplay SelectedElement{ get; set; }
		public virtual bool WaitShow{ get; set; }
		public virtual string WaitShowMessage{ get; set; }
		public virtual bool IsGroupVisible{ get; set; }
		public virtual bool IsRestoreVisible{ get; set; }
		public virtual ObservableCollection<DictionaryElement> TypesOfApplication{ get; set; }

		public CustomDisplayElementViewModel(IUnityContainer container,
			ICustomDisplayElementRepository customDisplayElementRepository,
			IKipDictionaryStorage dictStorage,
			PrilaDex.App.Interfaces.IApplicationInfo applicationInfo,
			Func<CustomElementDisplay, bool> elementEdited,
			System.Windows.Interop.IWin32Window win32Window = null)
		{
			this.container = container;
			this.customDisplayElementRepository = customDisplayElementRepository;
			this.dictStorage = dictStorage;
			this.ApplicationInfo = applicationInfo;
			this.elementEdited = elementEdited;
			this.Win32Window = win32Window;
			this.IsRestoreVisible = false;
			this.Elements = new ExtendedObservableCollection<ICustomElementDisplay>();
			// Any change to Elements sets IsEditingMode, including the Clear and AddRange done
			// while loading, which is why ReadSettings posts IsEditingMode = false afterwards.
			this.Elements.CollectionChanged += new NotifyCollectionChangedEventHandler(this.ContentCollectionChanged);
			// The group list is used to check IdElementDictionary in RedisplayElementName and to
			// map GuidId to ValueId in RestoreDefault.
			TypesOfApplication = dictStorage.Read(DictionaryName.GrupyPanelPracownika).Elements.ToObservableCollection();
		}

		public virtual bool IsEditingMode { get; set; }

		public virtual void Cancel()
		{
			this.ReadSettings();
		}

		public void SetEditMode()
		{
			IsEditingMode = true;
		}

		public void AddRow(CustomElementDisplay row)
		{
			// The new row copies only the group id and goes right after the given row, and becomes
			// the selected row; a row at index 2 gets its sibling at index 3. IndexOf gives -1 for
			// an unknown row, so the insert then lands at 0.
			int index = Elements.IndexOf(row);
			this.Elements.Insert(index + 1, new CustomElementDisplay() { IdElementDictionary = row.IdElementDictionary});
			this.SelectedElement = this.Elements[index + 1];
			IsEditingMode = true;
		}

		public void RemoveRow(CustomElementDisplay row)
		{
			this.Elements.Remove(row);
			// At least one empty row is kept so the grid always has a line to edit.
			if (this.Elements.Count() == 0)
				this.Elements.Add(new CustomElementDisplay());
			IsEditingMode = true;
		}

		public void ContentCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			IsEditingMode = true;
		}

		public void EditElement(CustomElementDisplay row)
		{
			// Only a true result from the callback refreshes the row text and marks editing; a
			// false result or a null callback leaves everything as it was.
			bool? res = elementEdited?.Invoke(row);
			if (res != null && res.Value)
			{
				RedisplayElementName(row);
				IsEditingMode = res.Value;
			}
		}

		private void RedisplayElementName(ICustomElementDisplay row, bool setIndexFromList = false)
		{
			IElementMgr elementMgr = container.Resolve<IElementMgr>();
			string resultStr = string.Empty;
			// When setIndexFromList is set, a group id not found in TypesOfApplication is reset to
			// 0; id 5 with no matching ValueId becomes 0.
			if (row?.IdElementDictionary > 0 && setIndexFromList)
			{
				var type = this.TypesOfApplication?.FirstOrDefault(x => x.ValueId == row.IdElementDictionary);

				if (type != null)
					row.IdElementDictionary = type.ValueId;
				else
					row.IdElementDictionary = 0;
			}
			
			// Element parts show as [name] or [name.attribute], and text parts show as they are,
			// joined with single spaces, for example "[A.B] text".
			foreach (var elem in row.Elements)
			{
				string nameElem = string.Empty;
				if (elem.IsElement)
				{
					// When a lookup returns null that part of the name stays empty, and an element
					// whose name stays empty is left out of the text.
					var elemName = (elementMgr as IElementMgrUnsafe).GetElementPropertyById((int)elem.IdElement);
					if (elemName != null)
						nameElem += elemName.name;
					if (elem.IdAtrybutu > 0)
					{
						elemName = (elementMgr as IElementMgrUnsafe).GetElementPropertyById((int)elem.IdAtrybutu);
						if (elemName != null)
							nameElem = nameElem + "." + elemName.name;
					}
					if (!string.IsNullOrEmpty(nameElem))
					{
						if (!string.IsNullOrEmpty(resultStr))
							resultStr += " ";

						resultStr = resultStr + "[" + nameElem + "]";
					}
				}
				else if (!string.IsNullOrEmpty(elem.CustomText))
				{
					if (!string.IsNullOrEmpty(resultStr))
						resultStr += " ";

					resultStr += elem.CustomText;
				}
			}
			row.ElementName = resultStr;
		}

		/// <summary>
		/// 137 selects ABSENCES_NCD_DISPLAY without groups, and 138 selects PERSONAL_DATA with
		/// groups and the restore option. Any other value keeps the previous type. IsRestoreVisible
		/// is set true only here and 137 does not reset it.
		/// </summary>
		public void SetType(int iType)
		{
			switch(iType)
			{
				case 137:
					this.customElementTypeEnum = CustomElementTypeEnum.ABSENCES_NCD_DISPLAY;
					this.IsGroupVisible = false;
					break;
				case 138:
					this.customElementTypeEnum = CustomElementTypeEnum.PERSONAL_DATA;
					this.IsGroupVisible = true;
					this.IsRestoreVisible = true;
					break;
			}
		}

		public virtual void ReadSettings()
		{
			WaitShow = true;
			WaitShowMessage = "Wczytywanie danych";
			DispatcherService.RunTaskWithDispatcher(() =>
			{
				GridSafeUpdateService.BeginUpdate();
				this.Elements.Clear();
				List<ICustomElementDisplay> ReadElements = customDisplayElementRepository.ReadElements(customElementTypeEnum, true);
				List<ICustomElementDisplay> customElementDisplays = new List<ICustomElementDisplay>();
				if (ReadElements != null && ReadElements.Count() > 0)
				{
					// GroupBy keeps the order in which each key first appears, so rows with group
					// ids 1, 2, 1 come out as 1, 1, 2.
					if (IsGroupVisible)
					{
						foreach(var group in ReadElements.GroupBy(x => x.IdElementDictionary))
						{
							customElementDisplays.AddRange(group);
						}
					}
					else
						customElementDisplays.AddRange(ReadElements);

					foreach (var row in customElementDisplays)
					{
						RedisplayElementName(row, true);
					}
				}
				else
					customElementDisplays.Add(new CustomElementDisplay());

				if (customElementDisplays?.Count() > 0)
					this.Elements.AddRange(customElementDisplays);
				GridSafeUpdateService.EndUpdate();
				// This is posted after the Clear and AddRange above have raised CollectionChanged,
				// so freshly loaded data does not count as an unsaved edit.
				dispatcher.BeginInvoke(new Action(() => { IsEditingMode = false; }));
				dispatcher.BeginInvoke(new Action(() => { this.WaitShow = false; }));
			}, () =>
			{
			}, null, _t =>
			{
				// On failure the wait indicator is hidden and the exception message is shown in an
				// error box.
				this.WaitShow = false;
				this.WaitShowMessage = string.Empty;
				this.MessageBoxService.ShowMessage(_t.Exception.Message, "", MessageButton.OK, MessageIcon.Error);
			}, "ReadSettings");
		}

		public virtual void Save()
		{
			if (Elements?.Count > 0)
			{
				foreach (var item in Elements)
				{
					// Without groups, every row's group id is zeroed before saving.
					if (!IsGroupVisible)
					{
						item.IdElementDictionary = 0;
					}
				}
				this.customDisplayElementRepository.SaveElements(Elements.Cast<ICustomElementDisplay>().ToList(), this.customElementTypeEnum);
			}
			// The rows are reloaded from the repository, and that reload also posts IsEditingMode
			// = false once it finishes.
			this.ReadSettings();
			IsEditingMode = false;
		}

		public virtual void RestoreDefault()
		{
			// Does nothing unless type 138 was chosen through SetType.
			if (!this.IsRestoreVisible)
				return;

			IsEditingMode = true;
			List<ICustomElementDisplay> customElementDisplays = null;
			// Only PERSONAL_DATA has defaults; for other types nothing is loaded, but
			// IsEditingMode is still set.
			if (this.customElementTypeEnum == CustomElementTypeEnum.PERSONAL_DATA)
				customElementDisplays = DefaultElementsFoCustomView.DefaultElementsForPERSONAL_DATA;

			List<ICustomElementDisplay> restoredElements = new List<ICustomElementDisplay>();
			List<ICustomElementDisplay> newValues = new List<ICustomElementDisplay>();
			if (customElementDisplays?.Count() > 0)
			{
				this.WaitShow = true;
				this.WaitShowMessage = "Przywracanie danych";
				DispatcherService.RunTaskWithDispatcher(() =>
				{
					GridSafeUpdateService.BeginUpdate();
					this.Elements.Clear();
					foreach (var item in customElementDisplays)
					{
						// With groups visible, a default row is kept only when its GuidId matches
						// a dictionary entry, and it takes that entry's ValueId as its group id.
						if (IsGroupVisible && item.GuidId.HasValue)
						{
							var dictItem = TypesOfApplication.FirstOrDefault(x => x.GuidId == item.GuidId);
							if (dictItem != null)
							{
								item.IdElementDictionary = dictItem.ValueId;
								restoredElements.Add(item);
							}
						}
						else
							restoredElements.Add(item);
					}

					if (restoredElements?.Count() > 0)
					{
						if (IsGroupVisible)
						{
							foreach (var group in restoredElements.GroupBy(x => x.IdElementDictionary))
							{
								newValues.AddRange(group);
							}
						}
						else
							newValues.AddRange(restoredElements);

						foreach (var item in newValues)
						{
							RedisplayElementName(item, true);
						}
					}
					else
						newValues.Add(new CustomElementDisplay());

					if (newValues?.Count() > 0)
						this.Elements.AddRange(newValues);
					GridSafeUpdateService.EndUpdate();
					// IsEditingMode is not reset, so the restored defaults count as unsaved until
					// Save runs.
					dispatcher.BeginInvoke(new Action(() => { this.WaitShow = false; }));
				}, () =>
				{
				}, null, _t =>
				{
					this.WaitShow = false;
					this.WaitShowMessage = string.Empty;
					this.MessageBoxService.ShowMessage(_t.Exception.Message, "", MessageButton.OK, MessageIcon.Error);
				}, "RestoreDefault");
			}
		}

		public bool CanCloseWindow()
		{
			if (IsEditingMode)
			{
				// Answering No keeps the window open and leaves IsEditingMode set.
				if (this.MessageBoxService.ShowMessage("Wprowadzone dane zostaną anulowane. Czy kontynuować?", "Ustawienia", MessageButton.YesNo, MessageIcon.Question) == MessageResult.No)
					return false;
			}
			IsEditingMode = false;
			return true;
		}

		public virtual void Closing()
		{
		}

		/// <summary>
		/// Escape with no modifiers reloads through Cancel, and Ctrl+S without Alt saves.
		/// </summary>
		public void ManageKeyDown(Keys key, bool isCtrlDown, bool isAltDown)
		{
			switch (key)
			{
				case Keys.Escape:
					if (!isCtrlDown && !isAltDown)
						Cancel();
					break;
				case Keys.S:
					if (isCtrlDown && !isAltDown)
						Save();
					break;
			}
		}
	}
}
