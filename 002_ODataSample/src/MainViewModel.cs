/*
 * Holds the customers fetched from the Northwind OData service, each wrapped in a
 * CustomerViewModel that exposes three of its fields. LoadData sends one asynchronous query; its
 * callback adds a view model per returned customer, then sets IsDataLoaded before calling loaded,
 * so the flag is already true when the caller reacts.
 */
using System;
using System.Collections.Generic;
using ODataSample.NorthwindServiceReference;

namespace ODataSample
{
    public class MainViewModel
    {
        public List<CustomerViewModel> Customers { get; } = new List<CustomerViewModel>();

        public bool IsDataLoaded { get; private set; }

        // Asks the service for the customers; loaded runs off the UI thread once they are in.
        public void LoadData(Action loaded)
        {
            var query = new NorthwindEntities(new Uri("http://localhost:8321/NorthwindDataService.svc/")).Customers;
            query.BeginExecute(result =>
            {
                foreach (var customer in query.EndExecute(result))
                    Customers.Add(new CustomerViewModel { SelectedCustomer = customer });
                IsDataLoaded = true;
                loaded();
            }, null);
        }
    }

    public class CustomerViewModel
    {
        public Customer SelectedCustomer { get; set; }
        /// <summary>
        /// These throw if SelectedCustomer is null.
        /// </summary>
        public string CompanyName => SelectedCustomer.CompanyName;
        public string ContactName => SelectedCustomer.ContactName;
        public string Phone => SelectedCustomer.Phone;
    }
}
