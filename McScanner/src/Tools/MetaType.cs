using System;
using System.Collections;
using System.Reflection;

namespace McScanner.Tools
{
	/// <summary>
	/// Контейнер свойств типа, помеченных атрибутом Stored
	/// см. класс Storage для получения деталей
	/// </summary>
	internal class MetaType
	{
		/// <summary>
		/// Caches the public instance properties marked Stored; built once per type through
		/// TypeUtils.FindMetaType.
		/// </summary>
		private Type descriptedType;
		private Hashtable properties;

		/// <summary>
		/// Конструктор для создания мета-типа по типу
		/// </summary>
		public MetaType(Type t)
		{
			properties = new Hashtable();
			descriptedType = t;
			FindAllProperties();
		}

		/// <summary>Описываемый тип</summary>
		public Type DescriptedType
		{
			get { return descriptedType; }
		}

		/// <summary>Свойства с атрибутом Stored</summary>
		public Hashtable Properties
		{
			get { return properties; }
		}

		/// <summary>
		/// Найти и кэшировать свойства помеченые как Stored
		/// </summary>
		private void FindAllProperties()
		{
			PropertyInfo[] pis = descriptedType.GetProperties(
				BindingFlags.Public | BindingFlags.Instance);


			foreach (PropertyInfo pi in pis)
			{
				StoredAttribute st = (StoredAttribute) Attribute.GetCustomAttribute(pi,
				                                                                    typeof (StoredAttribute));
				if (st != null)
					properties.Add(pi.Name, new MetaProperty(pi, st.StoredMode, st.StoredType));
			}
		}

		/// <summary>
		/// Найти свойство по имени
		/// </summary>
		public MetaProperty FindProperty(string name)
		{
			// Returns null for names that are not marked Stored.
			return (MetaProperty) properties[name];
		}
	}
}
