/*
 * Caches reflection data for one property of a serialized type. It holds the PropertyInfo, the
 * stored mode and type supplied by the caller, any DefaultValueAttribute value, a public
 * ShouldSerialize method of the matching name on the declaring type, and the TypeConverter for the
 * property type. GetValue and SetValue read and write the property on a given object, and
 * NeedSerialize decides whether a value has to be written out.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace McScanner.Tools {
    internal class MetaProperty {
        private TypeConverter converter;
        private object defaultValue;
        private bool hasDefaultValue;
        private bool hasShouldSerializeMethod;
        private string name;
        private PropertyInfo propertyInfo;
        private MethodInfo shouldSerializeMethod;
        private StoredModes storedMode;
        private StoredTypes storedType;

        public MetaProperty(PropertyInfo info, StoredModes mode, StoredTypes type) {
            propertyInfo = info;
            storedMode = mode;
            storedType = type;
            name = propertyInfo.Name;
            // A default of null still counts as a default, because hasDefaultValue follows the
            // attribute's presence, not its value.
            DefaultValueAttribute dva = (DefaultValueAttribute)Attribute.GetCustomAttribute(propertyInfo, typeof(DefaultValueAttribute));
            if(dva != null) {
                hasDefaultValue = true;
                defaultValue = dva.Value;
            }
            else {
                hasDefaultValue = false;
            }
            // Looked up by name on the declaring type, for example ShouldSerializeBounds for a
            // property named Bounds; it is later invoked with no arguments.
            MethodInfo method = propertyInfo.DeclaringType.GetMethod("ShouldSerialize" + propertyInfo.Name);
            if(method != null) {
                hasShouldSerializeMethod = true;
                shouldSerializeMethod = method;
            }
            else {
                hasShouldSerializeMethod = false;
            }
            converter = TypeDescriptor.GetConverter(propertyInfo.PropertyType);
        }

        public TypeConverter Converter {
            get {
                return converter;
            }
        }

        public object DefaultValue {
            get {
                return defaultValue;
            }
        }

        public bool HasDefaultValue {
            get {
                return hasDefaultValue;
            }
        }

        public bool HasShouldSerializeMethod {
            get {
                return hasShouldSerializeMethod;
            }
        }

        public string Name {
            get {
                return name;
            }
        }

        public PropertyInfo PropertyInfo {
            get {
                return propertyInfo;
            }
        }

        public MethodInfo ShouldSerializeMethod {
            get {
                return shouldSerializeMethod;
            }
        }

        public StoredModes StoredMode {
            get {
                return storedMode;
            }
        }

        public StoredTypes StoredType {
            get {
                return storedType;
            }
        }

        public object GetValue(object obj) {
            return propertyInfo.GetValue(obj, null);
        }

        public bool NeedSerialize(object obj, object value) {
            // A DefaultValue attribute takes precedence over a ShouldSerialize method: with
            // [DefaultValue("")], a value of "" is skipped and "a" is written. With neither, every
            // value is written.
            if(hasDefaultValue)
                return !Equals(value, defaultValue);
            if(!HasShouldSerializeMethod)
                return true;
            // The method is called on obj and its result is cast to bool.
            return (bool)shouldSerializeMethod.Invoke(obj, null);
        }

        public void SetValue(object obj, object value) {
            propertyInfo.SetValue(obj, value, null);
        }
    }
}
