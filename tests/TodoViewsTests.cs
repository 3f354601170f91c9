using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Todo;
using Todo.Views;
using Xunit;

public class TodoViewsTests
{
	static string Run(string input) => PhoneShellTests.Run(input, "TodoExample.exe", "/ExamplePage.xaml");

	static PhoneApplicationPage Page => (PhoneApplicationPage)((PhoneApplicationFrame)Application.Current.RootVisual).Content;

	[Fact]
	public void EachKnownAttachmentTypeOpensItsViewAndTheSelectionIsCleared()
	{
		// Each back returns to the example page, so every pick starts from the same list.
		string output = Run("pick listAttachments 0\nback\npick listAttachments 1\nback\npick listAttachments 2\nback\npick listAttachments 3");
		var list = (ListBox)Page.FindName("listAttachments");
		var ids = list.ItemsSource.Cast<Attachment>().Select(a => a.Id).ToList();
		Assert.Contains("page /Views/Attachment/NoteAttachmentView.xaml?AttachmentID=" + ids[0], output);
		Assert.Contains("page /Views/Misc/ImageView.xaml?AttachmentID=" + ids[1], output);
		Assert.Contains("page /Views/Attachment/VoiceAttachmentView.xaml?AttachmentID=" + ids[2], output);
		// The fourth attachment's id must appear nowhere in the output, so picking it opened no
		// page.
		Assert.DoesNotContain(ids[3].ToString(), output);
		// After the final pick there was no back, so the frame is still on the example page.
		Assert.Equal("/ExamplePage.xaml", ((PhoneApplicationFrame)Application.Current.RootVisual).CurrentSource.OriginalString);
		Assert.Equal(-1, list.SelectedIndex);
	}

	[Fact]
	public void ProjectNameOpensTheProjectDetailsView()
	{
		string output = Run("tap ProjectName\nback");
		Assert.Contains("page /Views/Project/ProjectDetailsView.xaml?ProjectID=" + ((Task)Page.DataContext).Projects.Id, output);
	}

	[Fact]
	public void OkOnTheAboutPageGoesBack()
	{
		string output = Run("tap about\nshow\ntap ok");
		Assert.Contains("page /AboutView.xaml\nAboutView", output.Replace("\r", ""));
		// Carriage returns are stripped so the check holds for either line ending.
		Assert.EndsWith("page /ExamplePage.xaml\napp closed\n", output.Replace("\r", ""));
	}

	[Fact]
	public void HeaderControlLoadsItsLayout()
	{
		Assert.NotNull(new ApplicationHeaderControl().FindName("LayoutRoot"));
	}
}
