using System;

namespace Todo
{
	public class Attachment
	{
		public Guid Id { get; set; }
		public Guid AttachmentTypeID { get; set; }
	}

	public class Task
	{
		public Project Projects { get; set; }
	}

	public class Project
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
	}

	public static class UIConstants
	{
		public static Uri MakeProjectDetailsViewUri(Project project)
		{
			// The Guid goes in its default hyphenated form, which needs no URL escaping.
			return new Uri("/Views/Project/ProjectDetailsView.xaml?ProjectID=" + project.Id, UriKind.Relative);
		}
	}
}
