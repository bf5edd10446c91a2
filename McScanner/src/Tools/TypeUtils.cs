/*
 * Reflection helpers with process-wide caches: FindMetaType builds and keeps one MetaType per
 * Type, FindType resolves and keeps type names, CastType tries several conversion routes in turn,
 * and GetListItemProperties works out the item properties of a data source.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace McScanner.Tools
{
	public class TypeUtils
	{
		private static Hashtable metaTypes;
		private static Hashtable typesList;

		private TypeUtils()
		{
		}

		static TypeUtils()
		{
			typesList = new Hashtable();
			metaTypes = new Hashtable();
		}

		/// <summary>
		/// Tries null, then exact type or subclass, then the destination's TypeConverter, then
		/// Convert.ChangeType for IConvertible values. Example: a double 3.7 cast to int has no
		/// Int32Converter route from double, so ChangeType rounds it to 4; only
		/// InvalidCastException is caught, so a FormatException reaches the caller.
		/// </summary>
		public static object CastType(object value, Type destinationType)
		{
			if (value == null)
				return null;
			// Already cast
			if (value.GetType() == destinationType)
				return value;
			// Already cast
			if (value.GetType().IsSubclassOf(destinationType))
				return value;
			// convert by type
			TypeConverter c = TypeDescriptor.GetConverter(destinationType);
			if (c != null && c.CanConvertFrom(value.GetType()))
				return c.ConvertFrom(value);
			// convert by base
			if (!(value is IConvertible))
				return null;
			object castedValue;
			try
			{
				castedValue = Convert.ChangeType(value, destinationType);
			}
			catch (InvalidCastException)
			{
				// No conversion between the two types, as from a date to a Guid
				return null;
			}
			// I don`t know why convert doesn`t convert by subclass cast
			if (castedValue.GetType().IsSubclassOf(destinationType))
				return castedValue;
			//значит неудачная попытка
			if (castedValue.GetType() != destinationType)
				return null;
			return castedValue;
		}

		/// <summary>
		/// Get meta type description
		/// </summary>
		internal static MetaType FindMetaType(Type type)
		{
			// The first lookup runs outside the lock; if two threads build a MetaType for the same
			// type, the one stored first is kept and both callers return it.
			if (metaTypes.ContainsKey(type))
				return (MetaType) metaTypes[type];

			MetaType mType = new MetaType(type);
			lock (metaTypes)
			{
				if (!metaTypes.ContainsKey(type))
					metaTypes.Add(type, mType);
				else
					mType = (MetaType) metaTypes[type];
			}
			return mType;
		}


		/// <summary>
		/// Find type by name
		/// </summary>
		public static Type FindType(string typeName)
		{
			if (typesList.ContainsKey(typeName))
				return (Type) typesList[typeName];

			Type t = FindTypeInternal(typeName);
			// Names that cannot be resolved are not cached, so each later call searches again.
			if (t == null)
				return t;

			lock (typesList)
			{
				if (!typesList.ContainsKey(typeName))
					typesList.Add(typeName, t);
				else
					t = (Type) typesList[typeName];
			}
			return t;
		}

		/// <summary>
		/// Find type by name
		/// </summary>
		private static Type FindTypeInternal(string typeName)
		{
			Type t = Type.GetType(typeName);
			if (t == null)
			{
				// Falls back to every loaded assembly in the order the AppDomain lists them,
				// taking the first match.
				foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
				{
					t = asm.GetType(typeName);
					if (t != null)
						return t;
				}
			}
			return t;
		}

		/// <summary>
		/// Получить свойства элемента списка
		/// </summary>
		public static PropertyDescriptorCollection GetListItemProperties(object obj)
		{
			object rObj;
			if (obj is IListSource)
			{
				rObj = ((IListSource) obj).GetList();
			}
			else
			{
				rObj = obj;
			}
			if (rObj != null)
			{
				if (typeof (Array).IsAssignableFrom(rObj.GetType()))
				{
					return TypeDescriptor.GetProperties(rObj.GetType().GetElementType());
				}
				if (rObj is ITypedList)
				{
					return ((ITypedList) rObj).GetItemProperties(null);
				}
				if (rObj is IList)
				{
					IList oList = (IList) rObj;
					// An empty list falls through to the search for a typed Item indexer below; if
					// none is found, an empty collection is returned.
					if (oList.Count > 0)
					{
						return TypeDescriptor.GetProperties(oList[0]);
					}
				}
				foreach (PropertyInfo oProp in rObj.GetType().GetProperties())
				{
					if (oProp.Name == "Item" && oProp.PropertyType != typeof (object))
					{
						return TypeDescriptor.GetProperties(oProp.PropertyType);
					}
				}
			}
			return new PropertyDescriptorCollection(null);
		}
	}
}
