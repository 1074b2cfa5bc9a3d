// Stand-in for the OPF persistence framework that the program uses, which is not in this
// repository: only the members that src/ calls, doing their work on an SQLite database.
using System;
using System.Collections;

namespace OPF
{
	/// <summary>
	/// Holds the object broker that the whole program works through.
	/// </summary>
	public class Main
	{
		public static OPF.ObjectBroker.SingleInProcessObjectBroker ObjectBroker = null;
	}

	/// <summary>
	/// Values of the :Name parameters of a command, by name.
	/// </summary>
	public class ParameterCollection : Hashtable
	{
		public ParameterCollection()
		{
		}

		public ParameterCollection(string Name, object Value)
		{
			this[Name] = Value;
		}
	}

	public enum PersistentFlags
	{
	}

	/// <summary>
	/// Base of every object that is stored in a row, with its ID and dynamic properties.
	/// </summary>
	public class Persistent
	{
		private DynamicPropertiesManager _DynamicPropertiesManager = new DynamicPropertiesManager();
		internal object _ID = null;
		internal bool _Assigned = false;

		public Persistent()
		{
		}

		public Persistent(PersistentFlags PersistentFlags)
		{
		}

		public Persistent(PersistentFlags PersistentFlags, string XmlDefinition)
		{
		}

		public Persistent(string XmlDefinition)
		{
		}

		/// <summary>
		/// True once the object has been loaded from or saved to the database.
		/// </summary>
		public bool IsAssigned()
		{
			return _Assigned;
		}

		public DynamicPropertiesManager DynamicPropertiesManager
		{
			get { return _DynamicPropertiesManager; }
			set { _DynamicPropertiesManager = value; }
		}
	}
}

namespace OPF.Attributes
{
	/// <summary>
	/// The table a class is stored in.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class MapClassAttribute : Attribute
	{
		public MapClassAttribute(string TableName)
		{
		}
	}

	/// <summary>
	/// The column a property is loaded from.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class MapFieldAttribute : Attribute
	{
		internal string _FieldName;

		public MapFieldAttribute(string FieldName)
		{
			_FieldName = FieldName;
		}
	}

	/// <summary>
	/// A string property that must not be empty when the object is saved.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class MandatoryAttribute : Attribute
	{
	}

	/// <summary>
	/// A property that has no column.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class NotPersistentAttribute : Attribute
	{
	}
}
