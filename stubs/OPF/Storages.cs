// Stand-in for the OPF persistence framework that the program uses, which is not in this
// repository: the storage opens the file named in an OLE DB connection string as an SQLite
// database, since the Jet engine is not to be had here.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace OPF.Storages
{
	public enum StorageCommandType
	{
		ExecuteScalar
	}

	/// <summary>
	/// A query that callers run by its name through the object broker.
	/// </summary>
	public class StorageCommand
	{
		private string _Name;
		private StorageCommandType _StorageCommandType = StorageCommandType.ExecuteScalar;
		private string _Command = "";

		public StorageCommand(string Name)
		{
			_Name = Name;
		}

		public string Name
		{
			get { return _Name; }
		}

		public StorageCommandType StorageCommandType
		{
			get { return _StorageCommandType; }
			set { _StorageCommandType = value; }
		}

		public string Command
		{
			get { return _Command; }
			set { _Command = value; }
		}
	}

	public class OleDbStorage
	{
		private SqliteConnection _Connection = null;
		private SqliteTransaction _Transaction = null;

		/// <summary>
		/// Opens the Data Source of the connection string; the Provider is not used. Backslashes
		/// are folder separators and a relative path starts at the working directory.
		/// </summary>
		public void Connect(string ConnectionString)
		{
			string vPath = null;
			foreach (string vPart in ConnectionString.Split(';'))
			{
				int vPos = vPart.IndexOf('=');
				if (vPos > 0 && String.Compare(vPart.Substring(0, vPos).Trim(), "Data Source", true) == 0)
					vPath = vPart.Substring(vPos + 1).Trim().Replace('\\', Path.DirectorySeparatorChar);
			}
			if (!File.Exists(vPath))
				throw new FileNotFoundException("The database file does not exist.", vPath);
			// Like Jet, a file that another program holds locked fails a command within a second,
			// not after SQLite's default of thirty.
			_Connection = new SqliteConnection("Data Source=" + vPath + ";Default Timeout=1");
			_Connection.Open();
		}

		internal void StartTransaction()
		{
			_Transaction = _Connection.BeginTransaction();
		}

		internal void Commit()
		{
			_Transaction.Commit();
			_Transaction = null;
		}

		internal void Rollback()
		{
			if (_Transaction == null)
				return;
			_Transaction.Rollback();
			_Transaction = null;
		}

		/// <summary>
		/// Binds each :Name of the SQL to the parameter of that name; an enum goes in as its number.
		/// </summary>
		private SqliteCommand CreateCommand(string Sql, ParameterCollection Parameters)
		{
			SqliteCommand vCommand = new SqliteCommand(Sql, _Connection, _Transaction);
			foreach (Match vMatch in Regex.Matches(Sql, @":(\w+)"))
			{
				object vValue = Parameters[vMatch.Groups[1].Value];
				if (vValue is Enum)
					vValue = Convert.ToInt32(vValue);
				vCommand.Parameters.Add(new SqliteParameter(vMatch.Value, vValue));
			}
			return vCommand;
		}

		internal int ExecuteNonQuery(string Sql, ParameterCollection Parameters)
		{
			using (SqliteCommand vCommand = CreateCommand(Sql, Parameters))
				return vCommand.ExecuteNonQuery();
		}

		internal object ExecuteScalar(string Sql, ParameterCollection Parameters)
		{
			using (SqliteCommand vCommand = CreateCommand(Sql, Parameters))
				return vCommand.ExecuteScalar();
		}

		/// <summary>
		/// Each row as a Hashtable of its values by column name.
		/// </summary>
		internal ArrayList ExecuteQuery(string Sql, ParameterCollection Parameters)
		{
			ArrayList vRows = new ArrayList();
			using (SqliteCommand vCommand = CreateCommand(Sql, Parameters))
			using (IDataReader vReader = vCommand.ExecuteReader())
				while (vReader.Read())
				{
					Hashtable vRow = new Hashtable();
					for (int i = 0; i < vReader.FieldCount; i++)
						vRow[vReader.GetName(i)] = vReader.GetValue(i);
					vRows.Add(vRow);
				}
			return vRows;
		}
	}
}
