using System;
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

	[Fact]
	public void SchedulerRunsTheBackupAgentAndItReportsCompletion()
	{
		Assert.Contains("agent TaskScheduler completed", Run("", "TaskBackupAgent.dll"));
	}
}
