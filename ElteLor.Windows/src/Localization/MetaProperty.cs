/*
 * Wraps one reflected property with metadata gathered once in the constructor: its
 * DefaultValueAttribute value, an optional public ShouldSerialize method for it, and the
 * TypeConverter for its type, next to the storage mode and kind taken from StoredAttribute.
 * MetaType builds one for each marked property, and NeedSerialize uses the gathered data to decide
 * whether the current value has to be written.
 */
using System;
using System.Reflection;
using System.ComponentModel;

namespace ElteLor.Windows.Localization
{
    internal class MetaProperty
    {
        public MetaProperty(PropertyInfo info, StoredModes mode, StoredTypes type)
        {
            // 记录属性对象
            this.propertyInfo = info;

            // 登记关键属性
            this.storedMode = mode;
            this.storedType = type;

            // 登记属性名称
            this.name = this.propertyInfo.Name;

            // 对象拥有的属性的缺省值
            DefaultValueAttribute defaultAttri = (DefaultValueAttribute)Attribute.GetCustomAttribute(
                this.propertyInfo,
                typeof(DefaultValueAttribute)
                );
            // A separate flag records whether the attribute is present, because the attribute's
            // Value may itself be null; in NeedSerialize a default takes precedence over a
            // ShouldSerialize method.
            if (defaultAttri != null)
            {
                // 对象拥有缺省值属性项
                this.hasDefaultValue = true;
                this.defaultValue = defaultAttri.Value;
            }
            else
            {
                this.hasDefaultValue = false;
            }

            // 对象是否自己实现了ShouldSerialize方法
            MethodInfo method = this.propertyInfo.DeclaringType.GetMethod("ShouldSerialize" + this.propertyInfo.Name);
            if (method != null)
            {
                // 对象实现了ShouldSerialize方法
                this.hasShouldSerializeMethod = true;
                this.shouldSerializeMethod = method;
            }
            else
            {
                this.hasShouldSerializeMethod = false;
            }

            // 记录类型转换器
            this.converter = TypeDescriptor.GetConverter(this.propertyInfo.PropertyType);
        }

        #region properties

        public TypeConverter Converter
        {
            get
            {
                return this.converter;
            }
        }

        public object DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
        }

        public bool HasDefaultValue
        {
            get
            {
                return this.hasDefaultValue;
            }
        }

        public bool HasShouldSerializeMethod
        {
            get
            {
                return this.hasShouldSerializeMethod;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public PropertyInfo PropertyInfo
        {
            get
            {
                return this.propertyInfo;
            }
        }

        /// <summary>
        /// ShouldSerialize方法对象
        /// </summary>
        public MethodInfo ShouldSerializeMethod
        {
            get
            {
                return this.shouldSerializeMethod;
            }
        }

        public StoredModes StoredMode
        {
            get
            {
                return this.storedMode;
            }
        }

        public StoredTypes StoredType
        {
            get
            {
                return this.storedType;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// 获取属性值
        /// </summary>
        /// <param name="obj">对象实例</param>
        /// <returns>属性值</returns>
        public object GetValue(object obj)
        {
            // Plain non-indexed read; obj must be an instance of the type that declares the
            // property.
            return this.propertyInfo.GetValue(obj, null);
        }

        /// <summary>
        /// 指示对象实例的属性是否需要被序列化
        /// </summary>
        /// <param name="obj">对象实例</param>
        /// <param name="value">对应的属性值</param>
        /// <returns></returns>
        public bool NeedSerialize(object obj, object value)
        {
            // Example: with [DefaultValue(false)], a value of false gives false, so nothing is
            // written, and true gives true; Object.Equals copes with null on either side.
            if (this.hasDefaultValue)
            {
                return (!Object.Equals(value, this.defaultValue));
            }
            else if (!this.HasShouldSerializeMethod)
            {
                // With neither a default value nor a ShouldSerialize method, every value is
                // written.
                return true;
            }
            else
            {
                // The method is invoked with no arguments and its result is cast to bool, so it
                // must take no parameters and return bool.
                return (bool)(this.shouldSerializeMethod.Invoke(obj, null));
            }
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="obj">对象实例</param>
        /// <param name="value">属性的制值</param>
        public void SetValue(object obj, object value)
        {
            // Plain non-indexed write; the value must already have the property's type, because no
            // converter is applied here.
            this.propertyInfo.SetValue(obj, value, null);
        }
        #endregion

        #region members

        /// <summary>
        /// 属性对应的类型转换器
        /// </summary>
        private TypeConverter converter;
        /// <summary>
        /// 属性的缺省值
        /// </summary>
        private object defaultValue;
        /// <summary>
        /// 指示对象是否拥有该属性的缺省值
        /// </summary>
        private bool hasDefaultValue;

        /// <summary>
        /// 指示对象是否自己实现了
        /// ShouldSerialize方法
        /// </summary>
        private bool hasShouldSerializeMethod;

        /// <summary>
        /// 属性名称
        /// </summary>
        private string name;

        /// <summary>
        /// 属性对象
        /// </summary>
        private PropertyInfo propertyInfo;

        /// <summary>
        /// ShouldSerialize方法对象
        /// </summary>
        private MethodInfo shouldSerializeMethod;

        /// <summary>
        /// 属性的保存方式
        /// </summary>
        private StoredModes storedMode;

        /// <summary>
        /// 属性的保存类别
        /// </summary>
        private StoredTypes storedType;

        #endregion

    }
}
