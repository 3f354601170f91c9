/*
 * Shows the App's shared customer list and starts its one load from the service on a visit before
 * the data is in; the callback comes off the UI thread, so the Dispatcher reassigns the
 * DataContext there. A picked customer goes to the details page as its index in the list.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace ODataSample
{
    public partial class MainPage : PhoneApplicationPage
    {
        public MainPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            DataContext = App.ViewModel;
            if (!App.ViewModel.IsDataLoaded)
                App.ViewModel.LoadData(() => Dispatcher.BeginInvoke(() => DataContext = App.ViewModel));
        }

        private void CustomersList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 0)
                return;
            string uri = "/DetailsPage.xaml?selectedItem=" + (sender as ListBox).SelectedIndex;
            (sender as ListBox).SelectedIndex = -1;
            NavigationService.Navigate(new Uri(uri, UriKind.Relative));
        }
    }
}
