using Microsoft.Phone.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CRMapp
{
    public partial class LeadPivotPage : PhoneApplicationPage
    {
        public LeadPivotPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedFrom(e);

            // Save the Id of the selected lead to PhoneApplicationPage.State
            State["DataContextObjectID"] = ((Lead)DataContext).LeadID;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);

            // Load the DataContext from PhoneApplicationPage.State
            if (State.ContainsKey("DataContextObjectID"))
            {
                // Unboxing requires a long, as OnNavigatedFrom stores LeadID.
                long leadid = (long)State["DataContextObjectID"];
                // DataContext becomes null if no lead has this ID.
                DataContext = db.Leads.Where(l => l.LeadID == leadid).FirstOrDefault();

                // Reset the state object to save memory
                State.Remove("DataContextObjectID");
            }

            // check to see if we were navigated to - with a query string parameter at the end of the URL
            if (NavigationContext.QueryString.ContainsKey("oid"))
            {
                // Runs after the State restore, so an oid in the link wins; long.Parse throws on a
                // non-numeric oid.
                long leadid = long.Parse(NavigationContext.QueryString["oid"]);
                DataContext = db.Leads.Where(l => l.LeadID == leadid).FirstOrDefault();
            }
        }

        private CRMDataContext db
        {
            get
            {
                // The app-wide context is fetched on every access, never held by the page.
                return (Application.Current as App).CRMDataContext;
            }
        }

    }
}
