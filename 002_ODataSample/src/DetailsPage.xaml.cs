/*
 * Shows one customer for editing and saves the edits back to a Northwind OData service.
 * OnNavigatedTo reads a list position from the query string, binds the page to that customer and
 * attaches the customer to a new service context. The save handler first pushes any pending text
 * edit into the customer, marks it modified and starts a batch save. The callback finishes the
 * save on the UI thread, then goes back or shows the error.
 */
using System;
using System.Data.Services.Client;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using ODataSample.NorthwindServiceReference;

namespace ODataSample
{
    public partial class DetailsPage : PhoneApplicationPage
    {
        private NorthwindEntities context;

        public DetailsPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            string selectedIndex = "";
            if (NavigationContext.QueryString.TryGetValue("selectedItem", out selectedIndex))
            {
                // int.Parse throws if the query value is not a number.
                int index = int.Parse(selectedIndex);
                DataContext = App.ViewModel.Customers[index].SelectedCustomer;
                context = new NorthwindEntities(new Uri("http://localhost:8321/NorthwindDataService.svc/"));
                // Attaching makes the context track this existing customer, so UpdateObject can
                // later mark it modified.
                context.AttachTo("Customers", DataContext);
            }
        }

        private void SaveChanges_Click(object sender, EventArgs e)
        {
            object obj = FocusManager.GetFocusedElement();
            // A focused TextBox may not have written its text to the customer yet, so the binding
            // is flushed before saving.
            if ((obj != null) && (obj is TextBox))
            {
                BindingExpression expression = ((TextBox)obj).GetBindingExpression(TextBox.TextProperty);
                expression.UpdateSource();
            }

            context.UpdateObject(this.DataContext);
            // The context is passed as the async state and read back in OnChangesSaved.
            context.BeginSaveChanges(SaveChangesOptions.Batch, new AsyncCallback(OnChangesSaved), context);
        }

        private void OnChangesSaved(IAsyncResult result)
        {
            // The callback may arrive off the UI thread, and the navigation and message box below
            // need the UI thread.
            Dispatcher.BeginInvoke(() =>
                {
                    context = result.AsyncState as NorthwindEntities;
                    try
                    {
                        // Raises the error of a failed save.
                        context.EndSaveChanges(result);
                        NavigationService.GoBack();
                    }
                    catch (InvalidOperationException ex)
                    {
                        MessageBox.Show(ex.Message, "Save failed", MessageBoxButton.OK);
                    }
                });
        }
    }
}
