/*
 * Describes a type by its public instance properties that carry StoredAttribute, wrapping each in
 * a MetaProperty keyed by property name. The scan runs once in the constructor, so the table
 * reflects the type as it was given and is not refreshed afterwards.
 */
using System;

using System.Reflection;
using System.Collections;

namespace ElteLor.Windows.Localization
{
    internal class MetaType
    {
        public MetaType(Type t)
        {
            this.properties = new Hashtable();

            // 记录对象的类型
            this.descriptedType = t;

            // 根据对象类型获取属性列表
            this.FindAllProperties();
        }
        #region properties

        public Type DescriptedType
        {
            get
            {
                return this.descriptedType;
            }
        }

        public Hashtable Properties
        {
            get
            {
                return this.properties;
            }
        }

        #endregion

        #region methods
        /// <summary>
        /// 搜索对象所有可以序列化的属性
        /// </summary>
        private void FindAllProperties()
        {
            // 获得所有的公共属性
            PropertyInfo[] propInfos = this.descriptedType.GetProperties(
                    BindingFlags.Public | BindingFlags.Instance
                    );

            // 尝试依次获取他们的序列化标记
            foreach (PropertyInfo propInfo in propInfos)
            {
                // Unmarked properties are left out, so FindProperty returns null for them.
                StoredAttribute storedAttri = (StoredAttribute)Attribute.GetCustomAttribute(
                    propInfo,
                    typeof(StoredAttribute)
                    );
                if (storedAttri != null)
                {
                    this.properties.Add(
                        propInfo.Name,
                        new MetaProperty(
                            propInfo,
                            storedAttri.StoredMode,
                            storedAttri.StoredType
                            )
                        );
                }
            }
        }

        public MetaProperty FindProperty(string name)
        {
            // The Hashtable indexer yields null for an unknown name, and the cast passes that null
            // through.
            return (MetaProperty)properties[name];
        }
        #endregion

        #region members

        /// <summary>
        /// 描述的类型
        /// </summary>
        private Type descriptedType;

        /// <summary>
        /// 需要进行序列化的属性的哈希表
        /// </summary>
        private Hashtable properties;

        #endregion
    }
}
