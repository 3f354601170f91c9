/*
 * Maps three tables for LINQ to SQL through attributes: a contact has many leads and a lead has
 * many activities, each child row holding its parent's generated key in a column. The context's
 * table properties return its Table for each type, and the association attributes let LINQ to SQL
 * join and load related rows. Lead and Activity keep their parent in an EntityRef field that each
 * association's Storage setting names.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace CRMapp
{
    public class CRMDataContext : DataContext
    {
        public CRMDataContext(string connectionString)
            : base(connectionString)
        { }

        public Table<Contact> Contacts => GetTable<Contact>();
        public Table<Lead> Leads => GetTable<Lead>();
        public Table<Activity> Activities => GetTable<Activity>();
    }

    [Table]
    public class Contact
    {
        /// <summary>
        /// IsDbGenerated makes the database assign the key on insert, and LINQ to SQL reads it back
        /// into this property during SubmitChanges, so a new contact's key is only known after
        /// that.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public long ContactID { get; set; }

        [Column]
        public string Name { get; set; }

        [Column]
        public string Phone { get; set; }

        /// <summary>
        /// Filled with the leads whose ContactID column equals this contact's key.
        /// </summary>
        [Association(OtherKey = "ContactID")]
        public EntitySet<Lead> Leads { get; set; } = new EntitySet<Lead>();
    }

    [Table]
    public class Lead
    {
        EntityRef<Contact> contact;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public long LeadID { get; set; }

        [Column]
        public long ContactID { get; set; }

        [Column]
        public string Name { get; set; }

        [Association(Storage = "contact", ThisKey = "ContactID", IsForeignKey = true)]
        public Contact Contact { get => contact.Entity; set => contact.Entity = value; }

        [Association(OtherKey = "LeadID")]
        public EntitySet<Activity> Activities { get; set; } = new EntitySet<Activity>();
    }

    [Table]
    public class Activity
    {
        EntityRef<Lead> lead;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)]
        public long ActivityID { get; set; }

        [Column]
        public long LeadID { get; set; }

        [Column]
        public string Subject { get; set; }

        [Column]
        public ActivityType Type { get; set; }

        [Column]
        public ActivityStatus Status { get; set; }

        [Column]
        public ActivityPriority Priority { get; set; }

        [Association(Storage = "lead", ThisKey = "LeadID", IsForeignKey = true)]
        public Lead Lead { get => lead.Entity; set => lead.Entity = value; }
    }
}
