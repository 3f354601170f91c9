using System.IO;
using Microsoft.Phone.Shell;

namespace Todo.Example
{
	static class Program
	{
		// Opens each attachment and goes back, taps the task's project name, then the about page and its ok.
		static int Main()
		{
			return PhoneShell.Run(new[] { typeof(Program).Assembly.Location, "/ExamplePage.xaml" }, new StringReader(
				"pick listAttachments 0\nback\npick listAttachments 1\nback\npick listAttachments 2\nback\npick listAttachments 3\n" +
				"tap ProjectName\nback\ntap about\ntap ok\n"));
		}
	}
}
