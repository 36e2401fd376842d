namespace PrilaDex.Payroll.Common.ApplicationLayer.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class NewEmployeeResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal NewEmployeeResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PrilaDex.Payroll.Common.ApplicationLayer.Properties.NewEmployeeResources", typeof(NewEmployeeResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string BackButtonText {
            get {
                return ResourceManager.GetString("BackButtonText", resourceCulture);
            }
        }
        
        public static string Button_SaveAndAddNew {
            get {
                return ResourceManager.GetString("Button_SaveAndAddNew", resourceCulture);
            }
        }
        
        public static string CorrespondenceAddressTitle {
            get {
                return ResourceManager.GetString("CorrespondenceAddressTitle", resourceCulture);
            }
        }
        
        public static string Education_From {
            get {
                return ResourceManager.GetString("Education_From", resourceCulture);
            }
        }
        
        public static string Education_ProfessionTitle {
            get {
                return ResourceManager.GetString("Education_ProfessionTitle", resourceCulture);
            }
        }
        
        public static string Education_Range {
            get {
                return ResourceManager.GetString("Education_Range", resourceCulture);
            }
        }
        
        public static string Education_SchoolName {
            get {
                return ResourceManager.GetString("Education_SchoolName", resourceCulture);
            }
        }
        
        public static string Education_Title {
            get {
                return ResourceManager.GetString("Education_Title", resourceCulture);
            }
        }
        
        public static string Education_TitleOrLevel {
            get {
                return ResourceManager.GetString("Education_TitleOrLevel", resourceCulture);
            }
        }
        
        public static string Education_To {
            get {
                return ResourceManager.GetString("Education_To", resourceCulture);
            }
        }
        
        public static string EducationStepTitle {
            get {
                return ResourceManager.GetString("EducationStepTitle", resourceCulture);
            }
        }
        
        public static string Emp_AddNextComponent {
            get {
                return ResourceManager.GetString("Emp_AddNextComponent", resourceCulture);
            }
        }
        
        public static string Emp_AllowedHoursNumber {
            get {
                return ResourceManager.GetString("Emp_AllowedHoursNumber", resourceCulture);
            }
        }
        
        public static string Emp_ContractEndDate {
            get {
                return ResourceManager.GetString("Emp_ContractEndDate", resourceCulture);
            }
        }
        
        public static string Emp_ContractReason {
            get {
                return ResourceManager.GetString("Emp_ContractReason", resourceCulture);
            }
        }
        
        public static string Emp_ContractType {
            get {
                return ResourceManager.GetString("Emp_ContractType", resourceCulture);
            }
        }
        
        public static string Emp_Copyrights {
            get {
                return ResourceManager.GetString("Emp_Copyrights", resourceCulture);
            }
        }
        
        public static string Emp_DailyNorm {
            get {
                return ResourceManager.GetString("Emp_DailyNorm", resourceCulture);
            }
        }
        
        public static string Emp_DataForContract {
            get {
                return ResourceManager.GetString("Emp_DataForContract", resourceCulture);
            }
        }
        
        public static string Emp_DenominatorCantBeZero {
            get {
                return ResourceManager.GetString("Emp_DenominatorCantBeZero", resourceCulture);
            }
        }
        
        public static string Emp_EmplymentDate {
            get {
                return ResourceManager.GetString("Emp_EmplymentDate", resourceCulture);
            }
        }
        
        public static string Emp_EmptyNumber {
            get {
                return ResourceManager.GetString("Emp_EmptyNumber", resourceCulture);
            }
        }
        
        public static string Emp_EnterValue {
            get {
                return ResourceManager.GetString("Emp_EnterValue", resourceCulture);
            }
        }
        
        public static string Emp_FillCorectdailyNorm {
            get {
                return ResourceManager.GetString("Emp_FillCorectdailyNorm", resourceCulture);
            }
        }
        
        public static string Emp_FillEmploymentDate {
            get {
                return ResourceManager.GetString("Emp_FillEmploymentDate", resourceCulture);
            }
        }
        
        public static string Emp_GenerateContract {
            get {
                return ResourceManager.GetString("Emp_GenerateContract", resourceCulture);
            }
        }
        
        public static string Emp_GrossPayment {
            get {
                return ResourceManager.GetString("Emp_GrossPayment", resourceCulture);
            }
        }
        
        public static string Emp_Info {
            get {
                return ResourceManager.GetString("Emp_Info", resourceCulture);
            }
        }
        
        public static string Emp_MainWorkLocation {
            get {
                return ResourceManager.GetString("Emp_MainWorkLocation", resourceCulture);
            }
        }
        
        public static string Emp_NameAndSurname {
            get {
                return ResourceManager.GetString("Emp_NameAndSurname", resourceCulture);
            }
        }
        
        public static string Emp_NumberGreaterThanOne {
            get {
                return ResourceManager.GetString("Emp_NumberGreaterThanOne", resourceCulture);
            }
        }

        public static string Emp_NumberIsZero {
            get {
                return ResourceManager.GetString("Emp_NumberIsZero", resourceCulture);
            }
        }
        
        public static string Emp_OptionHeadquarter {
            get {
                return ResourceManager.GetString("Emp_OptionHeadquarter", resourceCulture);
            }
        }
        
        public static string Emp_OptionOther {
            get {
                return ResourceManager.GetString("Emp_OptionOther", resourceCulture);
            }
        }
        
        public static string Emp_OtherSalaryComponents {
            get {
                return ResourceManager.GetString("Emp_OtherSalaryComponents", resourceCulture);
            }
        }
        
        public static string Emp_PercentageValue {
            get {
                return ResourceManager.GetString("Emp_PercentageValue", resourceCulture);
            }
        }
        
        public static string Emp_ReplacedPerson {
            get {
                return ResourceManager.GetString("Emp_ReplacedPerson", resourceCulture);
            }
        }
        
        public static string Emp_SalaryPayentType {
            get {
                return ResourceManager.GetString("Emp_SalaryPayentType", resourceCulture);
            }
        }
        
        public static string Emp_Symbol {
            get {
                return ResourceManager.GetString("Emp_Symbol", resourceCulture);
            }
        }
        
        public static string Emp_WorkAddress {
            get {
                return ResourceManager.GetString("Emp_WorkAddress", resourceCulture);
            }
        }
        
        public static string Emp_WorkingHours {
            get {
                return ResourceManager.GetString("Emp_WorkingHours", resourceCulture);
            }
        }
        
        public static string Emp_WorkingTimeInfo {
            get {
                return ResourceManager.GetString("Emp_WorkingTimeInfo", resourceCulture);
            }
        }
        
        public static string Emp_WorkLocation {
            get {
                return ResourceManager.GetString("Emp_WorkLocation", resourceCulture);
            }
        }
        
        public static string Emp_WorkPosition {
            get {
                return ResourceManager.GetString("Emp_WorkPosition", resourceCulture);
            }
        }
        
        public static string Emp_WorkSchedule {
            get {
                return ResourceManager.GetString("Emp_WorkSchedule", resourceCulture);
            }
        }
        
        public static string EmploymentHistoryStepTitle {
            get {
                return ResourceManager.GetString("EmploymentHistoryStepTitle", resourceCulture);
            }
        }
        
        public static string EmploymentStepTitle {
            get {
                return ResourceManager.GetString("EmploymentStepTitle", resourceCulture);
            }
        }
        
        public static string FinishCreatorWarnning {
            get {
                return ResourceManager.GetString("FinishCreatorWarnning", resourceCulture);
            }
        }
        
        public static string FinishWizardButtonTooltip {
            get {
                return ResourceManager.GetString("FinishWizardButtonTooltip", resourceCulture);
            }
        }
        
        public static string GoNextAndSaveButtonText {
            get {
                return ResourceManager.GetString("GoNextAndSaveButtonText", resourceCulture);
            }
        }
        
        public static string HireButtonInfo {
            get {
                return ResourceManager.GetString("HireButtonInfo", resourceCulture);
            }
        }
        
        public static string IdData_AdditionalAddress {
            get {
                return ResourceManager.GetString("IdData_AdditionalAddress", resourceCulture);
            }
        }
        
        public static string IdData_AdditionalFactors {
            get {
                return ResourceManager.GetString("IdData_AdditionalFactors", resourceCulture);
            }
        }
        
        public static string IdData_ApartmentNr {
            get {
                return ResourceManager.GetString("IdData_ApartmentNr", resourceCulture);
            }
        }
        
        public static string IdData_BiologicalFactors {
            get {
                return ResourceManager.GetString("IdData_BiologicalFactors", resourceCulture);
            }
        }
        
        public static string IdData_BirthDate {
            get {
                return ResourceManager.GetString("IdData_BirthDate", resourceCulture);
            }
        }
        
        public static string IdData_ChemicalFactors {
            get {
                return ResourceManager.GetString("IdData_ChemicalFactors", resourceCulture);
            }
        }
        
        public static string IdData_City {
            get {
                return ResourceManager.GetString("IdData_City", resourceCulture);
            }
        }
        
        public static string IdData_CodeHeader {
            get {
                return ResourceManager.GetString("IdData_CodeHeader", resourceCulture);
            }
        }
        
        public static string IdData_Commune {
            get {
                return ResourceManager.GetString("IdData_Commune", resourceCulture);
            }
        }
        
        public static string IdData_CorrespondenceTheSame {
            get {
                return ResourceManager.GetString("IdData_CorrespondenceTheSame", resourceCulture);
            }
        }
        
        public static string IdData_Country {
            get {
                return ResourceManager.GetString("IdData_Country", resourceCulture);
            }
        }
        
        public static string IdData_County {
            get {
                return ResourceManager.GetString("IdData_County", resourceCulture);
            }
        }
        
        public static string IdData_DataHeader {
            get {
                return ResourceManager.GetString("IdData_DataHeader", resourceCulture);
            }
        }
        
        public static string IdData_District {
            get {
                return ResourceManager.GetString("IdData_District", resourceCulture);
            }
        }
        
        public static string IdData_DocumentNr {
            get {
                return ResourceManager.GetString("IdData_DocumentNr", resourceCulture);
            }
        }
        
        public static string IdData_DocumentType {
            get {
                return ResourceManager.GetString("IdData_DocumentType", resourceCulture);
            }
        }
        
        public static string IdData_Dusts {
            get {
                return ResourceManager.GetString("IdData_Dusts", resourceCulture);
            }
        }
        
        public static string IdData_EditEmplData {
            get {
                return ResourceManager.GetString("IdData_EditEmplData", resourceCulture);
            }
        }
        
        public static string IdData_FamilyName {
            get {
                return ResourceManager.GetString("IdData_FamilyName", resourceCulture);
            }
        }
        
        public static string IdData_GenerateDocuments {
            get {
                return ResourceManager.GetString("IdData_GenerateDocuments", resourceCulture);
            }
        }
        
        public static string IdData_HomeNr {
            get {
                return ResourceManager.GetString("IdData_HomeNr", resourceCulture);
            }
        }
        
        public static string IdData_InconsistenPeselAndGender {
            get {
                return ResourceManager.GetString("IdData_InconsistenPeselAndGender", resourceCulture);
            }
        }
        
        public static string IdData_InconsistentPeselAndBirthDay {
            get {
                return ResourceManager.GetString("IdData_InconsistentPeselAndBirthDay", resourceCulture);
            }
        }
        
        public static string IdData_InconsistentPeselAndBirthMonth {
            get {
                return ResourceManager.GetString("IdData_InconsistentPeselAndBirthMonth", resourceCulture);
            }
        }
        
        public static string IdData_InconsistentPeselAndBirthYear {
            get {
                return ResourceManager.GetString("IdData_InconsistentPeselAndBirthYear", resourceCulture);
            }
        }
        
        public static string IdData_Info {
            get {
                return ResourceManager.GetString("IdData_Info", resourceCulture);
            }
        }
        
        public static string IdData_InsertDocumentNr {
            get {
                return ResourceManager.GetString("IdData_InsertDocumentNr", resourceCulture);
            }
        }
        
        public static string IdData_InsertName {
            get {
                return ResourceManager.GetString("IdData_InsertName", resourceCulture);
            }
        }
        
        public static string IdData_InsertSurname {
            get {
                return ResourceManager.GetString("IdData_InsertSurname", resourceCulture);
            }
        }
        
        public static string IdData_Mail {
            get {
                return ResourceManager.GetString("IdData_Mail", resourceCulture);
            }
        }
        
        public static string IdData_Name {
            get {
                return ResourceManager.GetString("IdData_Name", resourceCulture);
            }
        }
        
        public static string IdData_NameHeader {
            get {
                return ResourceManager.GetString("IdData_NameHeader", resourceCulture);
            }
        }
        
        public static string IdData_Nationality {
            get {
                return ResourceManager.GetString("IdData_Nationality", resourceCulture);
            }
        }
        
        public static string IdData_OptionCorrespondence {
            get {
                return ResourceManager.GetString("IdData_OptionCorrespondence", resourceCulture);
            }
        }
        
        public static string IdData_OptionGenerateFilesOnStart {
            get {
                return ResourceManager.GetString("IdData_OptionGenerateFilesOnStart", resourceCulture);
            }
        }
        
        public static string IdData_OptionMan {
            get {
                return ResourceManager.GetString("IdData_OptionMan", resourceCulture);
            }
        }
        
        public static string IdData_OptionMedicalReferral {
            get {
                return ResourceManager.GetString("IdData_OptionMedicalReferral", resourceCulture);
            }
        }
        
        public static string IdData_OptionTemporary {
            get {
                return ResourceManager.GetString("IdData_OptionTemporary", resourceCulture);
            }
        }
        
        public static string IdData_OptionWoman {
            get {
                return ResourceManager.GetString("IdData_OptionWoman", resourceCulture);
            }
        }
        
        public static string IdData_Pesel {
            get {
                return ResourceManager.GetString("IdData_Pesel", resourceCulture);
            }
        }
        
        public static string IdData_PeselInconsistent {
            get {
                return ResourceManager.GetString("IdData_PeselInconsistent", resourceCulture);
            }
        }
        
        public static string IdData_PeselIncorrectDay {
            get {
                return ResourceManager.GetString("IdData_PeselIncorrectDay", resourceCulture);
            }
        }
        
        public static string IdData_PeselIncorrectMonth {
            get {
                return ResourceManager.GetString("IdData_PeselIncorrectMonth", resourceCulture);
            }
        }
        
        public static string IdData_PeselNotElevenDigits {
            get {
                return ResourceManager.GetString("IdData_PeselNotElevenDigits", resourceCulture);
            }
        }
        
        public static string IdData_PeselNotNumbers {
            get {
                return ResourceManager.GetString("IdData_PeselNotNumbers", resourceCulture);
            }
        }
        
        public static string IdData_PeselNotRequired {
            get {
                return ResourceManager.GetString("IdData_PeselNotRequired", resourceCulture);
            }
        }
        
        public static string IdData_Phone {
            get {
                return ResourceManager.GetString("IdData_Phone", resourceCulture);
            }
        }
        
        public static string IdData_PhysicalFactors {
            get {
                return ResourceManager.GetString("IdData_PhysicalFactors", resourceCulture);
            }
        }
        
        public static string IdData_PositionDescription {
            get {
                return ResourceManager.GetString("IdData_PositionDescription", resourceCulture);
            }
        }
        
        public static string IdData_PostalOffice {
            get {
                return ResourceManager.GetString("IdData_PostalOffice", resourceCulture);
            }
        }
        
        public static string IdData_PrepareMedicalReferral {
            get {
                return ResourceManager.GetString("IdData_PrepareMedicalReferral", resourceCulture);
            }
        }
        
        public static string IdData_PrintDocuments {
            get {
                return ResourceManager.GetString("IdData_PrintDocuments", resourceCulture);
            }
        }
        
        public static string IdData_RequiredZipCodeFormat {
            get {
                return ResourceManager.GetString("IdData_RequiredZipCodeFormat", resourceCulture);
            }
        }
        
        public static string IdData_ResidentCard {
            get {
                return ResourceManager.GetString("IdData_ResidentCard", resourceCulture);
            }
        }
        
        public static string IdData_SecondName {
            get {
                return ResourceManager.GetString("IdData_SecondName", resourceCulture);
            }
        }
        
        public static string IdData_SelectDocument {
            get {
                return ResourceManager.GetString("IdData_SelectDocument", resourceCulture);
            }
        }
        
        public static string IdData_SelectGender {
            get {
                return ResourceManager.GetString("IdData_SelectGender", resourceCulture);
            }
        }
        
        public static string IdData_Sex {
            get {
                return ResourceManager.GetString("IdData_Sex", resourceCulture);
            }
        }
        
        public static string IdData_Street {
            get {
                return ResourceManager.GetString("IdData_Street", resourceCulture);
            }
        }
        
        public static string IdData_Surname {
            get {
                return ResourceManager.GetString("IdData_Surname", resourceCulture);
            }
        }
        
        public static string IdData_TasksToDoHeader {
            get {
                return ResourceManager.GetString("IdData_TasksToDoHeader", resourceCulture);
            }
        }
        
        public static string IdData_TemporaryTheSame {
            get {
                return ResourceManager.GetString("IdData_TemporaryTheSame", resourceCulture);
            }
        }
        
        public static string IdData_TipCity {
            get {
                return ResourceManager.GetString("IdData_TipCity", resourceCulture);
            }
        }
        
        public static string IdData_TipDD {
            get {
                return ResourceManager.GetString("IdData_TipDD", resourceCulture);
            }
        }
        
        public static string IdData_TipMM {
            get {
                return ResourceManager.GetString("IdData_TipMM", resourceCulture);
            }
        }
        
        public static string IdData_TipPesel {
            get {
                return ResourceManager.GetString("IdData_TipPesel", resourceCulture);
            }
        }
        
        public static string IdData_TipYYYY {
            get {
                return ResourceManager.GetString("IdData_TipYYYY", resourceCulture);
            }
        }
        
        public static string IdData_TotalNumber {
            get {
                return ResourceManager.GetString("IdData_TotalNumber", resourceCulture);
            }
        }
        
        public static string IdData_WorkPermit {
            get {
                return ResourceManager.GetString("IdData_WorkPermit", resourceCulture);
            }
        }
        
        public static string IdData_WorkPermitDateTo {
            get {
                return ResourceManager.GetString("IdData_WorkPermitDateTo", resourceCulture);
            }
        }
        
        public static string IdData_WorkPermitNr {
            get {
                return ResourceManager.GetString("IdData_WorkPermitNr", resourceCulture);
            }
        }
        
        public static string IdData_WorkPosition {
            get {
                return ResourceManager.GetString("IdData_WorkPosition", resourceCulture);
            }
        }
        
        public static string IdData_ZipCode {
            get {
                return ResourceManager.GetString("IdData_ZipCode", resourceCulture);
            }
        }
        
        public static string IdentificationDataStepTitle {
            get {
                return ResourceManager.GetString("IdentificationDataStepTitle", resourceCulture);
            }
        }
        
        public static string Info_KodPocztowy {
            get {
                return ResourceManager.GetString("Info_KodPocztowy", resourceCulture);
            }
        }
        
        public static string InsuranceData_Birthdate {
            get {
                return ResourceManager.GetString("InsuranceData_Birthdate", resourceCulture);
            }
        }
        
        public static string InsuranceData_CountrySymbol {
            get {
                return ResourceManager.GetString("InsuranceData_CountrySymbol", resourceCulture);
            }
        }
        
        public static string InsuranceData_EksportZCNA {
            get {
                return ResourceManager.GetString("InsuranceData_EksportZCNA", resourceCulture);
            }
        }
        
        public static string InsuranceData_EksportZUA {
            get {
                return ResourceManager.GetString("InsuranceData_EksportZUA", resourceCulture);
            }
        }
        
        public static string InsuranceData_EmployeeData {
            get {
                return ResourceManager.GetString("InsuranceData_EmployeeData", resourceCulture);
            }
        }
        
        public static string InsuranceData_FamilyMembers {
            get {
                return ResourceManager.GetString("InsuranceData_FamilyMembers", resourceCulture);
            }
        }
        
        public static string InsuranceData_IdentificatorType {
            get {
                return ResourceManager.GetString("InsuranceData_IdentificatorType", resourceCulture);
            }
        }
        
        public static string InsuranceData_IdNumber {
            get {
                return ResourceManager.GetString("InsuranceData_IdNumber", resourceCulture);
            }
        }
        
        public static string InsuranceData_InabilityLevel {
            get {
                return ResourceManager.GetString("InsuranceData_InabilityLevel", resourceCulture);
            }
        }
        
        public static string InsuranceData_InsuranceName {
            get {
                return ResourceManager.GetString("InsuranceData_InsuranceName", resourceCulture);
            }
        }
        
        public static string InsuranceData_IsOneHousehold {
            get {
                return ResourceManager.GetString("InsuranceData_IsOneHousehold", resourceCulture);
            }
        }
        
        public static string InsuranceData_Name {
            get {
                return ResourceManager.GetString("InsuranceData_Name", resourceCulture);
            }
        }
        
        public static string InsuranceData_NFZDepartment {
            get {
                return ResourceManager.GetString("InsuranceData_NFZDepartment", resourceCulture);
            }
        }
        
        public static string InsuranceData_Occupation {
            get {
                return ResourceManager.GetString("InsuranceData_Occupation", resourceCulture);
            }
        }
        
        public static string InsuranceData_RelationshipLevel {
            get {
                return ResourceManager.GetString("InsuranceData_RelationshipLevel", resourceCulture);
            }
        }
        
        public static string InsuranceData_RetritmentSuspension {
            get {
                return ResourceManager.GetString("InsuranceData_RetritmentSuspension", resourceCulture);
            }
        }
        
        public static string InsuranceData_RigthsTo {
            get {
                return ResourceManager.GetString("InsuranceData_RigthsTo", resourceCulture);
            }
        }
        
        public static string InsuranceData_SaveAndAddNew {
            get {
                return ResourceManager.GetString("InsuranceData_SaveAndAddNew", resourceCulture);
            }
        }
        
        public static string InsuranceData_Surname {
            get {
                return ResourceManager.GetString("InsuranceData_Surname", resourceCulture);
            }
        }
        
        public static string InsuranceData_TaskToDo {
            get {
                return ResourceManager.GetString("InsuranceData_TaskToDo", resourceCulture);
            }
        }
        
        public static string InsuranceData_ValidFrom {
            get {
                return ResourceManager.GetString("InsuranceData_ValidFrom", resourceCulture);
            }
        }
        
        public static string InsuranceData_ValidTo {
            get {
                return ResourceManager.GetString("InsuranceData_ValidTo", resourceCulture);
            }
        }
        
        public static string InsuranceData_WorkSpecialCondition {
            get {
                return ResourceManager.GetString("InsuranceData_WorkSpecialCondition", resourceCulture);
            }
        }
        
        public static string InsuranceDataStepTitle {
            get {
                return ResourceManager.GetString("InsuranceDataStepTitle", resourceCulture);
            }
        }
        
        public static string NewEmployeeEmailText {
            get {
                return ResourceManager.GetString("NewEmployeeEmailText", resourceCulture);
            }
        }
        
        public static string NewEmployeeEmailTitle {
            get {
                return ResourceManager.GetString("NewEmployeeEmailTitle", resourceCulture);
            }
        }
        
        public static string NextButtonLastStepText {
            get {
                return ResourceManager.GetString("NextButtonLastStepText", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string PeselTitle {
            get {
                return ResourceManager.GetString("PeselTitle", resourceCulture);
            }
        }
        
        public static string Qualifications_BHPAndMedical {
            get {
                return ResourceManager.GetString("Qualifications_BHPAndMedical", resourceCulture);
            }
        }
        
        public static string Qualifications_CompletedCOurses {
            get {
                return ResourceManager.GetString("Qualifications_CompletedCOurses", resourceCulture);
            }
        }
        
        public static string Qualifications_CourseName {
            get {
                return ResourceManager.GetString("Qualifications_CourseName", resourceCulture);
            }
        }
        
        public static string Qualifications_EndDate {
            get {
                return ResourceManager.GetString("Qualifications_EndDate", resourceCulture);
            }
        }
        
        public static string Qualifications_FromPreviusEmployer {
            get {
                return ResourceManager.GetString("Qualifications_FromPreviusEmployer", resourceCulture);
            }
        }
        
        public static string Qualifications_GeneralInstruction {
            get {
                return ResourceManager.GetString("Qualifications_GeneralInstruction", resourceCulture);
            }
        }
        
        public static string Qualifications_Medicals {
            get {
                return ResourceManager.GetString("Qualifications_Medicals", resourceCulture);
            }
        }
        
        public static string Qualifications_Nr {
            get {
                return ResourceManager.GetString("Qualifications_Nr", resourceCulture);
            }
        }
        
        public static string Qualifications_PositionInstruction {
            get {
                return ResourceManager.GetString("Qualifications_PositionInstruction", resourceCulture);
            }
        }
        
        public static string Qualifications_Qualifications {
            get {
                return ResourceManager.GetString("Qualifications_Qualifications", resourceCulture);
            }
        }
        
        public static string Qualifications_Type {
            get {
                return ResourceManager.GetString("Qualifications_Type", resourceCulture);
            }
        }
        
        public static string Qualifications_ValidTo {
            get {
                return ResourceManager.GetString("Qualifications_ValidTo", resourceCulture);
            }
        }
        
        public static string QualificationsStepTitle {
            get {
                return ResourceManager.GetString("QualificationsStepTitle", resourceCulture);
            }
        }
        
        public static string RegistrationAddressTitle {
            get {
                return ResourceManager.GetString("RegistrationAddressTitle", resourceCulture);
            }
        }
        
        public static string SaveAndCloseButtonText {
            get {
                return ResourceManager.GetString("SaveAndCloseButtonText", resourceCulture);
            }
        }
        
        public static string SaveAndCloseQuestion {
            get {
                return ResourceManager.GetString("SaveAndCloseQuestion", resourceCulture);
            }
        }
        
        public static string Summary_NoContractType {
            get {
                return ResourceManager.GetString("Summary_NoContractType", resourceCulture);
            }
        }
        
        public static string Summary_NoPaymentType {
            get {
                return ResourceManager.GetString("Summary_NoPaymentType", resourceCulture);
            }
        }
        
        public static string SummaryStepTitle {
            get {
                return ResourceManager.GetString("SummaryStepTitle", resourceCulture);
            }
        }
        
        public static string TaxData_AccountNumber {
            get {
                return ResourceManager.GetString("TaxData_AccountNumber", resourceCulture);
            }
        }
        
        public static string TaxData_Address {
            get {
                return ResourceManager.GetString("TaxData_Address", resourceCulture);
            }
        }
        
        public static string TaxData_BankAccount {
            get {
                return ResourceManager.GetString("TaxData_BankAccount", resourceCulture);
            }
        }
        
        public static string TaxData_Country {
            get {
                return ResourceManager.GetString("TaxData_Country", resourceCulture);
            }
        }
        
        public static string TaxData_Deductible {
            get {
                return ResourceManager.GetString("TaxData_Deductible", resourceCulture);
            }
        }
        
        public static string TaxData_Header {
            get {
                return ResourceManager.GetString("TaxData_Header", resourceCulture);
            }
        }
        
        public static string TaxData_HireEmployee {
            get {
                return ResourceManager.GetString("TaxData_HireEmployee", resourceCulture);
            }
        }
        
        public static string TaxData_InvalidAccount {
            get {
                return ResourceManager.GetString("TaxData_InvalidAccount", resourceCulture);
            }
        }
        
        public static string TaxData_InvalidNipChecksum {
            get {
                return ResourceManager.GetString("TaxData_InvalidNipChecksum", resourceCulture);
            }
        }
        
        public static string TaxData_Number {
            get {
                return ResourceManager.GetString("TaxData_Number", resourceCulture);
            }
        }
        
        public static string TaxData_Office {
            get {
                return ResourceManager.GetString("TaxData_Office", resourceCulture);
            }
        }
        
        public static string TaxData_Option1level {
            get {
                return ResourceManager.GetString("TaxData_Option1level", resourceCulture);
            }
        }
        
        public static string TaxData_Option2Level {
            get {
                return ResourceManager.GetString("TaxData_Option2Level", resourceCulture);
            }
        }
        
        public static string TaxData_OptionCash {
            get {
                return ResourceManager.GetString("TaxData_OptionCash", resourceCulture);
            }
        }
        
        public static string TaxData_OptionNormal {
            get {
                return ResourceManager.GetString("TaxData_OptionNormal", resourceCulture);
            }
        }
        
        public static string TaxData_OptionRaised {
            get {
                return ResourceManager.GetString("TaxData_OptionRaised", resourceCulture);
            }
        }
        
        public static string TaxData_OptionTransfer {
            get {
                return ResourceManager.GetString("TaxData_OptionTransfer", resourceCulture);
            }
        }
        
        public static string TaxData_OptionZero {
            get {
                return ResourceManager.GetString("TaxData_OptionZero", resourceCulture);
            }
        }
        
        public static string TaxData_Payment {
            get {
                return ResourceManager.GetString("TaxData_Payment", resourceCulture);
            }
        }
        
        public static string TaxData_PreviousIncome {
            get {
                return ResourceManager.GetString("TaxData_PreviousIncome", resourceCulture);
            }
        }
        
        public static string TaxData_Resident {
            get {
                return ResourceManager.GetString("TaxData_Resident", resourceCulture);
            }
        }
        
        public static string TaxData_ResidentNo {
            get {
                return ResourceManager.GetString("TaxData_ResidentNo", resourceCulture);
            }
        }
        
        public static string TaxData_TaskToDo {
            get {
                return ResourceManager.GetString("TaxData_TaskToDo", resourceCulture);
            }
        }
        
        public static string TaxData_TaxFreeAmount {
            get {
                return ResourceManager.GetString("TaxData_TaxFreeAmount", resourceCulture);
            }
        }
        
        public static string TaxData_TaxId {
            get {
                return ResourceManager.GetString("TaxData_TaxId", resourceCulture);
            }
        }
        
        public static string TaxData_TaxIdentificatorType {
            get {
                return ResourceManager.GetString("TaxData_TaxIdentificatorType", resourceCulture);
            }
        }
        
        public static string TaxData_TaxLevel {
            get {
                return ResourceManager.GetString("TaxData_TaxLevel", resourceCulture);
            }
        }
        
        public static string TaxData_TaxStatement {
            get {
                return ResourceManager.GetString("TaxData_TaxStatement", resourceCulture);
            }
        }
        
        public static string TaxData_TaxType {
            get {
                return ResourceManager.GetString("TaxData_TaxType", resourceCulture);
            }
        }
        
        public static string TaxData_ZusContributionBase {
            get {
                return ResourceManager.GetString("TaxData_ZusContributionBase", resourceCulture);
            }
        }
        
        public static string TaxDataStepTitle {
            get {
                return ResourceManager.GetString("TaxDataStepTitle", resourceCulture);
            }
        }
        
        public static string TemporaryAddressTitle {
            get {
                return ResourceManager.GetString("TemporaryAddressTitle", resourceCulture);
            }
        }
        
        public static string UnhireButtonInfo {
            get {
                return ResourceManager.GetString("UnhireButtonInfo", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
