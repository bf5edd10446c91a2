using System;
using System.ComponentModel;

namespace ElteLor.Windows.Localization
{
    internal class TypeUtils
    {
        /// <summary>
        /// Gives the value as the destination type: as it is, through the type's TypeConverter,
        /// or through Convert.ChangeType; null when none of them gives that type.
        /// </summary>
        public static object CastType(object value, Type destinationType)
        {
            if (value == null)
                return null;
            if (destinationType.IsInstanceOfType(value))
                return value;
            TypeConverter c = TypeDescriptor.GetConverter(destinationType);
            if (c != null && c.CanConvertFrom(value.GetType()))
                return c.ConvertFrom(value);
            if (!(value is IConvertible))
                return null;
            object castedValue;
            try
            {
                castedValue = Convert.ChangeType(value, destinationType);
            }
            catch (InvalidCastException)
            {
                return null;
            }
            return destinationType.IsInstanceOfType(castedValue) ? castedValue : null;
        }
    }
}
