/*
 * Backs a page that loads its XAML layout when constructed and, when its OK handler runs, returns
 * to the previous page in the navigation history.
 */
using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using Todo.Views;

namespace Todo.Views
{
    public partial class AboutView : TodoAppPage
    {
        public AboutView()
        {
            InitializeComponent();
        }

        private void appBar_OK(object sender, EventArgs e)
        {
            NavigationService.GoBack();
        }
    }
}
