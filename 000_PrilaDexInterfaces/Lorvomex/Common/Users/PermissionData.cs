namespace Lorvomex.Common.Users
{
    /// <summary>
    /// Names of the module rights.
    /// </summary>
    public static class PermissionData
    {
        /// <summary>
        /// The right to the e-declarations module.
        /// </summary>
        public const string ModuleRight_EDX = "ModuleRight_EDX";
    }
}
