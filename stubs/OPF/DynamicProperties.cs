// Stand-in for the OPF persistence framework that the program uses, which is not in this
// repository: dynamic properties, kept with each object as XML text.
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace OPF
{
	public enum SupportedTypes
	{
		String,
		DateTime,
		Int
	}

	/// <summary>
	/// A type whose values are keys, each with the text that is shown for it.
	/// </summary>
	public class DynamicType
	{
		internal string _Name;
		internal Hashtable _Values = new Hashtable();

		public DynamicType(string Name)
		{
			_Name = Name;
		}

		public void AddTypeValue(string Key, string Text)
		{
			_Values[Key] = Text;
		}
	}

	public class DynamicProperty
	{
		private string _PropertyName;
		private object _PropertyType;
		private object _PropertyValue = null;

		public DynamicProperty(string PropertyName, SupportedTypes PropertyType)
		{
			_PropertyName = PropertyName;
			_PropertyType = PropertyType;
		}

		public DynamicProperty(string PropertyName, DynamicType PropertyType)
		{
			_PropertyName = PropertyName;
			_PropertyType = PropertyType;
		}

		public string PropertyName
		{
			get { return _PropertyName; }
		}

		/// <summary>
		/// A SupportedTypes value or a DynamicType.
		/// </summary>
		public object PropertyType
		{
			get { return _PropertyType; }
		}

		/// <summary>
		/// For a DynamicType, the key of one of its values.
		/// </summary>
		public object PropertyValue
		{
			get { return _PropertyValue; }
			set { _PropertyValue = value; }
		}

		public bool TypeIsDynamicType()
		{
			return _PropertyType is DynamicType;
		}

		public string PropertyValueAsString()
		{
			if (TypeIsDynamicType())
				return (string)((DynamicType)_PropertyType)._Values[_PropertyValue];
			if (_PropertyValue is DateTime)
				return ((DateTime)_PropertyValue).ToShortDateString();
			return Convert.ToString(_PropertyValue);
		}
	}

	/// <summary>
	/// The dynamic properties of one object, in the order they were added, and their types.
	/// </summary>
	public class DynamicPropertiesManager : ICloneable
	{
		private ArrayList _Properties = new ArrayList();
		private ArrayList _Types = new ArrayList();

		public void AddDynamicType(DynamicType Type)
		{
			_Types.Add(Type);
		}

		public void RemoveDynamicType(DynamicType Type)
		{
			_Types.Remove(Type);
		}

		/// <summary>
		/// A property under a name already there takes the place of the old one.
		/// </summary>
		public void AddDynamicProperty(DynamicProperty Property)
		{
			DynamicProperty vOld = GetDynamicProperty(Property.PropertyName);
			if (vOld == null)
				_Properties.Add(Property);
			else
				_Properties[_Properties.IndexOf(vOld)] = Property;
		}

		public ArrayList GetDynamicProperties()
		{
			return _Properties;
		}

		public DynamicProperty GetDynamicProperty(string PropertyName)
		{
			foreach (DynamicProperty vProperty in _Properties)
				if (vProperty.PropertyName == PropertyName)
					return vProperty;
			return null;
		}

		public void RemoveDynamicProperty(string PropertyName)
		{
			_Properties.Remove(GetDynamicProperty(PropertyName));
		}

		/// <summary>
		/// An independent copy, with properties and types of its own.
		/// </summary>
		public object Clone()
		{
			DynamicPropertiesManager vClone = new DynamicPropertiesManager();
			vClone.FromXml(ToXml());
			return vClone;
		}

		/// <summary>
		/// Each property with its value, and a DynamicType with all its values, so a property
		/// needs nothing else to be read back.
		/// </summary>
		internal string ToXml()
		{
			XmlDocument vDoc = new XmlDocument();
			vDoc.AppendChild(vDoc.CreateElement("DynamicProperties"));
			foreach (DynamicProperty vProperty in _Properties)
			{
				XmlElement vElement = vDoc.CreateElement("Property");
				vElement.SetAttribute("Name", vProperty.PropertyName);
				vElement.SetAttribute("Value", Convert.ToString(vProperty.PropertyValue, CultureInfo.InvariantCulture));
				if (vProperty.TypeIsDynamicType())
				{
					DynamicType vType = (DynamicType)vProperty.PropertyType;
					vElement.SetAttribute("DynamicType", vType._Name);
					foreach (DictionaryEntry vEntry in vType._Values)
					{
						XmlElement vValue = vDoc.CreateElement("TypeValue");
						vValue.SetAttribute("Key", (string)vEntry.Key);
						vValue.InnerText = (string)vEntry.Value;
						vElement.AppendChild(vValue);
					}
				}
				else
					vElement.SetAttribute("Type", vProperty.PropertyType.ToString());
				vDoc.DocumentElement.AppendChild(vElement);
			}
			return vDoc.OuterXml;
		}

		internal void FromXml(string Xml)
		{
			if (Xml == null || Xml.Length == 0)
				return;
			XmlDocument vDoc = new XmlDocument();
			vDoc.LoadXml(Xml);
			foreach (XmlElement vElement in vDoc.DocumentElement.ChildNodes)
			{
				DynamicProperty vProperty;
				string vValue = vElement.GetAttribute("Value");
				if (vElement.HasAttribute("DynamicType"))
				{
					DynamicType vType = new DynamicType(vElement.GetAttribute("DynamicType"));
					foreach (XmlElement vTypeValue in vElement.ChildNodes)
						vType.AddTypeValue(vTypeValue.GetAttribute("Key"), vTypeValue.InnerText);
					AddDynamicType(vType);
					vProperty = new DynamicProperty(vElement.GetAttribute("Name"), vType);
					vProperty.PropertyValue = vValue;
				}
				else
				{
					SupportedTypes vSupportedType = (SupportedTypes)Enum.Parse(typeof(SupportedTypes), vElement.GetAttribute("Type"));
					vProperty = new DynamicProperty(vElement.GetAttribute("Name"), vSupportedType);
					Type vValueType = typeof(int);
					if (vSupportedType != SupportedTypes.Int)
						vValueType = Type.GetType("System." + vSupportedType.ToString());
					vProperty.PropertyValue = Convert.ChangeType(vValue, vValueType, CultureInfo.InvariantCulture);
				}
				_Properties.Add(vProperty);
			}
		}
	}
}
