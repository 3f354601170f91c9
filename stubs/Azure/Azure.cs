// Plain stand-in for the Windows Azure role host and the members the web role calls.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Text.RegularExpressions;
using Microsoft.WindowsAzure.Diagnostics;
using Microsoft.WindowsAzure.ServiceRuntime;

namespace Microsoft.WindowsAzure.ServiceRuntime
{
	public abstract class RoleEntryPoint
	{
		public virtual bool OnStart() => true;
	}

	/// <summary>
	/// Any name gets a folder here, made on first call, while Azure only gives resources declared
	/// for the role and fails on other names.
	/// </summary>
	public static class RoleEnvironment
	{
		// Each local resource is a folder under LocalStorage in the current folder.
		public static LocalResource GetLocalResource(string localResourceName) =>
			new LocalResource { RootPath = Directory.CreateDirectory(Path.Combine("LocalStorage", localResourceName)).FullName };
	}

	public class LocalResource
	{
		public string RootPath { get; internal set; }
	}
}

namespace Microsoft.WindowsAzure.Diagnostics
{
	public class DiagnosticMonitor
	{
		public static DiagnosticMonitorConfiguration GetDefaultInitialConfiguration() => new DiagnosticMonitorConfiguration();

		/// <summary>
		/// Only prints the configuration and returns; nothing is collected or transferred and the
		/// connection string is never used, unlike Azure's monitor, which starts moving the
		/// configured directories to storage on the schedule.
		/// </summary>
		public static DiagnosticMonitor Start(string diagnosticsConnectionString, DiagnosticMonitorConfiguration initialConfiguration)
		{
			AzureHost.Show("diagnostics started (" + diagnosticsConnectionString + "), directories transferred every " + initialConfiguration.Directories.ScheduledTransferPeriod);
			foreach (var d in initialConfiguration.Directories.DataSources)
				AzureHost.Show("  directory " + d.Path + " -> container " + d.Container + ", " + d.DirectoryQuotaInMB + " MB");
			return new DiagnosticMonitor();
		}
	}

	public class DiagnosticMonitorConfiguration
	{
		public DirectoriesBufferConfiguration Directories { get; } = new DirectoriesBufferConfiguration();
	}

	public class DirectoriesBufferConfiguration
	{
		public TimeSpan ScheduledTransferPeriod { get; set; }
		public IList<DirectoryConfiguration> DataSources { get; } = new List<DirectoryConfiguration>();
	}

	public class DirectoryConfiguration
	{
		public string Container { get; set; }
		public int DirectoryQuotaInMB { get; set; }
		public string Path { get; set; }
	}
}

// AzureHost ROLEFOLDER ROLE.dll: runs the role with its Web.config in force, then hosts each service its .svc files name.
public static class AzureHost
{
	static void Main(string[] args)
	{
		var domain = AppDomain.CreateDomain("role", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = Path.Combine(args[0], "Web.config") });
		domain.SetData("args", args.Concat(new[] { ConfigurationManager.AppSettings["BaseAddress"] }).ToArray());
		domain.DoCallBack(Start);
		Console.ReadLine();
	}

	static void Start()
	{
		var args = (string[])AppDomain.CurrentDomain.GetData("args");
		var role = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, args[1]));
		var entryPoint = role.GetTypes().First(t => t.IsSubclassOf(typeof(RoleEntryPoint)));
		Show("role " + entryPoint.Name + " OnStart: " + ((RoleEntryPoint)Activator.CreateInstance(entryPoint)).OnStart());
		foreach (var svc in Directory.GetFiles(args[0], "*.svc"))
		{
			var type = role.GetType(Regex.Match(File.ReadAllText(svc), "Service=\"([^\"]+)\"").Groups[1].Value, true);
			var host = new ServiceHost(type, new Uri(args[2] + Path.GetFileName(svc)));
			foreach (var contract in type.GetInterfaces().Where(i => i.IsDefined(typeof(ServiceContractAttribute))))
				host.AddServiceEndpoint(contract, new BasicHttpBinding(), "");
			host.Open();
			Show("hosting " + type.Name + " at " + host.BaseAddresses[0]);
		}
	}

	internal static void Show(string text)
	{
		Console.WriteLine(text);
		Trace.TraceInformation(text);
	}
}
