/*
 * Provides a base for PPK API plugins and a loader tied to the main frame being shown. A plugin
 * exposes an overridable client id, name, enabled flag and APIService, and forwards optional-data
 * requests to that service. It asks its protected settings hook for a panel using a fixed
 * configuration id, and the base hook returns null. It can also describe its own assembly and
 * signing certificate as text, built once and cached. PpkLoader subscribes to the administration
 * state manager's ShowMainFrame event on construction and, when the event fires, resolves the PPK
 * repositories from the Unity container.
 */
using Microsoft.Practices.Unity;
using PrilaDex.Common.Styles.Generic;
using PrilaDex.Company.Interfaces;
using PrilaDex.Payroll.Common.ApplicationLayer.PPK.Services;
using PrilaDex.Payroll.Common.Interfaces.PPK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Controls;

namespace PrilaDex.Payroll.Common.ApplicationLayer.PPK
{
	public class PPKApiPlugin
	{
		protected IUnityContainer container;

		protected string assemblyCertDetails;

		protected Guid ppkApiPluginConfigId = new Guid("5CBB30A2-2784-4F47-91CA-39FBA5671687");

		public virtual Guid APIClientId { get; }
		public virtual string APIClientName { get; }
		/// <summary>
		/// Without an ApiService the null-conditional leaves the client name blank instead of
		/// throwing.
		/// </summary>
		public virtual string PluginDisabledMessage => $"Obecna wersja programu nie obsługuje polączenia{Environment.NewLine}poprzez API z aplikacją {this.ApiService?.APIClientName}.";

		public virtual bool IsPluginEnabled { get; } = true;

		public virtual APIService ApiService { get; protected set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		public string GetAssemblyCertDetails()
		{
			// The text is built on the first call and reused afterwards; an empty result is
			// rebuilt on every call, because this check treats empty the same as unset.
			if (string.IsNullOrEmpty(assemblyCertDetails))
			{
				string assemblyName = GetType().Assembly?.FullName ?? string.Empty;
				var customAttrs = GetType().Assembly?.CustomAttributes;
				if (!string.IsNullOrEmpty(assemblyName))
				{
					var descriptions = new System.Text.StringBuilder();
					descriptions.AppendLine("---Assembly---");
					descriptions.AppendLine($"FullName: {assemblyName}");
					// Finds the loaded assembly with the same full name to read its file write
					// time and its first module's signer certificate; the certificate block is
					// written only when that module returns one.
					foreach (var assembly in System.AppDomain.CurrentDomain.GetAssemblies())
					{
						if (assembly.FullName.Equals(assemblyName))
						{
							var fi = new System.IO.FileInfo(assembly.Location);
							descriptions.AppendLine($"LastWriteTime: {fi.LastWriteTime.ToShortDateString()} {fi.LastWriteTime.ToLongTimeString()}");
							var assemblyModules = assembly.GetModules();
							var assemblyModuleFields = assemblyModules[0].GetFields();
							var signerCertificate = assemblyModules[0].GetSignerCertificate();
							if (signerCertificate != null)
							{
								descriptions.AppendLine("---Certificate---");
								descriptions.AppendLine($"SerialNumber: {signerCertificate.GetSerialNumberString()}");
								descriptions.AppendLine($"CertHash: {signerCertificate.GetCertHashString()}");
								descriptions.AppendLine($"PublicKey: {signerCertificate.GetPublicKeyString()}");
								descriptions.AppendLine($"Issuer: {signerCertificate.Issuer}");
								descriptions.AppendLine($"Subject: {signerCertificate.Subject}");
								descriptions.AppendLine($"EffectiveDate: {signerCertificate.GetEffectiveDateString()}");
								descriptions.AppendLine($"ExpirationDate: {signerCertificate.GetExpirationDateString()}");
							}
							break;
						}
					}
					assemblyCertDetails = descriptions.ToString();
				}
				else
				{
					assemblyCertDetails = string.Empty;
				}
			}
			return assemblyCertDetails;
		}

		protected virtual ContentControl GetSettingsControl(Guid ppkApiPluginConfigId)
		{
			return null;
		}

		public ContentControl GetSettingsControl()
		{
			return GetSettingsControl(this.ppkApiPluginConfigId);
		}

		public List<IOptionalDataItem> GetOptionalDataItems()
		{
			// Returns null when no ApiService is set.
			return ApiService?.GetOptionalDataItems();
		}
	}


	public class PpkLoader : IPpkLoader
	{
		protected IUnityContainer Container;

		public PpkLoader(IUnityContainer container)
		{
			Container = container;
			AddServiceToInitialize(true);
		}

		/// <summary>
		/// True subscribes and false unsubscribes; each true call adds one more subscription, so
		/// calling it twice makes the handler run twice per event.
		/// </summary>
		public void AddServiceToInitialize(bool addService)
		{
			var loginService = Container.Resolve<Administration.Interfaces.IAdministrationStateManager>();
			if (addService)
			{
				loginService.ShowMainFrame += LoginService_UserLoggedOn;
			}
			else
			{
				loginService.ShowMainFrame -= LoginService_UserLoggedOn;
			}
		}

		void LoginService_UserLoggedOn(object sender, EventArgs e)
		{
			var ppkParticipantRepository = Container.Resolve<IPpkParticipantRepository>();

			var ppkContributionRepository = Container.Resolve<IPpkContributionRepository>();
			var ppkFileRepository = Container.Resolve<IPpkFileRepository>();
			var ppkSettingRepository = Container.Resolve<IPpkSettingRepository>();
		}
	}
}
