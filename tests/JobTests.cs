/*
 * Each job of the program is driven through its own forms by a Driver, which builds a fresh
 * database in its own temporary folder and deletes it on Dispose. An answer is queued with Answer
 * before the click or Start that opens its dialog, because the driver's timer answers the newest
 * form only when the next queued answer carries its title. Messages collects message box texts and
 * "?" readings in the order they happen, and tests compare it as a whole. Titles reads the
 * database file directly, so it shows what was saved, while Value shows what the main form lists.
 */
using System;
using System.Windows.Forms;
using Introduction.bo;
using Mono.Data.Sqlite;
using Xunit;

namespace Introduction.Tests
{
	/// <summary>
	/// Each job of the program, run through its own forms on the books of db/database.sql.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// Builds one list row the way Driver.Value reads it, with texts joined by " | " and the
		/// date in the current culture's short form, so expected rows do not depend on the culture
		/// the tests run in.
		/// </summary>
		private static string Row(string Title, string Author, DateTime Date)
		{
			return Title + " | " + Author + " | " + Date.ToShortDateString();
		}

		/// <summary>
		/// The three books of database.sql, declared in the order the main form lists them after
		/// loading.
		/// </summary>
		private static readonly string Hobbit = Row("The Hobbit", "J. R. R. Tolkien (Male)", new DateTime(1937, 9, 21));
		private static readonly string Emma = Row("Emma", "Jane Austen (Female)", new DateTime(1815, 12, 23));
		private static readonly string Mansfield = Row("Mansfield Park", "Jane Austen (Female)", new DateTime(1814, 7, 9));

		[Fact]
		public void StartListsTheBooksAndTheirNumber()
		{
			using (Driver vDriver = new Driver())
			{
				Assert.True(vDriver.Start(true));
				// The form's order is Hobbit, Emma, Mansfield, which is not alphabetical; only
				// Titles sorts.
				Assert.Equal(Hobbit + ", " + Emma + ", " + Mansfield, vDriver.Value(vDriver.Form, "BookListView"));
				Assert.Equal("Books in the database: 3", vDriver.Value(vDriver.Form, "BookAmountLbl"));
			}
		}

		[Fact]
		public void StartWithoutADatabaseShowsTheErrorAndOpensNoMainForm()
		{
			using (Driver vDriver = new Driver())
			{
				// Queued before Start, because InitOPF shows this box while it runs; the box's
				// text becomes Messages[0].
				vDriver.Answer("Error while connecting with database", "OK");
				Assert.False(vDriver.Start(false));
				Assert.StartsWith("Not possible to find the database or to connect with the database!", (string)vDriver.Messages[0]);
			}
		}

		[Fact]
		public void SelectingABookNamesItAndEnablesEditAndDelete()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				vDriver.Set(vDriver.Form, "BookListView", "1");
				Assert.Equal("\"Emma\" written by \"Jane Austen\"", vDriver.Value(vDriver.Form, "SelectedBookLbl"));
				Assert.True(vDriver.Find(vDriver.Form, "EditBtn").Enabled && vDriver.Find(vDriver.Form, "DeleteBtn").Enabled);

