/*
 * Base type converter that lets a value be shown, expanded and rebuilt in a property grid. Text
 * conversion uses ToString, giving "[None]" for null. InstanceDescriptor conversion picks the
 * first public constructor marked AutoConstructorAttribute of kind Special and fills each argument
 * from the property its ConstructorParamAttribute names. CreateInstance builds a new object of the
 * current value's type and copies writable properties in from the given dictionary. GetProperties
 * lists the value's properties sorted alphabetically.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Globalization;
using ElteLor.Windows.Localization;

namespace McScanner.Tools
{
    public class UniTypeConverter : TypeConverter
    {
        public UniTypeConverter()
        {
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
        {
            if (type == typeof(InstanceDescriptor))
                return true;
            if (type == typeof(string))
                return true;
            return base.CanConvertTo(context, type);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                if (value != null)
                {
                    return value.ToString();
                }
                else
                {
                    return "[None]";
                }
            }

            // Any destination other than string or InstanceDescriptor goes to the base converter.
            if (destinationType != typeof(InstanceDescriptor))
                return base.ConvertTo(context, culture, value, destinationType);

            Type type = value.GetType();
            ConstructorInfo ctor = null;
            AutoConstructorAttribute autoConstructorAttribute = null;

            ConstructorInfo[] ctors = type.GetConstructors();
            // Only the first public constructor with the attribute is considered, even if later
            // ones also carry it.
            for (int i = 0; i < ctors.Length; ++i)
            {
                ConstructorInfo c = ctors[i];
                object[] attribs = c.GetCustomAttributes(typeof(AutoConstructorAttribute), true);
                if (attribs.Length > 0)
                {
                    autoConstructorAttribute = attribs[0] as AutoConstructorAttribute;
                    ctor = c;
                    break;
                }
            }

            // Returns null rather than throwing when no constructor is marked or its kind is not
            // Special.
            if (ctor == null)
                return null;

            if (autoConstructorAttribute.Kind != ElteLor.Windows.Localization.AutoConstructorKind.Special)
                return null;

            ParameterInfo[] parameters = ctor.GetParameters();
            object[] paramvalues = new object[parameters.Length];


            for (int i = 0; i < parameters.Length; ++i)
            {
                object[] attribs =
                    parameters[i].GetCustomAttributes(typeof(ConstructorParamAttribute), true);
                // Every parameter of the chosen constructor needs ConstructorParamAttribute; one
                // without it throws with a localized message.
                if (attribs.Length == 0)
                    throw new Exception(LocalizationManager.GetString("CommonStrings", "MustHaveConstructor", "Param must have ConstructorParamAttribute"));


                ConstructorParamAttribute cp = attribs[0] as ConstructorParamAttribute;
                // Each argument is read by reflection from the value's property named in
                // SourceProperty, in parameter order.
                paramvalues[i] = type.GetProperty(cp.SourceProperty).GetValue(value, null);
            }

            return new InstanceDescriptor(ctor, paramvalues);
        }

        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            // Needs a context with a PropertyDescriptor; the new object's type comes from the
            // current value, so a derived type stays derived.
            object currentValue = context.PropertyDescriptor.GetValue(context.Instance);
            if (currentValue == null)
            {
                return null;
            }

            Type t = currentValue.GetType();

            object instance;

            if (t.IsClass)
            {
                // Classes must have a public parameterless constructor; value types are created by
                // Activator with default fields.
                instance = t.GetConstructor(new Type[] { }).Invoke(null);
            }
            else
            {
                instance = Activator.CreateInstance(t);
            }

            PropertyInfo[] writeableFeatures = t.GetProperties();


            foreach (PropertyInfo info in writeableFeatures)
            {
                // Only writable properties named in the dictionary are set; every other property
                // keeps the value the constructor gave it.
                if (info.CanWrite && propertyValues.Contains(info.Name))
                {
                    info.SetValue(instance, propertyValues[info.Name], null);
                }
            }

            return instance;
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value.GetType(), attributes);
            // Passing null names to SortProperties sorts the collection alphabetically by property
            // name.
            return SortProperties(pdc, null);
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
