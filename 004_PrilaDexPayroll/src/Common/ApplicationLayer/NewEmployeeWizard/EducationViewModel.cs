/*
 * Serves the education step of the new-employee wizard, keeping a child list of schools next to
 * the stored HR data. On save it copies the incoming data, rebinds the school list to the stored
 * school component and refreshes bindings. On read it first derives the single
 * highest-education-level entry from the school with the latest end date, then returns the base
 * data.
 */
using System;
using System.Linq;
using DevExpress.Mvvm.POCO;
using PrilaDex.Common.Styles.Generic.Services;
using PrilaDex.Payroll.Common.ApplicationLayer.Properties;
using PrilaDex.Payroll.Interfaces.Business;

namespace PrilaDex.Payroll.Common.ApplicationLayer.NewEmployeeWizard {
	public class EducationViewModel : BaseVmAsDictAndDataStorage {

		#region General Properties

		public override string Title => NewEmployeeResources.EducationStepTitle;


		#endregion
		public EducationViewModel(ISageMessageBoxService sageMessageBoxService) : base(sageMessageBoxService) {
			// The school list is bound to the school component id and gets this view model as its
			// parent.
			this.Schools = ViewModelSource.Create(() => 
				new ComponenItemsViewModel<School>((int)HrDataComponentId.School, this));
		}


		#region Children Properties & children parent communicated functions

		public virtual ComponenItemsViewModel<School> Schools { get; set; }



		#endregion


		#region Overrides

		public override bool SaveWizardHrData(WizardHrData wizardHrData) {
			SaveData(wizardHrData);
			// Runs after SaveData so the list is rebuilt from the freshly stored school values.
			Schools.Initialize(multipleComponent[(int) HrDataComponentId.School], multipleDataChanged);

			if (singleDataChanged) RaiseAllPropertiesChanged();


			// Called after the refresh so the next save starts with clean change flags.
			ResetChangedStatus();
			return true;
		}
		public override WizardHrData ReadWizardHrData(int[] a) {
			// Runs before the base read so the derived highest-education entry is part of the
			// returned data.
			UpdateEductaionLevel();
			return base.ReadWizardHrData(a);
		}

		public override void RaiseAllPropertiesChanged() {
			this.RaisePropertiesChanged();
			var edcuItem = Schools.ItemUnderEdit;
			if (edcuItem == null) return;
			edcuItem.RaisePropertiesChanged();
		}

		#endregion


		#region Private Helpers
		private void UpdateEductaionLevel() {
			var educLvlList = multipleComponent[(int) HrDataComponentId.HighestEducationLevel];
			
			// Forces exactly one entry: an empty list or one with two or more values is replaced
			// by a single fresh value for the component.
			if (!educLvlList.Any() || educLvlList.Count() > 1) {
				educLvlList = new System.Collections.Generic.List<WizardComponentValue>
					{new WizardComponentValue {CompId = (int) HrDataComponentId.HighestEducationLevel}};
				multipleComponent[(int) HrDataComponentId.HighestEducationLevel] = educLvlList;
			}
			

			if (Schools.AddedItems.Any()) {
				// A missing end date sorts as the maximum date, so an ongoing school wins; for
				// ends 2010 and none, the ongoing one is taken.
				School s = (Schools.AddedItems.OrderBy(x => (x as School).To ?? DateTime.MaxValue).Last() as School);

				var educLvl = educLvlList.First();
				educLvl.SetHrData(HrDataNames.EducationLevel, s.SelectedEductaionLevel);
				educLvl.SetHrData(HrDataNames.AcademicTitle, s.SelectedAcademicDegree);
				educLvl.SetHrData(HrDataNames.ProfessionalTitle, s.SelectedProfessionTitle);
			}
			else {
				// With no schools the highest-education component is emptied rather than kept.
				multipleComponent[(int) HrDataComponentId.HighestEducationLevel] = new System.Collections.Generic.List<WizardComponentValue>();
			}
			


		}

		#endregion


	}
}
