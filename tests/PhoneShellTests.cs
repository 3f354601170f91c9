using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Phone.Shell;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PhoneShellTests
{
	// Runs a part in the phone shell with these user actions and returns what the shell printed.
	internal static string Run(string input, params string[] args)
	{
		var output = new StringWriter();
		var console = Console.Out;
		Console.SetOut(output);
		try
		{
			PhoneShell.Run(args, new StringReader(input));
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	// Starts one of the service replacements in bin/ and waits until it says it listens (its first line).
	internal static Process StartService(string exe, string arguments = "")
	{
		var service = Process.Start(new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + " " + arguments)
		{
			UseShellExecute = false,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		});
		service.StandardOutput.Peek();
		return service;
	}

	[Fact]
	public void SchedulerRunsTheBackupAgentAndItReportsCompletion()
	{
		Assert.Contains("agent TaskScheduler completed", Run("", "TaskBackupAgent.dll"));
	}
}
