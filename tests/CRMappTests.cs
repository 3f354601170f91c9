/*
 * Drives the CRMapp part through PhoneShellTests.Run with scripted action lines and then checks
 * the printed output or the app's database. Each test gets its own new temporary folder as the
 * current directory: the constructor creates it and Dispose deletes it. Because every Run starts a
 * new app, Db always reads the context of the app that ran last.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using CRMapp;
using Xunit;

public class CRMappTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public CRMappTests()
	{
		Directory.CreateDirectory(folder);
		Directory.SetCurrentDirectory(folder);
	}

	public void Dispose()
	{
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(folder, true);
	}

	static string Run(string input) => PhoneShellTests.Run(input, "CRMapp.dll");

	/// <summary>
	/// Application.Current is set by the Application constructor, so this is only valid after at
	/// least one Run in the test.
	/// </summary>
	static CRMDataContext Db => ((App)Application.Current).CRMDataContext;

	// Ann saved through the pages, with a lead and its activity added to the database.
	static void Seed()
	{
		Run("tap new\ntype NameText Ann\ntype PhoneText 555\ntap save");
		// Single throws unless exactly one contact exists, so this relies on the empty folder. The
		// lead and activity go straight through the context and skip the pages, which gives the
		// ids of 1 that the tests assert.
		Db.Activities.InsertOnSubmit(new Activity { Subject = "Call", Lead = new Lead { Name = "Deal", Contact = Db.Contacts.Single() } });
		Db.SubmitChanges();
	}

	[Fact]
	public void LaunchCreatesTheDatabaseOnlyOnFirstStart()
	{
		Assert.False(File.Exists("isostore:/crmDB.sdf"));
		Run("");
		Assert.True(File.Exists("isostore:/crmDB.sdf"));
		Assert.DoesNotContain("unhandled", Run(""));
	}

	[Fact]
	public void NewContactIsSavedWithTheFieldStillFocused()
	{
		Run("tap new\ntype NameText Ann\ntype PhoneText 555\ntap save");
		Assert.Contains("ContactsList: ContactID=1, Name=Ann, Phone=555", Run("show"));
	}

	[Fact]
	public void OpenContactListsItsLeads()
	{
		Seed();
		Assert.Contains("LeadsList: LeadID=1, ContactID=1, Name=Deal", Run("pick ContactsList 0\nshow"));
	}

	[Fact]
	public void EditContactSavesTheChange()
	{
		Seed();
		Assert.Contains("PhoneText: 777", Run("pick ContactsList 0\ntap edit\ntype PhoneText 777\ntap save\nshow"));
		Assert.Contains("Phone=777", Run("show"));
	}

	[Fact]
	public void DeleteAsksFirstThenRemovesContactLeadsAndActivities()
	{
		Seed();
		// The cancel answer must be queued before the delete tap, because MessageBox.Show takes
		// queued answers in order; with it, nothing is removed, as the activity count of 1 checks.
		Run("pick ContactsList 0\nanswer cancel\ntap delete");
		Assert.Equal(1, Db.Activities.Count());
		// The shell prints the current page after each action, so this shows that a confirmed
		// delete returned to the main page.
		Assert.Contains("page /MainPage.xaml", Run("pick ContactsList 0\nanswer ok\ntap delete"));
		Assert.Equal(0, Db.Contacts.Count() + Db.Leads.Count() + Db.Activities.Count());
	}

	[Fact]
	public void LeadOpensFromTheContactAndBackRestoresTheContact()
	{
		Seed();
		string output = Run("pick ContactsList 0\npick LeadsList 0\nshow\nback\nshow");
		Assert.Contains("LeadPivotPage: LeadID=1, ContactID=1, Name=Deal", output);
		// Searching only after the lead page's output makes sure the contact line comes from the
		// show that follows back, not from an earlier one.
		Assert.Contains("ContactPivotPage: ContactID=1, Name=Ann", output.Substring(output.IndexOf("LeadPivotPage")));
	}
}
