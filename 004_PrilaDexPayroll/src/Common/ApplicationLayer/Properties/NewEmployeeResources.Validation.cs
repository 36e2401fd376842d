/*
 * Adds the wizard's validation messages to NewEmployeeResources. Each property reads its string by
 * key from the class's ResourceManager using resourceCulture. A key absent from the resources
 * gives null rather than an exception.
 */
namespace PrilaDex.Payroll.Common.ApplicationLayer.Properties {
    // The validation messages of the wizard pages that the generated class does not read.
    public partial class NewEmployeeResources {
        /// <summary>
        /// The key literal must equal the resource name exactly; when resourceCulture is null, the
        /// current UI culture is used.
        /// </summary>
        public static string DocumentNrCannotBeBiggerThan30 {
            get {
                return ResourceManager.GetString("DocumentNrCannotBeBiggerThan30", resourceCulture);
            }
        }

        public static string DocumentNrCannotBeEmpty {
            get {
                return ResourceManager.GetString("DocumentNrCannotBeEmpty", resourceCulture);
            }
        }

        /// <summary>
        /// Property and key are not tied through nameof, so renaming the property is harmless but
        /// changing the literal breaks the lookup.
        /// </summary>
        public static string Emp_FillCopyrightsPercentage {
            get {
                return ResourceManager.GetString("Emp_FillCopyrightsPercentage", resourceCulture);
            }
        }

        public static string NameCannotBeBiggerThan20 {
            get {
                return ResourceManager.GetString("NameCannotBeBiggerThan20", resourceCulture);
            }
        }

        public static string NameCannotBeEmpty {
            get {
                return ResourceManager.GetString("NameCannotBeEmpty", resourceCulture);
            }
        }

        public static string SelectedDocumentTypeCannotBeEmpty {
            get {
                return ResourceManager.GetString("SelectedDocumentTypeCannotBeEmpty", resourceCulture);
            }
        }

        public static string SurnameCannotBeBiggerThan50 {
            get {
                return ResourceManager.GetString("SurnameCannotBeBiggerThan50", resourceCulture);
            }
        }

        public static string SurnameCannotBeEmpty {
            get {
                return ResourceManager.GetString("SurnameCannotBeEmpty", resourceCulture);
            }
        }
    }
}
