/*
 * Lists the books loaded through the OPF object broker in a details list and lets the user add,
 * edit and delete them through a BookForm dialog. The constructor builds the controls, then
 * PopulateControls loads every book, fills the list, reads a stored book count and sets the
 * buttons. The list rows are rebuilt from _BCollection in collection order, so a selected row
 * index is also the book's index in the collection, which every handler relies on. Changes stay in
 * the collection until Save, which runs from the Save button and when the form closes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Introduction
{
	/// <summary>
	/// Main screen for the book application.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		#region Designer Controls

		private System.Windows.Forms.ListView BookListView;
		private System.Windows.Forms.ColumnHeader TitleClmnHdr;
		private System.Windows.Forms.ColumnHeader ReleaseDateClmnHdr;
		private System.Windows.Forms.Label BookAmountLbl;
		private System.Windows.Forms.Button AddBtn;
		private System.Windows.Forms.Button EditBtn;
		private System.Windows.Forms.Button DeleteBtn;
		private System.Windows.Forms.Label SelectedBookLbl;
		private System.Windows.Forms.Button SaveChangesBtn;
		private System.Windows.Forms.ColumnHeader AuthorClmnHdr;

		#endregion
		
		/// <summary>
		/// Private variable that holds all book objects.
		/// </summary>
		private bo.BookCollection _BCollection = null;
		
		// Required designer variable.
		private System.ComponentModel.Container components = null;

		public MainForm()
		{
			// InitializeComponent has to run first, because PopulateControls writes to the
			// controls it creates.
			InitializeComponent();
			PopulateControls();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BookListView = new System.Windows.Forms.ListView();
			this.TitleClmnHdr = new System.Windows.Forms.ColumnHeader();
			this.AuthorClmnHdr = new System.Windows.Forms.ColumnHeader();
			this.ReleaseDateClmnHdr = new System.Windows.Forms.ColumnHeader();
			this.BookAmountLbl = new System.Windows.Forms.Label();
			this.AddBtn = new System.Windows.Forms.Button();
			this.EditBtn = new System.Windows.Forms.Button();
			this.DeleteBtn = new System.Windows.Forms.Button();
			this.SelectedBookLbl = new System.Windows.Forms.Label();
			this.SaveChangesBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// BookListView
			// 
			this.BookListView.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.BookListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						   this.TitleClmnHdr,
																						   this.AuthorClmnHdr,
																						   this.ReleaseDateClmnHdr});
			this.BookListView.FullRowSelect = true;
			this.BookListView.HideSelection = false;
			this.BookListView.Location = new System.Drawing.Point(8, 40);
			this.BookListView.Name = "BookListView";
			this.BookListView.MultiSelect = false;
			this.BookListView.Size = new System.Drawing.Size(576, 288);
			this.BookListView.TabIndex = 0;
			this.BookListView.View = System.Windows.Forms.View.Details;
			this.BookListView.SelectedIndexChanged += new System.EventHandler(this.BookListView_SelectedIndexChanged);
			// 
			// TitleClmnHdr
			// 
			this.TitleClmnHdr.Text = "Title";
			this.TitleClmnHdr.Width = 185;
			// 
			// AuthorClmnHdr
			// 
			this.AuthorClmnHdr.Text = "Author";
			this.AuthorClmnHdr.Width = 209;
			// 
			// ReleaseDateClmnHdr
			// 
			this.ReleaseDateClmnHdr.Text = "Release date";
			this.ReleaseDateClmnHdr.Width = 151;
			// 
			// BookAmountLbl
			// 
			this.BookAmountLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.BookAmountLbl.AutoSize = true;
			this.BookAmountLbl.Location = new System.Drawing.Point(8, 352);
			this.BookAmountLbl.Name = "BookAmountLbl";
			this.BookAmountLbl.Size = new System.Drawing.Size(128, 17);
			this.BookAmountLbl.TabIndex = 1;
			this.BookAmountLbl.Text = "Books in the database: 0";
			// 
			// AddBtn
			// 
			this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddBtn.Location = new System.Drawing.Point(8, 8);
			this.AddBtn.Name = "AddBtn";
			this.AddBtn.Size = new System.Drawing.Size(88, 24);
			this.AddBtn.TabIndex = 2;
			this.AddBtn.Text = "Add Book";
			this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
			// 
			// EditBtn
			// 
			this.EditBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.EditBtn.Location = new System.Drawing.Point(104, 8);
			this.EditBtn.Name = "EditBtn";
			this.EditBtn.Size = new System.Drawing.Size(88, 24);
			this.EditBtn.TabIndex = 3;
			this.EditBtn.Text = "Edit Book";
			this.EditBtn.Click += new System.EventHandler(this.EditBtn_Click);
			// 
			// DeleteBtn
			// 
			this.DeleteBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DeleteBtn.Location = new System.Drawing.Point(200, 8);
			this.DeleteBtn.Name = "DeleteBtn";
			this.DeleteBtn.Size = new System.Drawing.Size(88, 24);
			this.DeleteBtn.TabIndex = 4;
			this.DeleteBtn.Text = "Delete Book";
			this.DeleteBtn.Click += new System.EventHandler(this.DeleteBtn_Click);
			// 
			// SelectedBookLbl
			// 
			this.SelectedBookLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.SelectedBookLbl.AutoSize = true;
			this.SelectedBookLbl.Location = new System.Drawing.Point(8, 334);
			this.SelectedBookLbl.Name = "SelectedBookLbl";
			this.SelectedBookLbl.Size = new System.Drawing.Size(167, 17);
			this.SelectedBookLbl.TabIndex = 5;
			this.SelectedBookLbl.Text = "No book selected. Select a book.";
			// 
			// SaveChangesBtn
			// 
			this.SaveChangesBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.SaveChangesBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.SaveChangesBtn.Location = new System.Drawing.Point(496, 8);
			this.SaveChangesBtn.Name = "SaveChangesBtn";
			this.SaveChangesBtn.Size = new System.Drawing.Size(88, 24);
			this.SaveChangesBtn.TabIndex = 6;
			this.SaveChangesBtn.Text = "Save Changes";
			this.SaveChangesBtn.Click += new System.EventHandler(this.SaveChangesBtn_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(592, 374);
			this.Controls.Add(this.SaveChangesBtn);
			this.Controls.Add(this.SelectedBookLbl);
			this.Controls.Add(this.BookAmountLbl);
			this.Controls.Add(this.DeleteBtn);
			this.Controls.Add(this.EditBtn);
			this.Controls.Add(this.AddBtn);
			this.Controls.Add(this.BookListView);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MaximizeBox = false;
			this.MinimumSize = new System.Drawing.Size(416, 232);
			this.Name = "MainForm";
			this.Text = "Book (OPF.Net Example)";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Populates the controls on the screen with a book collection.
		/// </summary>
		private void PopulateControls()
		{
			_BCollection = new bo.BookCollection();
			_BCollection.LoadAll();
			
			// The count label is filled from the NumberOfBooks storage command rather than from
			// _BCollection.Count, and only here, so it does not change after adds or deletes.
			UpdateListView();
			
			// Init an empty parameter collection.
			OPF.ParameterCollection fakeParams = new OPF.ParameterCollection();
			
			// Retrieve the amount of books in the database directly.
			ArrayList arrListResult = OPF.Main.ObjectBroker.ExecuteStorageCommand("NumberOfBooks", fakeParams);
			
			// Set the amount of books in the database.
			BookAmountLbl.Text = "Books in the database: " + arrListResult[0].ToString();

			UpdateControls();
		}

		/// <summary>
		/// Updates the list view to the content of _BCollection.
		/// </summary>
		private void UpdateListView()
		{
			// Clear the List view.
			BookListView.Items.Clear();

			// List all Books on the screen.
			for(int i = 0; i < _BCollection.Count; i++)
			{
				// Row i is built from collection index i, which keeps SelectedIndices in line with
				// collection positions.
				bo.Book b = (bo.Book) _BCollection[i];
				
				// Item with the title of the book as text.
				ListViewItem item = new ListViewItem(b.Title);
				// Only Gender.Male shows as Male; every other value shows as Female.
				string vGender = "";
				if (b.Gender == bo.Gender.Male)
					vGender = "Male";
				else
					vGender = "Female";

				item.SubItems.Add(b.Author + " (" + vGender + ")");
				// The date uses the current culture's short date pattern.
				item.SubItems.Add(b.Releasedate.ToShortDateString());
				BookListView.Items.Add(item);
			}
		}
		
		/// <summary>
		/// Updates all controls.
		/// </summary>
		private void UpdateControls()
		{
			// If there are items in the listview selected activate deleting.
			DeleteBtn.Enabled = BookListView.SelectedItems.Count > 0;
			// If there are items in the listview selected activate editing.
			EditBtn.Enabled = BookListView.SelectedItems.Count > 0;
			
			// If there are items selected.
			if (BookListView.SelectedItems.Count > 0 && BookListView.Items.Count > 0)
			{
				// MultiSelect is off, so SelectedIndices[0] is the only selected row and indexes
				// the matching book.
				bo.Book b = ((bo.Book) _BCollection[BookListView.SelectedIndices[0]]);
				SelectedBookLbl.Text = b.TitleAndAutor;
			}
			else
				SelectedBookLbl.Text = "No book selected. Select a book.";
		}

		private void BookListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			bo.Book b = new bo.Book();
			// The new book exists before the dialog opens, but it joins the collection only on OK,
			// so a cancelled dialog leaves the collection unchanged.
			BookForm form = new BookForm(DlgMode.New, b);
			DialogResult dr = form.ShowDialog(this);
			if (dr == DialogResult.OK)
			{
				// Add the new book to the BookCollection.
				_BCollection.Add(b);
				UpdateListView();
			}
			form.Dispose();
			// Runs whatever the dialog result, so the buttons and label match the current
			// selection again after the list is rebuilt.
			UpdateControls();
		}

		private void EditBtn_Click(object sender, System.EventArgs e)
		{
			if (BookListView.SelectedItems.Count > 0)
			{
				// The dialog receives the collection's own book object, and the list is redrawn
				// only when it returns OK.
				bo.Book b = ((bo.Book) _BCollection[BookListView.SelectedIndices[0]]);
				BookForm form = new BookForm(DlgMode.Edit, b);
				DialogResult dr = form.ShowDialog(this);
				if (dr == DialogResult.OK)
				{
					UpdateListView();
				}
				form.Dispose();
				UpdateControls();
			}
		}

		private void DeleteBtn_Click(object sender, System.EventArgs e)
		{
			// The question is asked before the selection is checked, although UpdateControls
			// disables this button when nothing is selected.
			DialogResult result = MessageBox.Show(
				"Delete the selected book?",
				"Delete",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Error);
			
			if (result == DialogResult.Yes)
			{
				if (BookListView.SelectedItems.Count > 0)
				{
					bo.Book b = ((bo.Book) _BCollection[BookListView.SelectedIndices[0]]);

					// A book for which IsAssigned returns true goes through the collection's
					// Delete; any other book is only taken out with RemoveFromCollection.
					if (b.IsAssigned())
						_BCollection.Delete(b);
					else
						_BCollection.RemoveFromCollection(b);

					UpdateListView();
				}				
				UpdateControls();
			}
		}
		
		private void SaveChangesBtn_Click(object sender, System.EventArgs e)
		{
			if (Save())
			{
				MessageBox.Show(
					"Changes saved!",
					"Success",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Returns true only if StartTransaction, the collection save and Commit all finish without
		/// throwing; any exception rolls back, shows its message and returns false.
		/// </summary>
		private bool Save()
		{
			bool vResult = false;
			try
			{
				// Start transaction with the default configuration.
				OPF.Main.ObjectBroker.StartTransaction();
				
				// Save changed objects and targets to database.
				_BCollection.Save();

				// Completes the system transaction.
				OPF.Main.ObjectBroker.Commit();
			
				vResult = true;
			}
			catch(Exception ex)
			{
				// Rollback changes if an exception occurs.
				OPF.Main.ObjectBroker.Rollback();
				MessageBox.Show(
					"While saving an exception occured." + "\r\n" + "\r\n" + "Details:" + "\r\n" + ex.Message,
					"Error",
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
			return vResult;
		}

		/// <summary>
		/// The result of Save is ignored and e.Cancel is never set, so the form closes even after a
		/// failed save.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Automatically save changes before closing the program.
			Save();
		}
	}

	/// <summary>
	/// Enumerates the mode of modifying.
	/// </summary>
	public enum DlgMode
	{
		/// <summary>
		/// AddBtn_Click passes New and EditBtn_Click passes Edit to BookForm.
		/// </summary>
		New,
		Edit
	}
}
