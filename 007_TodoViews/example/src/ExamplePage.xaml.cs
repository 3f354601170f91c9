using System;
using System.Linq;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Todo.Example
{
	// The host's page: a task with its project, and its attachments, one of each known type and one of another.
	public partial class ExamplePage : PhoneApplicationPage
	{
		public ExamplePage()
		{
			InitializeComponent();
			DataContext = new Task { Projects = new Project { Id = Guid.NewGuid(), Name = "Home" } };
			((ListBox)FindName("listAttachments")).ItemsSource = new[] { "42c40d46-f989-48f5-a578-83aef91a9b8b", "abdd119e-994a-41a8-8b31-0a13ee8457a3",
				"5fab358b-5a4d-4f8f-a3f8-eaba26787596", "00000000-0000-0000-0000-000000000001" }
				.Select(type => new Attachment { Id = Guid.NewGuid(), AttachmentTypeID = new Guid(type) }).ToList();
		}

		private void About_Click(object sender, EventArgs e)
		{
			NavigationService.Navigate(new Uri("/AboutView.xaml", UriKind.Relative));
		}
	}
}
