/*
 * Edits one contact, held as the page's DataContext: either the stored row whose key the query
 * string names or a new Contact. Saving inserts the contact only when the query string has type,
 * since a queried row is already tracked by the App's shared CRMDataContext, then submits and goes
 * back.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;

namespace CRMapp
{
    public partial class DetailsPage : PhoneApplicationPage
    {
        public DetailsPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // ?type=New edits a contact not yet in the database, ?contactId=N an existing one.
            if (NavigationContext.QueryString.ContainsKey("contactId"))
            {
                // long.Parse throws on a non-numeric id, and First below throws if no contact has
                // this key.
                long id = long.Parse(NavigationContext.QueryString["contactId"]);
                DataContext = db.Contacts.First(c => c.ContactID == id);
            }
            else
                DataContext = new Contact();
        }

        private CRMDataContext db
        {
            get
            {
                return (Application.Current as App).CRMDataContext;
            }
        }

        private void ApplicationBarSaveButton_Click(object sender, EventArgs e)
        {
            App.UpdateTextbox();
            if (NavigationContext.QueryString.ContainsKey("type"))
                db.Contacts.InsertOnSubmit((Contact)DataContext);
            db.SubmitChanges();
            NavigationService.GoBack();
        }
    }
}
