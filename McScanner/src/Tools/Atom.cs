/*
 * Base class whose Clone builds a new instance of the runtime type through its public
 * parameterless constructor and copies selected public instance properties by reflection. A
 * property is copied only if it carries StoredAttribute with the Copy flag, differs from its
 * DefaultValue when it has one, and passes a public ShouldSerialize method named after it when the
 * type defines one. Values that implement ICloneable are cloned; others are shared by reference.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace McScanner.Tools
{
    public class Atom : ICloneable
    {
        public Atom()
        { }


        #region ICloneable Members

        public virtual object Clone()
        {
            Type type = this.GetType();
            // A runtime type without a public parameterless constructor makes GetConstructor
            // return null, and the Invoke on it then throws.
            object clone = type.GetConstructor(new Type[] { }).Invoke(null);
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

            foreach (PropertyInfo property in properties)
            {
                StoredAttribute attr = (Attribute.GetCustomAttribute(property, typeof(StoredAttribute)) as StoredAttribute);
                if (attr == null)
                    continue;

                object value = property.GetValue(this, null);
                if ((attr.StoredType & StoredTypes.Copy) == 0)
                    continue;

                DefaultValueAttribute defaultAttr = (Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute)) as
                DefaultValueAttribute);
                if (defaultAttr != null)
                {
                    object defaultValue = defaultAttr.Value;
                    // Skipped properties keep whatever the new instance's constructor set, so
                    // default-valued properties come from the constructor.
                    if (object.Equals(value, defaultValue))
                        continue;
                }

                MethodInfo m = this.GetType().GetMethod("ShouldSerialize" + property.Name);
                if (m != null && !((bool)m.Invoke(this, null)))
                    continue;

                if (value == null)
                    property.SetValue(clone, value, null);
                else
                {
                    if (value is ICloneable)
                        property.SetValue(clone, (value as ICloneable).Clone(), null);
                    else
                        property.SetValue(clone, value, null);
                }
            }

            return clone;
        }

        #endregion
    }
}
