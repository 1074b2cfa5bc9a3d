using System;
using System.Collections;
using Xunit;

namespace Introduction.Tests
{
	/// <summary>
	/// Each job of the program, run through its own forms.
	/// </summary>
	public class JobTests
	{
		private static string Row(string Title, string Author, int Year, int Month, int Day)
		{
			return Title + " | " + Author + " | " + new DateTime(Year, Month, Day).ToShortDateString();
		}

		[Fact]
		public void StartListsTheBooksAndTheirNumber()
		{
			using (Driver vDriver = new Driver())
			{
				Assert.True(vDriver.Start(true));
				Assert.Equal(new string[] { Row("The Hobbit", "J. R. R. Tolkien (Male)", 1937, 9, 21), Row("Emma", "Jane Austen (Female)", 1815, 12, 23), Row("Mansfield Park", "Jane Austen (Female)", 1814, 7, 9) }, vDriver.Rows(vDriver.Form, "BookListView").ToArray());
				Assert.Equal("Books in the database: 3", vDriver.Find(vDriver.Form, "BookAmountLbl").Text);
			}
		}

		[Fact]
		public void ChangesSavedThroughTheMainFormAreThereAfterARestart()
		{
			using (Driver vDriver = new Driver())
			{
				vDriver.Start(true);
				vDriver.Answer("New book", "TitleTxtBx=Dune", "AuthorTxtBx=Frank Herbert", "ReleasedChkBx=true", "ReleasedDateTimePckr=1965-08-01", "AddBtn", "AddBtn", "OkBtn");
				vDriver.Answer("DynamicPropertyForm", "NameTextBox=Genre", "StringTextBox=Science fiction", "OKBtn");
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

				vDriver.Start(false);
				Assert.Equal(new string[] { Row("Emma (1815)", "Jane Austen (Female)", 1815, 12, 23), Row("Mansfield Park", "Jane Austen (Female)", 1814, 7, 9), Row("Dune", "Frank Herbert (Male)", 1965, 8, 1) }, vDriver.Rows(vDriver.Form, "BookListView").ToArray());
				vDriver.Set(vDriver.Form, "BookListView", "2");
				vDriver.Answer("Change book", "?DynPropListView", "CancelBtn");
				vDriver.Click("EditBtn");
				Assert.Equal(new object[] { "Delete the selected book?", "Changes saved!", "Genre | Science fiction, Income | lower then 100.000" }, vDriver.Messages.ToArray());
			}
		}
	}
}
