/*
 * A task view control; tapping the project name opens the details page for the bound task's
 * project in the app's root frame.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Todo.Views
{
    public partial class PivotItemTaskView : UserControl
    {
        public PivotItemTaskView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Requires DataContext to be a Task and the root visual to be a PhoneApplicationFrame,
        /// since either failed cast yields null here.
        /// </summary>
        void ProjectNameTapped(object sender, System.Windows.Input.GestureEventArgs e)
        {
            (Application.Current.RootVisual as PhoneApplicationFrame).Navigate(UIConstants.MakeProjectDetailsViewUri((DataContext as Task).Projects));
        }
    }
}
