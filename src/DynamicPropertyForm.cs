/*
 * A modal dialog that collects a name and one typed value, then builds an OPF.DynamicProperty that
 * the caller reads through the two read-only properties. On the Income tab it also builds an
 * OPF.DynamicType. The value used depends only on which tab is selected when the dialog closes.
 * The result is built solely in the Closing handler, and only when the dialog closes with OK. That
 * handler cancels the close, keeping the dialog open, when the name is blank or the number text
 * fails to parse.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Introduction
{
	public class DynamicPropertyForm : System.Windows.Forms.Form
	{
		#region fields

		private System.Windows.Forms.Button OKBtn;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.TabControl TabControl;
		private System.Windows.Forms.TabPage StringTabPage;
		private System.Windows.Forms.TabPage DateTimeTabPage;
		private System.Windows.Forms.TabPage NumberTabPage;
		private System.Windows.Forms.Label DescrLabel;
		private System.Windows.Forms.Label NameLabel;
		private System.Windows.Forms.TextBox NameTextBox;
		private System.Windows.Forms.TextBox StringTextBox;
		private System.Windows.Forms.TextBox NumberTextBox;
		private System.Windows.Forms.DateTimePicker DateTimeDateTimePicker;
		private System.Windows.Forms.TabPage IncomeTabPage;
		private System.Windows.Forms.RadioButton LowerThenRadioBtn;
		private System.Windows.Forms.RadioButton LowerThen1RadioBtn;
		private System.Windows.Forms.RadioButton OverThenRadioBtn;
		/// <summary>
		/// Holds the dialog's result; it is assigned only in the Closing handler during an OK close
		/// and stays null until then.
		/// </summary>
		private OPF.DynamicProperty _DynProp=null;
		/// <summary>
		/// Assigned only when the Income tab is selected at OK; otherwise it keeps its previous
		/// value, initially null.
		/// </summary>
		private OPF.DynamicType _DynType = null;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region constructor & dispose

		public DynamicPropertyForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.OKBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.TabControl = new System.Windows.Forms.TabControl();
			this.StringTabPage = new System.Windows.Forms.TabPage();
			this.StringTextBox = new System.Windows.Forms.TextBox();
			this.DateTimeTabPage = new System.Windows.Forms.TabPage();
			this.DateTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
			this.NumberTabPage = new System.Windows.Forms.TabPage();
			this.NumberTextBox = new System.Windows.Forms.TextBox();
			this.IncomeTabPage = new System.Windows.Forms.TabPage();
			this.OverThenRadioBtn = new System.Windows.Forms.RadioButton();
			this.LowerThen1RadioBtn = new System.Windows.Forms.RadioButton();
			this.LowerThenRadioBtn = new System.Windows.Forms.RadioButton();
			this.NameLabel = new System.Windows.Forms.Label();
			this.NameTextBox = new System.Windows.Forms.TextBox();
			this.DescrLabel = new System.Windows.Forms.Label();
			this.TabControl.SuspendLayout();
			this.StringTabPage.SuspendLayout();
			this.DateTimeTabPage.SuspendLayout();
			this.NumberTabPage.SuspendLayout();
			this.IncomeTabPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// OKBtn
			// 
			this.OKBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.OKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OKBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.OKBtn.Location = new System.Drawing.Point(168, 216);
			this.OKBtn.Name = "OKBtn";
			this.OKBtn.Size = new System.Drawing.Size(104, 32);
			this.OKBtn.TabIndex = 5;
			this.OKBtn.Text = "OK";
			// 
			// CancelBtn
			// 
			this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.CancelBtn.Location = new System.Drawing.Point(280, 216);
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.Size = new System.Drawing.Size(104, 32);
			this.CancelBtn.TabIndex = 6;
			this.CancelBtn.Text = "Cancel";
			// 
			// TabControl
			// 
			this.TabControl.Controls.Add(this.StringTabPage);
			this.TabControl.Controls.Add(this.DateTimeTabPage);
			this.TabControl.Controls.Add(this.NumberTabPage);
			this.TabControl.Controls.Add(this.IncomeTabPage);
			this.TabControl.Location = new System.Drawing.Point(8, 104);
			this.TabControl.Name = "TabControl";
			this.TabControl.SelectedIndex = 0;
			this.TabControl.Size = new System.Drawing.Size(376, 104);
			this.TabControl.TabIndex = 1;
			// 
			// StringTabPage
			// 
			this.StringTabPage.Controls.Add(this.StringTextBox);
			this.StringTabPage.Location = new System.Drawing.Point(4, 22);
			this.StringTabPage.Name = "StringTabPage";
			this.StringTabPage.Size = new System.Drawing.Size(368, 78);
			this.StringTabPage.TabIndex = 0;
			this.StringTabPage.Text = "String";
			// 
			// StringTextBox
			// 
			this.StringTextBox.Location = new System.Drawing.Point(8, 13);
			this.StringTextBox.Name = "StringTextBox";
			this.StringTextBox.Size = new System.Drawing.Size(352, 21);
			this.StringTextBox.TabIndex = 2;
			this.StringTextBox.Text = "";
			// 
			// DateTimeTabPage
			// 
			this.DateTimeTabPage.Controls.Add(this.DateTimeDateTimePicker);
			this.DateTimeTabPage.Location = new System.Drawing.Point(4, 22);
			this.DateTimeTabPage.Name = "DateTimeTabPage";
			this.DateTimeTabPage.Size = new System.Drawing.Size(368, 78);
			this.DateTimeTabPage.TabIndex = 1;
			this.DateTimeTabPage.Text = "DateTime";
			// 
			// DateTimeDateTimePicker
			// 
			this.DateTimeDateTimePicker.Location = new System.Drawing.Point(8, 13);
			this.DateTimeDateTimePicker.Name = "DateTimeDateTimePicker";
			this.DateTimeDateTimePicker.Size = new System.Drawing.Size(352, 21);
			this.DateTimeDateTimePicker.TabIndex = 3;
			// 
			// NumberTabPage
			// 
			this.NumberTabPage.Controls.Add(this.NumberTextBox);
			this.NumberTabPage.Location = new System.Drawing.Point(4, 22);
			this.NumberTabPage.Name = "NumberTabPage";
			this.NumberTabPage.Size = new System.Drawing.Size(368, 78);
			this.NumberTabPage.TabIndex = 2;
			this.NumberTabPage.Text = "Number";
			// 
			// NumberTextBox
			// 
			this.NumberTextBox.Location = new System.Drawing.Point(8, 13);
			this.NumberTextBox.Name = "NumberTextBox";
			this.NumberTextBox.Size = new System.Drawing.Size(352, 21);
			this.NumberTextBox.TabIndex = 4;
			this.NumberTextBox.Text = "";
			// 
			// IncomeTabPage
			// 
			this.IncomeTabPage.Controls.Add(this.OverThenRadioBtn);
			this.IncomeTabPage.Controls.Add(this.LowerThen1RadioBtn);
			this.IncomeTabPage.Controls.Add(this.LowerThenRadioBtn);
			this.IncomeTabPage.Location = new System.Drawing.Point(4, 22);
			this.IncomeTabPage.Name = "IncomeTabPage";
			this.IncomeTabPage.Size = new System.Drawing.Size(368, 78);
			this.IncomeTabPage.TabIndex = 3;
			this.IncomeTabPage.Text = "Income";
			// 
			// OverThenRadioBtn
			// 
			this.OverThenRadioBtn.Location = new System.Drawing.Point(16, 56);
			this.OverThenRadioBtn.Name = "OverThenRadioBtn";
			this.OverThenRadioBtn.Size = new System.Drawing.Size(224, 16);
			this.OverThenRadioBtn.TabIndex = 2;
			this.OverThenRadioBtn.Text = "Over 100.000";
			// 
			// LowerThen1RadioBtn
			// 
			this.LowerThen1RadioBtn.Location = new System.Drawing.Point(16, 32);
			this.LowerThen1RadioBtn.Name = "LowerThen1RadioBtn";
			this.LowerThen1RadioBtn.Size = new System.Drawing.Size(224, 16);
			this.LowerThen1RadioBtn.TabIndex = 1;
			this.LowerThen1RadioBtn.Text = "Lower then 100.000";
			// 
			// LowerThenRadioBtn
			// 
			this.LowerThenRadioBtn.Checked = true;
			this.LowerThenRadioBtn.Location = new System.Drawing.Point(16, 8);
			this.LowerThenRadioBtn.Name = "LowerThenRadioBtn";
			this.LowerThenRadioBtn.Size = new System.Drawing.Size(224, 16);
			this.LowerThenRadioBtn.TabIndex = 0;
			this.LowerThenRadioBtn.TabStop = true;
			this.LowerThenRadioBtn.Text = "Lower then 10.000 ";
			// 
			// NameLabel
			// 
			this.NameLabel.AutoSize = true;
			this.NameLabel.Location = new System.Drawing.Point(16, 72);
			this.NameLabel.Name = "NameLabel";
			this.NameLabel.Size = new System.Drawing.Size(37, 17);
			this.NameLabel.TabIndex = 13;
			this.NameLabel.Text = "Name:";
			// 
			// NameTextBox
			// 
			this.NameTextBox.Location = new System.Drawing.Point(64, 72);
			this.NameTextBox.Name = "NameTextBox";
			this.NameTextBox.Size = new System.Drawing.Size(304, 21);
			this.NameTextBox.TabIndex = 0;
			this.NameTextBox.Text = "";
			// 
			// DescrLabel
			// 
			this.DescrLabel.Location = new System.Drawing.Point(8, 16);
			this.DescrLabel.Name = "DescrLabel";
			this.DescrLabel.Size = new System.Drawing.Size(376, 40);
			this.DescrLabel.TabIndex = 15;
			this.DescrLabel.Text = "Enter the name of the dynamic value. After that click to the type of value that y" +
				"ou want enter and enter the value:";
			// 
			// DynamicPropertyForm
			// 
			this.AcceptButton = this.OKBtn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(394, 256);
			this.Controls.Add(this.DescrLabel);
			this.Controls.Add(this.NameTextBox);
			this.Controls.Add(this.NameLabel);
			this.Controls.Add(this.TabControl);
			this.Controls.Add(this.OKBtn);
			this.Controls.Add(this.CancelBtn);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DynamicPropertyForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DynamicPropertyForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DynamicPropertyForm_Closing);
			this.TabControl.ResumeLayout(false);
			this.StringTabPage.ResumeLayout(false);
			this.DateTimeTabPage.ResumeLayout(false);
			this.NumberTabPage.ResumeLayout(false);
			this.IncomeTabPage.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region EventHandler

		private void DynamicPropertyForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// DialogResult is OK only when closing through OKBtn or Enter (the AcceptButton), so
			// closing any other way skips validation and creates nothing.
			if(this.DialogResult == DialogResult.OK)
				if(NameTextBox.Text.Trim().Length==0)
				{
					// Cancelling the close keeps the dialog open so the user can supply a name.
					e.Cancel=true;
					MessageBox.Show("Enter a name for the dynamic value!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					NameTextBox.Focus();
				}
				else if(TabControl.SelectedTab == StringTabPage)
				{
					_DynProp = new OPF.DynamicProperty(NameTextBox.Text, OPF.SupportedTypes.String);
					_DynProp.PropertyValue=StringTextBox.Text;
				}
				else if(TabControl.SelectedTab == DateTimeTabPage)
				{
					_DynProp = new OPF.DynamicProperty(NameTextBox.Text, OPF.SupportedTypes.DateTime);
					// Taking .Date drops the time part, so a picked value of 14:30 is stored as
					// midnight of that same day.
					_DynProp.PropertyValue=DateTimeDateTimePicker.Value.Date;
				}
				else if(TabControl.SelectedTab == NumberTabPage)
				{
					try
					{
						_DynProp = new OPF.DynamicProperty(NameTextBox.Text, OPF.SupportedTypes.Int);
						// Int32.Parse throws on empty text, non-digit text or values outside the
						// Int32 range such as "3000000000", and the catch below cancels the close.
						_DynProp.PropertyValue=System.Int32.Parse(NumberTextBox.Text);
					}
					catch
					{
						e.Cancel=true;
						MessageBox.Show("The value entered is not a valid number!","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
					}
				}
				else if(TabControl.SelectedTab == IncomeTabPage)
				{
					// A fresh type is built on each OK close; its keys "1" to "3" are the stored
					// values and follow the top-to-bottom order of the radio buttons.
					_DynType = new OPF.DynamicType("IncomeType");
					
					_DynType.AddTypeValue("1","lower then 10.000");
					_DynType.AddTypeValue("2","lower then 100.000");
					_DynType.AddTypeValue("3","more then 100.000");
					
					// Unlike the other tabs, this property is typed by the custom DynamicType
					// instead of one of the SupportedTypes.
					_DynProp = new OPF.DynamicProperty(NameTextBox.Text,_DynType);

					if(LowerThenRadioBtn.Checked)
						_DynProp.PropertyValue="1";
					else if(LowerThen1RadioBtn.Checked)
						_DynProp.PropertyValue="2";
					else if(OverThenRadioBtn.Checked)
						_DynProp.PropertyValue="3";
					else
						_DynProp.PropertyValue="1"; //default
				}
		}
		#endregion
		#region properties
		/// <summary>
		/// Meant to be read after ShowDialog returns OK, since the property is only built during an
		/// OK close.
		/// </summary>
		public OPF.DynamicProperty DynamicProperty
		{
			get{return _DynProp;}
		}
		public OPF.DynamicType DynamicType
		{
			get{return _DynType;}
		}
		#endregion
	}
}
