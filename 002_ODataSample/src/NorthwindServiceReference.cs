/*
 * Client types for the Northwind OData service: Customers builds a query on that entity set under
 * the root given, and each Customer is identified by its CustomerID key.
 */
using System;
using System.Data.Services.Client;
using System.Data.Services.Common;

namespace ODataSample.NorthwindServiceReference
{
    public class NorthwindEntities : DataServiceContext
    {
        public NorthwindEntities(Uri serviceRoot)
            : base(serviceRoot)
        { }

        public DataServiceQuery<Customer> Customers => CreateQuery<Customer>("Customers");
    }

    [DataServiceKey("CustomerID")]
    public class Customer
    {
        public string CustomerID { get; set; }
        public string CompanyName { get; set; }
        public string ContactName { get; set; }
        public string Phone { get; set; }
    }
}
