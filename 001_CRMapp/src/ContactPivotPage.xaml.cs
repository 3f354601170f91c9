/*
 * Shows one contact from the app's shared local database and lets the user edit it, delete it,
 * start a new one or open one of its leads. The db property reaches the data context that App
 * creates at startup, so every query and delete here uses that one context. OnNavigatedFrom stores
 * the contact's id in page State so that OnNavigatedTo can reload it when the page is restored. A
 * contactId in the query string is checked second, so it wins over a restored id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System.Windows.Navigation;

namespace CRMapp
{
    public partial class ContactPivotPage : PhoneApplicationPage
    {


        public ContactPivotPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            

            // Check if we restored state with a DataContext object id
            if (State.ContainsKey("DataContextObjectID"))
            {
                // Retrieve it
                long id = (long)State["DataContextObjectID"];

                // Retrieve the matching DataContext object.
                DataContext = GetContact(id);

                // Remove it from dictionary
                State.Remove("DataContextObjectID");
            }

            if (NavigationContext.QueryString.ContainsKey("contactId"))
            {
                DataContext = GetContact(long.Parse(NavigationContext.QueryString["contactId"]));
            }
        }

        /// <summary>
        /// Assumes OnNavigatedTo has already set a Contact as DataContext; otherwise the cast below
        /// fails.
        /// </summary>
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            // Save the id of our DataContext associated with this page
            State["DataContextObjectID"] = ((Contact)DataContext).ContactID;
        }

        /// <summary>
        /// First throws if no contact has this id.
        /// </summary>
        private Contact GetContact(long ContactId)
        {
            return (from ct in db.Contacts
                    where ct.ContactID == ContactId
                    select ct)
                     .First();
        }

        /// <summary>
        /// Removes the contact's activities (found through their lead), then its leads, then the
        /// contact itself. All three are queued and written in one SubmitChanges, with dependent
        /// rows queued before the rows they point to.
        /// </summary>
        private void DeleteContact()
        {
            var activities = (from a in db.Activities where (a.Lead.Contact == (this.DataContext as Contact)) select a);
            db.Activities.DeleteAllOnSubmit(activities);

            var leads = (from l in db.Leads where (l.Contact == (this.DataContext as Contact)) select l);
            db.Leads.DeleteAllOnSubmit(leads);

            db.Contacts.DeleteOnSubmit((Contact)this.DataContext);
            db.SubmitChanges();
        }

        CRMDataContext db
        {
            get
            {
                return (App.Current as App).CRMDataContext;
            }
        }

        private void ApplicationBarEditButton_Click(object sender, EventArgs e)
        {
            string uri = "/DetailsPage.xaml?contactId=" + ((Contact)DataContext).ContactID;
            NavigationService.Navigate(new Uri(uri, UriKind.Relative));
        }

        private void ApplicationBarDeleteButton_Click(object sender, EventArgs e)
        {
            // The contact goes together with its leads and their activities.
            if (MessageBox.Show("Really delete this Contact?", "Confirm Deletion", MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                DeleteContact();

                // Leaves the page, since its contact no longer exists.
                NavigationService.GoBack();

            }
        }

        private void ApplicationBarNewButton_Click(object sender, EventArgs e)
        {
            string uri = "/DetailsPage.xaml?type=New";
            NavigationService.Navigate(new Uri(uri, UriKind.Relative));
        }

        private void ListBox_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // SelectedItem is null when the tap selected nothing; otherwise the lead's id goes to
            // the lead page as oid.
            object lead = (sender as ListBox).SelectedItem;

            if (lead != null)
            {
                string uri = "/LeadPivotPage.xaml?oid=" + ((Lead)lead).LeadID ;
                NavigationService.Navigate(new Uri(uri,UriKind.Relative));
            }
        }
        
    }
}