				((ListView)vDriver.Find(vDriver.Form, "BookListView")).SelectedItems.Clear();
				Assert.Equal("No book selected. Select a book.", vDriver.Value(vDriver.Form, "SelectedBookLbl"));
				Assert.False(vDriver.Find(vDriver.Form, "EditBtn").Enabled || vDriver.Find(vDriver.Form, "DeleteBtn").Enabled);
			}
		}

		[Fact]
		public void AddBookAsksForTitleAndAuthorAndAddsOnlyOnOK()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				// All three "New book" answers go to the one dialog the click opens: after each
				// error box is closed, that dialog is the newest form again. An empty title fails
				// first, then a missing author.
				vDriver.Answer("New book", "OkBtn");
				vDriver.Answer("Error", "OK");
				vDriver.Answer("New book", "TitleTxtBx=Persuasion", "OkBtn");
				vDriver.Answer("Error", "OK");
				// GenderCmbBx index 1 shows as "Female" in the row, as the assertion below checks.
				vDriver.Answer("New book", "AuthorTxtBx=Jane Austen", "GenderCmbBx=1", "ReleasedChkBx=true", "ReleasedDateTimePckr=1817-12-20", "OkBtn");
				vDriver.Click("AddBtn");
				vDriver.Answer("New book", "TitleTxtBx=Dune", "AuthorTxtBx=Frank Herbert", "CancelBtn");
				vDriver.Click("AddBtn");

				Assert.Equal(new object[] { "Please compile the title of the book!", "Please compile the author of the book!" }, vDriver.Messages.ToArray());
				Assert.Equal(Hobbit + ", " + Emma + ", " + Mansfield + ", " + Row("Persuasion", "Jane Austen (Female)", new DateTime(1817, 12, 20)), vDriver.Value(vDriver.Form, "BookListView"));
			}
		}

		[Fact]
		public void EditBookOpensFilledAndChangesTheBookOnlyOnOK()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				vDriver.Set(vDriver.Form, "BookListView", "1");
				// The five "?" readings record the dialog as it opens for Emma, before the title
				// and Released are changed.
				vDriver.Answer("Change book", "?TitleTxtBx", "?AuthorTxtBx", "?GenderCmbBx", "?ReleasedChkBx", "?ReleasedDateTimePckr", "TitleTxtBx=Emma, a novel", "ReleasedChkBx=false", "OkBtn");
				vDriver.Click("EditBtn");
				vDriver.Set(vDriver.Form, "BookListView", "1");
				// With Released now unchecked, the picker reads today's date. AddBtn opens the
				// property dialog while this answer runs, and the timer restarted for it answers
				// that dialog. CancelBtn then throws away the title and the new property, so the
				// third edit lists no properties.
				vDriver.Answer("Change book", "?ReleasedDateTimePckr", "TitleTxtBx=Other", "AddBtn", "CancelBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Genre", "StringTextBox=Novel", "OKBtn");
				vDriver.Click("EditBtn");
				vDriver.Answer("Change book", "?DynPropListView", "CancelBtn");
				vDriver.Click("EditBtn");

				// Seven entries: five from the first edit, today's date, and the empty property
				// list.
				Assert.Equal(new object[] { "Emma", "Jane Austen", "Female", "True", new DateTime(1815, 12, 23).ToShortDateString(), DateTime.Today.ToShortDateString(), "" }, vDriver.Messages.ToArray());
				Assert.Equal(Hobbit + ", " + Row("Emma, a novel", "Jane Austen (Female)", DateTime.MinValue) + ", " + Mansfield, vDriver.Value(vDriver.Form, "BookListView"));
			}
		}

		[Fact]
		public void DynamicPropertiesOfEachTabAreListedAndRemoved()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				// Six AddBtn clicks each open one property dialog, answered in turn below. At the
				// end Genre, at index 0, is removed and the remaining list is read.
				vDriver.Answer("New book", "TitleTxtBx=Dune", "AuthorTxtBx=Frank Herbert", "AddBtn", "AddBtn", "AddBtn", "AddBtn", "AddBtn", "AddBtn", "DynPropListView=0", "RemoveBtn", "?DynPropListView", "OkBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Genre", "StringTextBox=Science fiction", "OKBtn");
				// An OK with no name raises an error, and the same dialog is then filled in as
				// Read.
				vDriver.Answer("DynamicPropertyForm", "OKBtn");
				vDriver.Answer("Error", "OK");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Read", "TabControl=1", "DateTimeDateTimePicker=2020-03-04", "OKBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Pages", "TabControl=2", "NumberTextBox=many", "OKBtn");
				vDriver.Answer("Error", "OK");
				vDriver.Answer("DynamicPropertyForm", "CancelBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Pages", "TabControl=2", "NumberTextBox=412", "OKBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Income", "TabControl=3", "OverThenRadioBtn=true", "OKBtn");
				// A second Pages replaces 412 and keeps its place after Read, as the expected list
				// shows.
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Pages", "TabControl=2", "NumberTextBox=413", "OKBtn");
				vDriver.Click("AddBtn");

				Assert.Equal(new object[] { "Enter a name for the dynamic value!", "The value entered is not a valid number!", "Read | " + new DateTime(2020, 3, 4).ToShortDateString() + ", Pages | 413, Income | more then 100.000" }, vDriver.Messages.ToArray());
			}
		}

		[Fact]
		public void DeleteBookTakesOutTheSelectedBookOnlyOnYes()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				vDriver.Set(vDriver.Form, "BookListView", "0");
				vDriver.Answer("Delete", "No");
				vDriver.Click("DeleteBtn");
				Assert.Equal(Hobbit + ", " + Emma + ", " + Mansfield, vDriver.Value(vDriver.Form, "BookListView"));

				// Index 0 is The Hobbit. Dune is then appended at index 2 and deleted again, so it
				// never reaches the database.
				vDriver.Answer("Delete", "Yes");
				vDriver.Click("DeleteBtn");
				vDriver.Answer("New book", "TitleTxtBx=Dune", "AuthorTxtBx=Frank Herbert", "OkBtn");
				vDriver.Click("AddBtn");
				vDriver.Set(vDriver.Form, "BookListView", "2");
				vDriver.Answer("Delete", "Yes");
				vDriver.Click("DeleteBtn");
				Assert.Equal(Emma + ", " + Mansfield, vDriver.Value(vDriver.Form, "BookListView"));
				// Deletion only changes the collection; The Hobbit stays in the file until Save.
				Assert.Equal("Emma, Mansfield Park, The Hobbit", vDriver.Titles());

				vDriver.Answer("Success", "OK");
				vDriver.Click("SaveChangesBtn");
				Assert.Equal("Emma, Mansfield Park", vDriver.Titles());
			}
		}

		[Fact]
		public void SaveThatFailsIsRolledBackAndTheNextSaveWritesEveryChange()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				vDriver.Set(vDriver.Form, "BookListView", "0");
				vDriver.Answer("Delete", "Yes");
				vDriver.Click("DeleteBtn");
				vDriver.Answer("New book", "TitleTxtBx=Dune", "AuthorTxtBx=Frank Herbert", "OkBtn");
				vDriver.Click("AddBtn");
				// The other connection holds a read transaction, so the program's write fails
				// after the one-second timeout set in Connect.
				using (SqliteConnection vOther = new SqliteConnection("Data Source=" + vDriver.Folder + "/db/database.mdb"))
				{
					// Another program reads in a transaction of its own, so the file cannot be written.
					vOther.Open();
					new SqliteCommand("begin; select count(*) from Books;", vOther).ExecuteScalar();
					vDriver.Answer("Error", "OK");
					vDriver.Click("SaveChangesBtn");
				}
				// Messages[0] is the delete confirmation, so the save error is Messages[1].
				Assert.StartsWith("While saving an exception occured.\r\n\r\nDetails:\r\n", (string)vDriver.Messages[1]);
				// The failed save was rolled back, so both the delete and the insert are absent.
				Assert.Equal("Emma, Mansfield Park, The Hobbit", vDriver.Titles());

				// This second save writes both changes only because Rollback restored the deleted
				// list and marked Dune as new again. Without that, The Hobbit would stay in the
				// file and Dune would be updated, not inserted.
				vDriver.Answer("Success", "OK");
				vDriver.Click("SaveChangesBtn");
				Assert.Equal("Changes saved!", vDriver.Messages[2]);
				Assert.Equal("Dune, Emma, Mansfield Park", vDriver.Titles());
			}
		}

		[Fact]
		public void ClosingTheMainWindowSavesTheChanges()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				vDriver.Answer("New book", "TitleTxtBx=Dune", "AuthorTxtBx=Frank Herbert", "OkBtn");
				vDriver.Click("AddBtn");
				// Here no Save click is made; the rows come from closing the main form.
				vDriver.Form.Close();
				Assert.Equal("Dune, Emma, Mansfield Park, The Hobbit", vDriver.Titles());
			}
		}

		[Fact]
		public void LoadByAuthorNameLoadsExactlyThatAuthorsBooks()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				// Uses the collection directly through the broker that Start set up, with no form
				// involved.
				BookCollection vBooks = new BookCollection();
				vBooks.LoadByAuthorName("Jane Austen");
				Assert.Equal(2, vBooks.Count);
				Assert.Equal("Emma", ((Book)vBooks[0]).Title);
				Assert.Equal("Mansfield Park", ((Book)vBooks[1]).Title);
			}
		}

		[Fact]
		public void ChangesSavedThroughTheMainFormAreThereAfterARestart()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				vDriver.Answer("New book", "TitleTxtBx=Dune", "AuthorTxtBx=Frank Herbert", "ReleasedChkBx=true", "ReleasedDateTimePckr=1965-08-01", "AddBtn", "AddBtn", "AddBtn", "AddBtn", "OkBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Genre", "StringTextBox=Science fiction", "OKBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Read", "TabControl=1", "DateTimeDateTimePicker=2020-03-04", "OKBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Pages", "TabControl=2", "NumberTextBox=412", "OKBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Income", "TabControl=3", "LowerThen1RadioBtn=true", "OKBtn");
				vDriver.Click("AddBtn");
				vDriver.Set(vDriver.Form, "BookListView", "1");
				vDriver.Answer("Change book", "TitleTxtBx=Emma (1815)", "OkBtn");
				vDriver.Click("EditBtn");
				vDriver.Set(vDriver.Form, "BookListView", "0");
				vDriver.Answer("Delete", "Yes");
				vDriver.Click("DeleteBtn");
				vDriver.Answer("Success", "OK");
				vDriver.Click("SaveChangesBtn");
				vDriver.Form.Close();

				// Start(false) reuses the saved file without rebuilding it and loads it again.
				// Dune comes back last, at index 2.
				vDriver.Start(false);
				Assert.Equal(Row("Emma (1815)", "Jane Austen (Female)", new DateTime(1815, 12, 23)) + ", " + Mansfield + ", " + Row("Dune", "Frank Herbert (Male)", new DateTime(1965, 8, 1)), vDriver.Value(vDriver.Form, "BookListView"));
				vDriver.Set(vDriver.Form, "BookListView", "2");
				vDriver.Answer("Change book", "?DynPropListView", "CancelBtn");
				vDriver.Click("EditBtn");
				// The Income text returns from the reloaded dynamic properties, whose stored XML
				// carries each type's values.
				Assert.Equal(new object[] { "Delete the selected book?", "Changes saved!", "Genre | Science fiction, Read | " + new DateTime(2020, 3, 4).ToShortDateString() + ", Pages | 412, Income | lower then 100.000" }, vDriver.Messages.ToArray());
			}
		}
	}
}
