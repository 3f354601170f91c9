/*
 * Turns a tap on a listed attachment into navigation to a page chosen by its type id, with the
 * attachment id in the query string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Todo.Views
{
	public partial class PivotItemTaskAttachmentsView : UserControl
	{
		private ListBox listAttachments;

		public PivotItemTaskAttachmentsView()
		{
			this.InitializeComponent();
		}

		private void AttachmentSelected(object sender, SelectionChangedEventArgs e)
		{
			// Clearing the selection below re-raises this handler with no added items; this return
			// ends that call.
			if (e.AddedItems.Count == 0)
				return;
			Attachment att = e.AddedItems[0] as Attachment;
			// Matches the type id's string form against three fixed ids; other ids navigate
			// nowhere.
			switch (att.AttachmentTypeID.ToString())
			{
				case "42c40d46-f989-48f5-a578-83aef91a9b8b":
					(Application.Current.RootVisual as PhoneApplicationFrame).Navigate(new Uri("/Views/Attachment/NoteAttachmentView.xaml" +
						"?AttachmentID=" + att.Id, UriKind.Relative));
					break;
				case "abdd119e-994a-41a8-8b31-0a13ee8457a3":
					(Application.Current.RootVisual as PhoneApplicationFrame).Navigate(new Uri("/Views/Misc/ImageView.xaml" +
						"?AttachmentID=" + att.Id, UriKind.Relative));
					break;

				case "5fab358b-5a4d-4f8f-a3f8-eaba26787596":
					(Application.Current.RootVisual as PhoneApplicationFrame).Navigate(new Uri("/Views/Attachment/VoiceAttachmentView.xaml" +
						"?AttachmentID=" + att.Id, UriKind.Relative));
					break;
				default:
					break;
			}
			// Deselecting lets the same attachment be tapped again.
			this.listAttachments.SelectedIndex = -1;
		}
	}
}
