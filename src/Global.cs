/*
 * Serves as the entry point and sets up the OPF persistence layer before any UI appears. It
 * creates one in-process object broker, attaches an OLE DB storage as its default and connects it.
 * It then registers the Book persistent and collection mappings and a named scalar command.
 * MainForm runs only if the connection succeeds; otherwise an error box is shown and Main returns.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace Introduction
{
	public class Global
	{
		private static OPF.ObjectBroker.SingleInProcessObjectBroker _ObjectBroker = null;
		private static OPF.Storages.OleDbStorage _Storage = null;

		[STAThread]
		static void Main() 
		{
			if(InitOPF())
			{
				// The handler shows the exception message and stack trace, then exits the whole
				// application instead of letting it continue.
				Application.ThreadException+=new ThreadExceptionEventHandler(Application_ThreadException);
				Application.EnableVisualStyles();
				Application.Run(new MainForm());
			}
		}
		static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			MessageBox.Show("Unhandled exception:\r\n" + e.Exception.Message + "\r\n" + e.Exception.StackTrace, "Unhandled exeption", MessageBoxButtons.OK, MessageBoxIcon.Error);

			Application.Exit();
		}

		/// <summary>
		/// Initializes all OPF .NET components needed by the application
		/// </summary>
		static bool InitOPF()
		{
			_ObjectBroker=new OPF.ObjectBroker.SingleInProcessObjectBroker();
			// The broker must be published on OPF.Main first, because the following lines reach it
			// through OPF.Main.ObjectBroker.
			OPF.Main.ObjectBroker = _ObjectBroker;

			//Initializes and Connects with OleDbStorage, setting it as default
			_Storage = new OPF.Storages.OleDbStorage();
			OPF.Main.ObjectBroker.DefaultStorage = _Storage;
			
			try
			{
				// The Data Source is a relative path, so the file it finds depends on the working
				// directory at start-up.
				OPF.Main.ObjectBroker.DefaultStorage.Connect(
					@"Provider=Microsoft.Jet.OLEDB.4.0;
					Data Source=..\db\database.mdb;");
				//Provider depends on the database type used
				//Data Source depends on database location
			}
			catch
			{
				MessageBox.Show("Not possible to find the database or to connect with the database! (Check Global.cs - line 88)","Error while connecting with database",MessageBoxButtons.OK,MessageBoxIcon.Error);
				return false;
			}
			
			// Registration runs only after a successful connect.
			RegisterPersistents();
			RegisterCollections();
			RegisterStorageCommands();

			return true;
		}

		private static void RegisterPersistents()
		{
			_ObjectBroker.RegisterPersistent(typeof(Introduction.bo.Book), typeof (Introduction.bo.BookDM));
		}

		private static void RegisterCollections()
		{
			_ObjectBroker.RegisterCollection(typeof(Introduction.bo.BookCollection), typeof(Introduction.bo.BookCollectionDM), typeof(Introduction.bo.Book));
		}
		private static void RegisterStorageCommands()
		{
			// Callers run it by the name "NumberOfBooks"; as an ExecuteScalar command it returns
			// the single row count of Books.
			OPF.Storages.StorageCommand aStorComm = new OPF.Storages.StorageCommand("NumberOfBooks");
			aStorComm.StorageCommandType = OPF.Storages.StorageCommandType.ExecuteScalar;
			aStorComm.Command="select count(*) from Books;";
			OPF.Main.ObjectBroker.RegisterStorageCommand(aStorComm);
		}
	}
}
