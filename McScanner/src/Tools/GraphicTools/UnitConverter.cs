using System;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;

namespace McScanner.Tools.GraphicTools
{
    /// <summary>
    /// Type converter for Unit type.
    /// </summary>
    class UnitConverter : TypeConverter
    {
        /// <summary>
        /// Returns whether this converter can convert an object of one type to Unit type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type">A Type that represents the type you want to convert from.</param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
        {
            // Strings are taken as unit names. ConvertFrom trims them and looks them up with
            // Unit.FromName.
            if (type == typeof(string))
                return true;
            return base.CanConvertFrom(context, type);
        }


        /// <summary>
        /// Returns whether this converter can convert Unit to the specified type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="type">A Type that represents the type you want to convert to.</param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            // InstanceDescriptor lets designer serialization rebuild a Unit through its
            // constructor.
            if (type == typeof(InstanceDescriptor))
                return true;
            if (type == typeof(string))
                return true;
            return base.CanConvertTo(context, type);
        }


        /// <summary>
        /// Overrides ConvertFrom method
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);
            string s = (string)value;
            return Unit.FromName(s.Trim());
        }


        /// <summary>
        /// Overrides ConvertTo method
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // value is cast to Unit before destinationType is checked, so a value that is not a
            // Unit throws here.
            Unit unit = (Unit)value;

            if (destinationType == typeof(string))
                return unit.ToString();

            if (destinationType != typeof(InstanceDescriptor))
                return base.ConvertTo(context, culture, value, destinationType);
            // Unit needs a public (string, float) constructor. Name and K are passed in that
            // order.
            Type[] types = new Type[] { typeof(string), typeof(float) };
            ConstructorInfo ci = typeof(Unit).GetConstructor(types);
            object[] values = new object[] { unit.Name, unit.K };
            return new InstanceDescriptor(ci, values);
        }


        /// <summary>
        /// Creates a new Unit by a specified PropertyValue.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="propertyValues"></param>
        /// <returns></returns>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            // The dictionary must hold a string under "Name" and a float under "K". The casts
            // throw on any other type.
            return new Unit((string)propertyValues["Name"], (float)propertyValues["K"]);
        }


        /// <summary>
        /// Requests whether changing a value on this object requires a call to CreateInstance() to create a new value.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }


        /// <summary>
        /// Returns whether the given object supports properties.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {           
            // Returns Unit's properties filtered by attributes.
            return TypeDescriptor.GetProperties(typeof(Unit), attributes);
        }


        /// <summary>
        /// Indicates whether this object supports properties.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // Returns false, so the property grid shows no sub-properties for a Unit value.
            return false;
        }


        /// <summary>
        /// Gets a collection of standard values for the data type this validator is designed for.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Drop-down choices: Inch, Millimeter, Centimeter.
            Unit[] units = new Unit[] { Unit.Inch, Unit.Millimeter, Unit.Centimeter };
            return new StandardValuesCollection(units);
        }


        /// <summary>
        /// Determines if the list of standard values returned from GetStandardValues is an exclusive list.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Not exclusive, so other unit names can be typed in.
            return false;
        }


        /// <summary>
        /// Determines if this object supports a standard set of values that can be picked from a list.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
