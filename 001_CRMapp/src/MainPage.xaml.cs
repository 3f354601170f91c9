/*
 * Lists every contact in the App's shared CRMDataContext; picking one opens its pivot page by key,
 * and the new button opens the details page in its new mode.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace CRMapp
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        // Read on every visit, so contacts saved or deleted on other pages show up when coming back.
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            DataContext = (Application.Current as App).CRMDataContext.Contacts.ToList();
        }

        private void ContactsList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
                return;
            // The key is read before the selection is cleared; clearing raises SelectionChanged
            // again with no added items, which the check above ignores, and lets the same contact
            // be picked again.
            string uri = "/ContactPivotPage.xaml?contactId=" + ((Contact)e.AddedItems[0]).ContactID;
            (sender as ListBox).SelectedIndex = -1;
            NavigationService.Navigate(new Uri(uri, UriKind.Relative));
        }

        private void ApplicationBarNewButton_Click(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/DetailsPage.xaml?type=New", UriKind.Relative));
        }
    }
}
