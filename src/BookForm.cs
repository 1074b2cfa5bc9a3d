/*
 * A modal dialog for creating or changing a Book. The two-argument constructor stores the book,
 * clones its dynamic-properties manager and fills the controls from the book. Add and Remove
 * change only that clone and rebuild the list from it. When the dialog closes with OK,
 * PopulateObject checks the input, writes the fields back and hands the clone to the book; if a
 * check fails, the close is cancelled. The parameterless constructor skips SetupForm, so the
 * controls are left at their designer defaults.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Introduction.bo;
using OPF;

namespace Introduction
{
	public class BookForm : System.Windows.Forms.Form
	{
		private DlgMode     _Mode       = DlgMode.New;
		private Book        _Book       = new Book();
		 
		DynamicPropertiesManager _DynPropMan = new DynamicPropertiesManager();
		
		
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OkBtn;
		private System.Windows.Forms.Label TitleLbl;
		private System.Windows.Forms.TextBox TitleTxtBx;
		private System.Windows.Forms.TextBox AuthorTxtBx;
		private System.Windows.Forms.Label AuthorLbl;
		private System.Windows.Forms.Label ReleaseDateLbl;
		private System.Windows.Forms.DateTimePicker ReleasedDateTimePckr;
		private System.Windows.Forms.Label GenderLbl;
		private System.Windows.Forms.ComboBox GenderCmbBx;
		private System.Windows.Forms.CheckBox ReleasedChkBx;
		private System.Windows.Forms.Button AddBtn;
		private System.Windows.Forms.Button RemoveBtn;
		private System.Windows.Forms.ColumnHeader ValueClmHdr;
		private System.Windows.Forms.ListView DynPropListView;
		private System.Windows.Forms.ColumnHeader NameClmnHdr;
		
		private System.ComponentModel.Container components = null;
		
		
		public BookForm()
		{
			InitializeComponent();
		}
		
		public BookForm(DlgMode Mode, Book Book) : this()
		{
			_Mode = Mode;
			_Book = Book;
			
			// The Add and Remove buttons edit this clone. It becomes the book's manager only when
			// PopulateObject succeeds, so closing with Cancel never reassigns the book's manager.
			_DynPropMan = (DynamicPropertiesManager)Book.DynamicPropertiesManager.Clone();
			
			SetupForm();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.CancelBtn = new System.Windows.Forms.Button();
			this.OkBtn = new System.Windows.Forms.Button();
			this.TitleLbl = new System.Windows.Forms.Label();
			this.TitleTxtBx = new System.Windows.Forms.TextBox();
			this.AuthorTxtBx = new System.Windows.Forms.TextBox();
			this.AuthorLbl = new System.Windows.Forms.Label();
			this.ReleaseDateLbl = new System.Windows.Forms.Label();
			this.ReleasedDateTimePckr = new System.Windows.Forms.DateTimePicker();
			this.GenderLbl = new System.Windows.Forms.Label();
			this.GenderCmbBx = new System.Windows.Forms.ComboBox();
			this.ReleasedChkBx = new System.Windows.Forms.CheckBox();
			this.DynPropListView = new System.Windows.Forms.ListView();
			this.AddBtn = new System.Windows.Forms.Button();
			this.RemoveBtn = new System.Windows.Forms.Button();
			this.NameClmnHdr = new System.Windows.Forms.ColumnHeader();
			this.ValueClmHdr = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// CancelBtn
			// 
			this.CancelBtn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CancelBtn.Location = new System.Drawing.Point(312, 296);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(88, 24);
			this.CancelBtn.TabIndex = 5;
			this.CancelBtn.Text = "Cancel";
			// 
			// OkBtn
			// 
			this.OkBtn.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkBtn.Location = new System.Drawing.Point(216, 296);
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.Size = new System.Drawing.Size(88, 24);
			this.OkBtn.TabIndex = 4;
			this.OkBtn.Text = "OK";
			// 
			// TitleLbl
			// 
			this.TitleLbl.AutoSize = true;
			this.TitleLbl.Location = new System.Drawing.Point(16, 18);
			this.TitleLbl.Name = "TitleLbl";
			this.TitleLbl.Size = new System.Drawing.Size(30, 17);
			this.TitleLbl.TabIndex = 6;
			this.TitleLbl.Text = "Title:";
			// 
			// TitleTxtBx
			// 
			this.TitleTxtBx.BackColor = System.Drawing.SystemColors.Info;
			this.TitleTxtBx.Location = new System.Drawing.Point(80, 16);
			this.TitleTxtBx.MaxLength = 100;
			this.TitleTxtBx.Name = "TitleTxtBx";
			this.TitleTxtBx.Size = new System.Drawing.Size(304, 21);
			this.TitleTxtBx.TabIndex = 0;
			this.TitleTxtBx.Text = "";
			// 
			// AuthorTxtBx
			// 
			this.AuthorTxtBx.BackColor = System.Drawing.SystemColors.Info;
			this.AuthorTxtBx.Location = new System.Drawing.Point(80, 48);
			this.AuthorTxtBx.MaxLength = 100;
			this.AuthorTxtBx.Name = "AuthorTxtBx";
			this.AuthorTxtBx.Size = new System.Drawing.Size(304, 21);
			this.AuthorTxtBx.TabIndex = 1;
			this.AuthorTxtBx.Text = "";
			// 
			// AuthorLbl
			// 
			this.AuthorLbl.AutoSize = true;
			this.AuthorLbl.Location = new System.Drawing.Point(16, 50);
			this.AuthorLbl.Name = "AuthorLbl";
			this.AuthorLbl.Size = new System.Drawing.Size(42, 17);
			this.AuthorLbl.TabIndex = 8;
			this.AuthorLbl.Text = "Author:";
			// 
			// ReleaseDateLbl
			// 
			this.ReleaseDateLbl.AutoSize = true;
			this.ReleaseDateLbl.Location = new System.Drawing.Point(16, 112);
			this.ReleaseDateLbl.Name = "ReleaseDateLbl";
			this.ReleaseDateLbl.Size = new System.Drawing.Size(53, 17);
			this.ReleaseDateLbl.TabIndex = 10;
			this.ReleaseDateLbl.Text = "Released:";
			// 
			// ReleasedDateTimePckr
			// 
			this.ReleasedDateTimePckr.Location = new System.Drawing.Point(104, 110);
			this.ReleasedDateTimePckr.Name = "ReleasedDateTimePckr";
			this.ReleasedDateTimePckr.Size = new System.Drawing.Size(280, 21);
			this.ReleasedDateTimePckr.TabIndex = 3;
			// 
			// GenderLbl
			// 
			this.GenderLbl.AutoSize = true;
			this.GenderLbl.Location = new System.Drawing.Point(16, 80);
			this.GenderLbl.Name = "GenderLbl";
			this.GenderLbl.Size = new System.Drawing.Size(44, 17);
			this.GenderLbl.TabIndex = 12;
			this.GenderLbl.Text = "Gender:";
			// 
			// GenderCmbBx
			// 
			this.GenderCmbBx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.GenderCmbBx.Items.AddRange(new object[] {
															 "Male",
															 "Female"});
			this.GenderCmbBx.Location = new System.Drawing.Point(80, 80);
			this.GenderCmbBx.Name = "GenderCmbBx";
			this.GenderCmbBx.Size = new System.Drawing.Size(304, 21);
			this.GenderCmbBx.TabIndex = 2;
			// 
			// ReleasedChkBx
			// 
			this.ReleasedChkBx.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ReleasedChkBx.Location = new System.Drawing.Point(80, 112);
			this.ReleasedChkBx.Name = "ReleasedChkBx";
			this.ReleasedChkBx.Size = new System.Drawing.Size(16, 16);
			this.ReleasedChkBx.TabIndex = 13;
			this.ReleasedChkBx.CheckedChanged += new System.EventHandler(this.ReleasedChkBx_CheckedChanged);
			// 
			// DynPropListView
			// 
			this.DynPropListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.NameClmnHdr,
																							  this.ValueClmHdr});
			this.DynPropListView.FullRowSelect = true;
			this.DynPropListView.HideSelection = false;
			this.DynPropListView.Location = new System.Drawing.Point(16, 184);
			this.DynPropListView.MultiSelect = false;
			this.DynPropListView.Name = "DynPropListView";
			this.DynPropListView.Size = new System.Drawing.Size(368, 104);
			this.DynPropListView.TabIndex = 14;
			this.DynPropListView.View = System.Windows.Forms.View.Details;
			this.DynPropListView.SelectedIndexChanged += new System.EventHandler(this.DynPropListView_SelectedIndexChanged);
			// 
			// AddBtn
			// 
			this.AddBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.AddBtn.Location = new System.Drawing.Point(16, 160);
			this.AddBtn.Name = "AddBtn";
			this.AddBtn.Size = new System.Drawing.Size(40, 24);
			this.AddBtn.TabIndex = 15;
			this.AddBtn.TabStop = false;
			this.AddBtn.Text = "Add";
			this.AddBtn.Click += new System.EventHandler(this.AddBtn_Click);
			// 
			// RemoveBtn
			// 
			this.RemoveBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.RemoveBtn.Location = new System.Drawing.Point(64, 160);
			this.RemoveBtn.Name = "RemoveBtn";
			this.RemoveBtn.Size = new System.Drawing.Size(64, 24);
			this.RemoveBtn.TabIndex = 16;
			this.RemoveBtn.TabStop = false;
			this.RemoveBtn.Text = "Remove";
			this.RemoveBtn.Click += new System.EventHandler(this.RemoveBtn_Click);
			// 
			// NameClmnHdr
			// 
			this.NameClmnHdr.Text = "Name";
			this.NameClmnHdr.Width = 153;
			// 
			// ValueClmHdr
			// 
			this.ValueClmHdr.Text = "Value";
			this.ValueClmHdr.Width = 181;
			// 
			// BookForm
			// 
			this.AcceptButton = this.OkBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(410, 328);
			this.Controls.Add(this.RemoveBtn);
			this.Controls.Add(this.AddBtn);
			this.Controls.Add(this.DynPropListView);
			this.Controls.Add(this.ReleasedChkBx);
			this.Controls.Add(this.GenderCmbBx);
			this.Controls.Add(this.GenderLbl);
			this.Controls.Add(this.ReleasedDateTimePckr);
			this.Controls.Add(this.ReleaseDateLbl);
			this.Controls.Add(this.AuthorTxtBx);
			this.Controls.Add(this.AuthorLbl);
			this.Controls.Add(this.TitleTxtBx);
			this.Controls.Add(this.TitleLbl);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OkBtn);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "BookForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "####";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.BookForm_Closing);
			this.ResumeLayout(false);

		}
		
		
		private void SetupForm()
		{
			if (_Mode == DlgMode.New)
                this.Text  = "New book";
			else
                this.Text = "Change book";
			
			// These defaults are set first and then overridden by PopulateControls. The date is
			// overridden only for released books, so an unreleased book shows today's date in a
			// disabled picker.
			GenderCmbBx.SelectedIndex  = 0;
			ReleasedDateTimePckr.Value = DateTime.Now;
			
			PopulateControls();
		}
		
		private void PopulateControls()
		{
			TitleTxtBx.Text  = _Book.Title;
			AuthorTxtBx.Text = _Book.Author;
			
			// The combo items are ordered "Male", "Female". Female maps to index 1 and every other
			// value falls back to index 0.
			if (_Book.Gender == Gender.Female)
				GenderCmbBx.SelectedIndex = 1; 
			else 
				GenderCmbBx.SelectedIndex = 0;
			
			ReleasedChkBx.Checked = _Book.Released;
			if (_Book.Released)
				ReleasedDateTimePckr.Value = _Book.Releasedate;
			
			
			
			UpdateDynPropsListView();
			UpdateControls();
		}

		private void BookForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing fires however the form closes, but only an OK result is checked. If
			// PopulateObject returns false, the close is cancelled and the dialog stays open.
			if (this.DialogResult == DialogResult.OK)
				e.Cancel = !PopulateObject();
		}
		
		
		/// <summary>
		/// The title is checked before the author, and the first empty field shows an error and
		/// gets focus. Because only Length is tested, a value of only spaces passes.
		/// </summary>
		private bool PopulateObject(){
			if (TitleTxtBx.Text.Length == 0)
			{
				MessageBox.Show("Please compile the title of the book!","Error",MessageBoxButtons.OK, MessageBoxIcon.Error);
				TitleTxtBx.Focus();
				return false;
			}
			
			if (AuthorTxtBx.Text.Length == 0)
			{
				MessageBox.Show("Please compile the author of the book!","Error",MessageBoxButtons.OK, MessageBoxIcon.Error);
				AuthorTxtBx.Focus();
				return false;
			}
			
			
			
						
			_Book.Author = AuthorTxtBx.Text; 
			_Book.Title = TitleTxtBx.Text;
			
			if (GenderCmbBx.SelectedIndex == 0)
				_Book.Gender = Gender.Male;
			else
				_Book.Gender = Gender.Female;
			
			_Book.Released = ReleasedChkBx.Checked;
			// Only the date part of the picker is stored. An unreleased book gets
			// DateTime.MinValue, the same value a new Book starts with.
			if (_Book.Released)
				_Book.Releasedate = ReleasedDateTimePckr.Value.Date;
			else
				_Book.Releasedate = DateTime.MinValue;
			
			_Book.DynamicPropertiesManager = _DynPropMan;
			
			return true;
		}

		private void ReleasedChkBx_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}
		
		/// <summary>
		/// This is called on checkbox changes, on list selection changes and after the form is
		/// filled. The date picker is active only while Released is ticked, and Remove only while a
		/// row is selected.
		/// </summary>
		private void UpdateControls(){
			ReleasedDateTimePckr.Enabled = ReleasedChkBx.Checked;
			
			RemoveBtn.Enabled = DynPropListView.SelectedItems.Count > 0;
		}

		private void AddBtn_Click(object sender, System.EventArgs e)
		{
			DynamicPropertyForm dlg = new DynamicPropertyForm();
			if (DialogResult.OK == dlg.ShowDialog(this))
			{
				// The dialog may return a type, a property, both or neither. Each non-null result
				// is added, the type before the property.
				if (dlg.DynamicType != null)
					_DynPropMan.AddDynamicType(dlg.DynamicType);
				if (dlg.DynamicProperty != null)
					_DynPropMan.AddDynamicProperty(dlg.DynamicProperty);
				
				UpdateDynPropsListView();
			}
			// The dialog is disposed whether it returned OK or not.
			dlg.Dispose();
		}
		
		private void UpdateDynPropsListView(){	
			// The list is rebuilt from scratch, one row per property: its name in the first column
			// and its value string in the second.
			DynPropListView.Items.Clear();
			ListViewItem item;
			foreach(DynamicProperty dynProp in _DynPropMan.GetDynamicProperties())
			{
				item = new ListViewItem();
				item.Text = dynProp.PropertyName;
				item.SubItems.Add(dynProp.PropertyValueAsString());
				
				DynPropListView.Items.Add(item);
			}
		}

		private void RemoveBtn_Click(object sender, System.EventArgs e)
		{
			if (DynPropListView.SelectedItems.Count > 0)
			{
				// The property is found by the name in the selected row's first column. It is
				// fetched before removal so that its type can still be checked; if that type is a
				// dynamic type, the type is removed as well.
				DynamicProperty dynProp = _DynPropMan.GetDynamicProperty(DynPropListView.SelectedItems[0].Text);
				_DynPropMan.RemoveDynamicProperty(DynPropListView.SelectedItems[0].Text);
				if (dynProp.TypeIsDynamicType())
					_DynPropMan.RemoveDynamicType((DynamicType)dynProp.PropertyType);
				
				UpdateDynPropsListView();
			}
		}

		private void DynPropListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateControls();
		}
	}
}
