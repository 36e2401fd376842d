/*
 * Decides whether the current Windows user can read a directory by scanning its access rules. Only
 * rules that name the user's SID or one of the user's groups count, and the first rule that
 * settles the question wins. A matching Deny for any read flag returns false. A matching Allow
 * that holds all three read flags returns true.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace PrilaDex.FK.Application
{
	public class DirectoryPermissionChecker
	{
		public static bool checkReadPermissionForDirectory(string directory)
		{
			// The rules include explicit and inherited entries, with identities expressed as SIDs.
			// This lets ToString be compared with the user's SID string.
			AuthorizationRuleCollection accessRules = Directory.GetAccessControl(directory).GetAccessRules(true, true, typeof(SecurityIdentifier));

			WindowsIdentity currentUser = WindowsIdentity.GetCurrent();

			foreach (FileSystemAccessRule fileSystemAccessRule in accessRules)
			{
				if (fileSystemAccessRule.IdentityReference.ToString() == currentUser.User.Value || currentUser.Groups.Contains(fileSystemAccessRule.IdentityReference))
				{
					FileSystemRights fileSystemRights = fileSystemAccessRule.FileSystemRights;
					// A Deny on any single read flag is enough to refuse, but an Allow has to
					// carry all three flags. For example, an Allow rule with ReadAndExecute
					// includes Read and passes.
					if ((fileSystemRights.HasFlag(FileSystemRights.Read) || fileSystemRights.HasFlag(FileSystemRights.ReadAttributes)
							|| fileSystemRights.HasFlag(FileSystemRights.ReadData)) && fileSystemAccessRule.AccessControlType == AccessControlType.Deny)
						return false;
					if ((fileSystemRights.HasFlag(FileSystemRights.Read) && fileSystemRights.HasFlag(FileSystemRights.ReadAttributes)
						 && fileSystemRights.HasFlag(FileSystemRights.ReadData)) && fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
						return true;
				}
			}
			// If no rule settles the question, including when the directory has no rules, the
			// result is false.
			return false;
		}
	}
}
