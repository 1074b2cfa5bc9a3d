// Stand-in for the OPF persistence framework that the program uses, which is not in this
// repository: data managers hold the SQL of a type and move objects to and from rows.
using System;
using System.Collections;
using System.Reflection;
using OPF.Attributes;

namespace OPF.DataManager
{
	public enum DMOperations
	{
		Delete,
		Load,
		Insert,
		Update
	}

	public abstract class PersistentSqlDataManager
	{
		private Type _ConnectedObjectType;
		private Hashtable _Commands = new Hashtable();

		public PersistentSqlDataManager(Type ConnectedObjectType)
		{
			_ConnectedObjectType = ConnectedObjectType;
			SetCommands();
		}

		protected abstract void SetCommands();

		protected void SetCommand(DMOperations Operation, string Command)
		{
			_Commands[Operation] = Command;
		}

		/// <summary>
		/// A new object from a row: each column goes to the property whose MapField names it,
		/// ID and Dyn_Props to the base.
		/// </summary>
		internal Persistent Load(Hashtable Row)
		{
			Persistent vPersistent = (Persistent)Activator.CreateInstance(_ConnectedObjectType);
			foreach (PropertyInfo vProperty in _ConnectedObjectType.GetProperties())
			{
				MapFieldAttribute vMapField = (MapFieldAttribute)Attribute.GetCustomAttribute(vProperty, typeof(MapFieldAttribute));
				if (vMapField == null || Row[vMapField._FieldName] == null || Row[vMapField._FieldName] is DBNull)
					continue;
				object vValue = Row[vMapField._FieldName];
				if (vProperty.PropertyType.IsEnum)
					vValue = Enum.ToObject(vProperty.PropertyType, vValue);
				else
					vValue = Convert.ChangeType(vValue, vProperty.PropertyType);
				vProperty.SetValue(vPersistent, vValue, null);
			}
			vPersistent._ID = Row["ID"];
			vPersistent.DynamicPropertiesManager.FromXml(Row["Dyn_Props"] as string);
			vPersistent._Assigned = true;
			return vPersistent;
		}

		/// <summary>
		/// Inserts an object not yet stored, with a new ID, and updates a stored one. The
		/// parameters are the mapped properties by their own names, ID and Dyn_Props.
		/// </summary>
		internal void Save(Persistent Persistent)
		{
			ParameterCollection vParameters = new ParameterCollection();
			foreach (PropertyInfo vProperty in _ConnectedObjectType.GetProperties())
			{
				if (!vProperty.IsDefined(typeof(MapFieldAttribute), true))
					continue;
				object vValue = vProperty.GetValue(Persistent, null);
				if (vProperty.IsDefined(typeof(MandatoryAttribute), true) && "".Equals(vValue))
					throw new Exception("The mandatory property " + vProperty.Name + " is empty.");
				vParameters[vProperty.Name] = vValue;
			}
			DMOperations vOperation = DMOperations.Update;
			if (!Persistent.IsAssigned())
			{
				vOperation = DMOperations.Insert;
				Persistent._ID = Guid.NewGuid().ToString();
			}
			vParameters["ID"] = Persistent._ID;
			vParameters["Dyn_Props"] = Persistent.DynamicPropertiesManager.ToXml();
			Main.ObjectBroker.DefaultStorage.ExecuteNonQuery((string)_Commands[vOperation], vParameters);
			Persistent._Assigned = true;
		}

		internal void Delete(Persistent Persistent)
		{
			Main.ObjectBroker.DefaultStorage.ExecuteNonQuery((string)_Commands[DMOperations.Delete], new ParameterCollection("ID", Persistent._ID));
		}
	}

	public abstract class CollectionSqlDataManager
	{
		/// <summary>
		/// The SQL of each collection by its name.
		/// </summary>
		internal Hashtable _Collections = new Hashtable();
		internal Type _PersistentType = null;

		public CollectionSqlDataManager()
		{
			DefineCollections();
		}

		protected abstract void DefineCollections();

		protected void DefineCollection(string Name, string Command)
		{
			_Collections[Name] = Command;
		}
	}
}
