using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Introduction.Tests
{
	/// <summary>
	/// Starts the program as Global does, on a database made from db/database.sql in a temporary
	/// folder, and answers its dialogs and message boxes the way a user would.
	/// </summary>
	public class Driver : IDisposable
	{
		public string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		public MainForm Form = null;
		/// <summary>
		/// The text of each message box, in the order they were answered.
		/// </summary>
		public ArrayList Messages = new ArrayList();
		private ArrayList _Answers = new ArrayList();
		private Timer _Timer = null;
		private int _Waited = 0;

		public Driver()
		{
			Directory.CreateDirectory(Path.Combine(Folder, "bin"));
			Directory.CreateDirectory(Path.Combine(Folder, "db"));
			Environment.CurrentDirectory = Path.Combine(Folder, "bin");
			StartTimer();
		}

		/// <summary>
		/// A timer does not tick while its own Tick runs, so each answer goes on with a new one
		/// that can answer the dialogs the answer opens.
		/// </summary>
		private void StartTimer()
		{
			if (_Timer != null)
				_Timer.Stop();
			_Timer = new Timer();
			_Timer.Interval = 50;
			_Timer.Tick += new EventHandler(Timer_Tick);
			_Timer.Start();
		}

		/// <summary>
		/// Makes the database and runs Global's initialisation; the main form is shown when it
		/// succeeds.
		/// </summary>
		public bool Start(bool WithDatabase)
		{
			if (WithDatabase)
				Sql(File.ReadAllText(Path.Combine(Path.GetDirectoryName(new Uri(typeof(Driver).Assembly.CodeBase).LocalPath), "database.sql")));
			bool vStarted = (bool)typeof(Global).GetMethod("InitOPF", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
			if (vStarted)
			{
				Form = new MainForm();
				Form.Show();
			}
			return vStarted;
		}

		/// <summary>
		/// Runs SQL on the database file through a connection of its own, as another program.
		/// </summary>
		public object Sql(string Sql)
		{
			using (SqliteConnection vConnection = new SqliteConnection("Data Source=" + Path.Combine(Folder, "db/database.mdb")))
			{
				vConnection.Open();
				using (SqliteCommand vCommand = new SqliteCommand(Sql, vConnection))
					return vCommand.ExecuteScalar();
			}
		}

		/// <summary>
		/// Answers the next dialog titled Title: each action sets a control ("Name=Value"), notes
		/// what a control shows in Messages ("?Name") or presses a button by its name or text.
		/// </summary>
		public void Answer(string Title, params string[] Actions)
		{
			string[] vAnswer = new string[Actions.Length + 1];
			vAnswer[0] = Title;
			Actions.CopyTo(vAnswer, 1);
			_Answers.Add(vAnswer);
		}

		public Control Find(Form Form, string Name)
		{
			Control[] vFound = Form.Controls.Find(Name, true);
			if (vFound.Length > 0)
				return vFound[0];
			foreach (Control vControl in Form.Controls)
				if (vControl is Button && vControl.Text == Name)
					return vControl;
			return null;
		}

		public void Click(string Name)
		{
			((Button)Find(Form, Name)).PerformClick();
		}

		public void Set(Form Form, string Name, string Value)
		{
			Control vControl = Find(Form, Name);
			if (vControl is ListView)
				((ListView)vControl).Items[int.Parse(Value)].Selected = true;
			else if (vControl is ComboBox)
				((ComboBox)vControl).SelectedIndex = int.Parse(Value);
			else if (vControl is TabControl)
				((TabControl)vControl).SelectedIndex = int.Parse(Value);
			else if (vControl is CheckBox)
				((CheckBox)vControl).Checked = bool.Parse(Value);
			else if (vControl is RadioButton)
				((RadioButton)vControl).Checked = bool.Parse(Value);
			else if (vControl is DateTimePicker)
				((DateTimePicker)vControl).Value = DateTime.Parse(Value);
			else
				vControl.Text = Value;
		}

		/// <summary>
		/// What a user reads in a control: the rows of a list view, each as its texts joined by
		/// " | ", whether a check box is checked, the date of a picker, or the text.
		/// </summary>
		public string Value(Form Form, string Name)
		{
			Control vControl = Find(Form, Name);
			if (vControl is CheckBox)
				return ((CheckBox)vControl).Checked.ToString();
			if (vControl is DateTimePicker)
				return ((DateTimePicker)vControl).Value.ToShortDateString();
			if (!(vControl is ListView))
				return vControl.Text;
			ArrayList vRows = new ArrayList();
			foreach (ListViewItem vItem in ((ListView)vControl).Items)
			{
				string vRow = vItem.Text;
				for (int i = 1; i < vItem.SubItems.Count; i++)
					vRow += " | " + vItem.SubItems[i].Text;
				vRows.Add(vRow);
			}
			return String.Join(", ", (string[])vRows.ToArray(typeof(string)));
		}

		/// <summary>
		/// The titles of the books in the database, in alphabetical order.
		/// </summary>
		public string Titles()
		{
			return Convert.ToString(Sql("select group_concat(Title, ', ') from (select Title from Books order by Title)"));
		}

		/// <summary>
		/// Acts on the newest open form when the next answer is for it. A form that no answer
		/// fits for five seconds is closed and noted in Messages, so a test fails and does not hang.
		/// </summary>
		private void Timer_Tick(object sender, EventArgs e)
		{
			if (Application.OpenForms.Count == 0 || Application.OpenForms[Application.OpenForms.Count - 1] == Form)
				return;
			Form vForm = Application.OpenForms[Application.OpenForms.Count - 1];
			if (_Answers.Count == 0 || ((string[])_Answers[0])[0] != vForm.Text)
			{
				if (++_Waited > 100)
				{
					Messages.Add("Unanswered: " + vForm.Text);
					vForm.Close();
				}
				return;
			}
			_Waited = 0;
			string[] vAnswer = (string[])_Answers[0];
			_Answers.RemoveAt(0);
			StartTimer();
			FieldInfo vText = vForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (vText != null)
				Messages.Add(vText.GetValue(vForm));
			try
			{
				for (int i = 1; i < vAnswer.Length; i++)
				{
					int vPos = vAnswer[i].IndexOf('=');
					if (vAnswer[i].StartsWith("?"))
						Messages.Add(Value(vForm, vAnswer[i].Substring(1)));
					else if (vPos > 0)
						Set(vForm, vAnswer[i].Substring(0, vPos), vAnswer[i].Substring(vPos + 1));
					else
						((Button)Find(vForm, vAnswer[i])).PerformClick();
				}
			}
			catch (Exception ex)
			{
				Messages.Add(ex.ToString());
				vForm.Close();
			}
		}

		public void Dispose()
		{
			if (Form != null && !Form.IsDisposed)
				Form.Close();
			_Timer.Stop();
			Directory.Delete(Folder, true);
			Assert.Empty(_Answers);
		}
	}
}
