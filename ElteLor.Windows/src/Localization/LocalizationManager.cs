/*
 * Loads an XML localization document and answers lookups by section and id, returning the caller's
 * default when no document is loaded or nothing matches. LocalizeControl walks a control tree and
 * sets public properties by reflection from section, object and string entries. The first time a
 * section is localized from a document, each value it overwrites is saved in defaultValues under
 * "ControlName.Property". After Load with an empty name clears the document, those saved values
 * are written back. StartNavigate sets document and navigator together, every successful Load ends
 * by raising Localize so subscribers such as ControlLocalizer redo their controls, and all state
 * is static and shared by the whole process.
 */
using System;
using System.IO;
using System.Xml.XPath;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;

namespace ElteLor.Windows.Localization
{
    /// <summary>
    /// 提供本地化信息访问的静态方法。不需要实体化
    /// </summary>
    /// <seealso cref="ControlLocalizer" />
    [NeedRegister]
    public class LocalizationManager
    {
        /// <summary>
        /// 静态构造函数
        /// </summary>
        static LocalizationManager()
        {
            // Empty until the host sets it, so LoadLastLocalization loads nothing and the built-in
            // texts stay in use.
            LocFilePath = "";
            isRegistered = false;
            currentLocalizationFile = string.Empty;
            // The program starts on its built-in language; only the Load overloads change this
            // flag.
            defaultLanguage = true;
            localizePropertyGrid = true;
            // Maps a section name to a Hashtable of the original property values that were saved
            // before the first localization overwrote them.
            defaultValues = new Hashtable();
        }

        //禁止实体化
        private LocalizationManager() { }

        /// <summary>
        /// Read only by LoadLastLocalization; doubled backslashes after its first character are
        /// collapsed before it is used.
        /// </summary>
        public static string LocFilePath;
        #region 事件

        /// <summary>
        /// 本地化信息语言发生变化的事件
        /// </summary>
        public static event EventHandler Localize;

        #endregion

        #region 属性

        /// <summary>
        /// 本地化信息文件的名称
        /// </summary>
        public static string CurrentLocalizationFile
        {
            // Holds the name passed to the last Load(string); it is empty after Load(Stream) or
            // while the built-in language is active.
            get
            {
                return currentLocalizationFile;
            }
        }

        /// <summary>
        /// <para>指示是否为程序的缺省语言的属性。
        /// 如果返回true，就意味着程序正在使用它的内建配置；
        /// 否则，返回false。</para>
        /// </summary>
        public static bool DefaultLanguage
        {
            // True at startup and after Load with an empty name; false after a stream or a file
            // was loaded.
            get
            {
                return defaultLanguage;
            }
        }

        /// <summary>
        /// 本地化信息文档对象
        /// </summary>
        internal static XPathDocument Document
        {
            // Null while the built-in language is in use, so any caller must check for null before
            // navigating it.
            get
            {
                return document;
            }
        }

        /// <summary>
        /// 是否进行类别名称的本地化
        /// </summary>
        /// <remarks>
        /// 默认值为True
        /// </remarks>
        public static bool LocalizePropertyGrid
        {
            // Read by GetCategoryName and GetPropertyName; when it is false they return the name
            // unchanged.
            get
            {
                return localizePropertyGrid;
            }
            set
            {
                localizePropertyGrid = value;
            }
        }

        /// <summary>
        /// 指示当前语言是否RTL书写的属性
        /// </summary>
        public static bool RightToLeft
        {
            get
            {
                // Reads CommonStrings/RightToLeft, and only the exact text "Yes" counts, so a
                // missing entry, no loaded document or "yes" in lower case all give false.
                return GetString("CommonStrings", "RightToLeft", "No") == "Yes";
            }
        }

        #endregion

        #region 方法实现

        /// <summary>
        /// 获得原有类别名称的本地化名称
        /// </summary>
        /// <param name="originalName">原有类别名称</param>
        /// <returns>类别名称的本地化名称</returns>
        public static string GetCategoryName(string originalName)
        {
            // 如果没有本地化类别名称的需求，那么直接返回原有名称
            if (!LocalizePropertyGrid)
                return originalName;
            // The original name serves as both lookup id and fallback, so an untranslated category
            // keeps its name; for example "Layout" with no Categories entry returns "Layout".
            return GetString("Categories", originalName, originalName);
        }

        /// <summary>
        /// 从综合信息中获取已经按照格式化参数的字符串
        /// </summary>
        /// <param name="id">本地化信息的标识符</param>
        /// <param name="defaultValue">缺省的本地化字符串</param>
        /// <param name="parameters">格式化参数数组</param>
        /// <returns>按照格式化参数格式化的本地化信息字符串</returns>
        public static string GetFormattedString(string id, string defaultValue, params object[] parameters)
        {
            // The localized text, or defaultValue, is used as the format template; for example the
            // template "{0} pages" with parameter 3 gives "3 pages". String.Format throws
            // FormatException if the template refers to more parameters than were given.
            return String.Format(
                GetString("CommonStrings", id, defaultValue),
                parameters
                );
        }

        /// <summary>
        /// 获得原有属性名称的本地化名称
        /// </summary>
        /// <param name="originalName">原有属性名称</param>
        /// <returns>属性名称的本地化名称</returns>
        public static string GetPropertyName(string originalName)
        {
            // 如果没有本地化属性名称的需求，那么直接返回原有名称
            if (!LocalizePropertyGrid)
                return originalName;
            // Same pattern as GetCategoryName, but looked up in the Properties section.
            return GetString("Properties", originalName, originalName);
        }

        /// <summary>
        /// 获得控件的属性本地化字符串
        /// </summary>
        /// <param name="section">章节名称</param>
        /// <param name="obj">控件名称</param>
        /// <param name="prop">属性名称</param>
        /// <param name="defaultValue">默认的本地化字符串</param>
        public static string GetPropertyString(string section, string obj, string prop, string defaultValue)
        {
            // No document means the built-in language, so the default is returned without any
            // query.
            if (document == null)
            {
                return defaultValue;
            }
            // Example: section "Main", obj "okButton" and prop "Text" give
            // //section[@id='Main']/object[@id='okButton']/string[@id='Text']/text(); the leading
            // // finds the section at any depth of the document.
            string xpath =
                "//section[@id='" + section + "']" +
                "/object[@id='" + obj + "']" +
                "/string[@id='" + prop + "']" +
                "/text()";
            XPathNodeIterator iter = navigator.Select(xpath);
            if (!iter.MoveNext())
            {
                return defaultValue;
            }
            // Only the first match is used; any later duplicates are ignored.
            return (iter.Current.ToString());
        }

        /// <summary>
        /// 获取缺省分组对应的哈希表，如果不存在，
        /// 那么就返回一个空的哈希表对象
        /// </summary>
        /// <param name="section">节点名称</param>
        /// <returns></returns>
        private static Hashtable GetSectionHashtable(string section)
        {
            // Creates and registers an empty table on the first request, so later calls for the
            // same section return that same instance.
            if (!defaultValues.Contains(section))
            {
                // 在当前已经使用的属性信息对象中新建哈希表
                Hashtable newHash = new Hashtable();
                defaultValues.Add(section, newHash);
                // 返回指定名称的内容
                return newHash;
            }
            return (Hashtable)defaultValues[section];
        }

        /// <summary>
        /// 从综合信息中获取本地化信息字符串
        /// </summary>
        /// <param name="section">所有节点的名称</param>
        /// <param name="id">本地化信息的标识符</param>
        /// <param name="defaultValue">缺省的本地化字符串</param>
        /// <returns>本地化信息字符串</returns>
        public static string GetString(string section, string id, string defaultValue)
        {
            return GetString(section, id, defaultValue, false);
        }

        public static string GetString(string section, string id, string defaultValue, bool fontSetting)
        {
            // 缺省返回值，当找不到信息的时候返回该数据
            string result = defaultValue;

            // 首先获得不区分语言的本地化信息
            if (document != null)
            {
                // Matches only string elements directly under the section, not those inside object
                // elements; for example section "CommonStrings" and id "RightToLeft" give
                // //section[@id='CommonStrings']/string[@id='RightToLeft']/text().
                string xpath = "//section[@id='" + section + "']/string[@id='" + id + "']/text()";
                XPathNodeIterator iter = null;
                iter = navigator.Select(xpath);
                if (iter != null && iter.MoveNext())
                {
                    // The first text node found replaces the default.
                    result = iter.Current.ToString();
                }
            }

            return result;
        }

        /// <summary>
        /// 从流中加载本地化信息
        /// </summary>
        /// <param name="stream">数据流</param>
        public static void Load(Stream stream)
        {
            // 记录文件名属性和缺省语言属性
            currentLocalizationFile = string.Empty;
            // A stream has no file name, so the state is marked as not the default language, with
            // an empty file name.
            defaultLanguage = false;
            // Marked as registered so that a later Register call does not replace the stream's
            // data with the file named in LocFilePath.
            isRegistered = true;

            // 开始
            StartNavigate(new XPathDocument(stream));

            // 告诉订阅用户语言发生改变
            OnLocalize();
        }

        /// <summary>
        /// 从文件中加载本地化信息
        /// </summary>
        /// <param name="fileName">本地化信息文件的名称</param>
        public static void Load(string fileName)
        {
            // An empty name switches back to the built-in language: the document is dropped, and
            // LocalizeControl then restores the saved originals.
            if (fileName != string.Empty)
            {
                // Errors from reading or parsing the file propagate to the caller, leaving the
                // language as it was. LoadLastLocalization swallows them.
                StartNavigate(new XPathDocument(fileName));
            }
            else
            {
                // GetString, GetPropertyString and LocalizeControl all test document, not
                // navigator, so clearing document alone is enough to stop lookups.
                document = null;
            }
            // Assigned only after the document was loaded or dropped, so a failed parse above
            // leaves the flag untouched.
            defaultLanguage = ( fileName == string.Empty );
            try
            {
                currentLocalizationFile = fileName;
            }
            catch
            {
                LoadLastLocalization();
            }

            // 通知订阅用户更新本地化信息
            OnLocalize();
        }

        /// <summary>
        /// Reloads the file named in LocFilePath and swallows every error, so a missing or
        /// malformed file leaves the current language in place.
        /// </summary>
        public static void LoadLastLocalization()
        {
            try
            {
                // A null LocFilePath makes LastIndexOf throw below, and the outer catch absorbs
                // that.
                string fileName = LocFilePath;
                // Repeats until no pair is left. Example: four backslashes become two, then one.
                // The first character is kept, so a network path \\server\share stays whole.
                while (fileName.LastIndexOf(@"\\") > 0)
                {
                    fileName = fileName[0] + fileName.Substring(1).Replace(@"\\", @"\");
                }
                // A path that is empty after collapsing means no file was chosen; nothing is
                // loaded and no event is raised.
                if (fileName != "")
                {
                    try
                    {
                        // Load raises Localize itself when it succeeds.
                        LocalizationManager.Load(fileName);
                    }
                    catch
                    { }
                }
            }
            catch
            { }

        }

        /// <summary>
        /// 本地化特定分组中的组件
        /// </summary>
        /// <param name="control">界面控件</param>
        /// <param name="section">分组名称</param>
        public static void LocalizeControl(Control control, string section)
        {
           // 特别处理缺省语言的情况下可能发生的控件属性恢复
            if (document != null)
            {
				// Stays null once the section already has saved originals, so only the first
				// localization of a section records them; later languages overwrite properties
				// while the saved built-in values stay as they are.
				Hashtable sectionHash = null;
				// 如果当前没有加载该分组对应的缺省属性列表，那么就加载该分组
				if (!defaultValues.Contains(section))
				{
					// Returns a new empty table, because the section is absent at this point.
					sectionHash = GetSectionHashtable(section);
				}

                string sectionXPath = "//section[@id='" + section + "']";
                // If the document has no such section, no control changes, although an empty table
                // for the section has already been registered above.
                XPathNodeIterator iter = navigator.Select(sectionXPath);
                if (iter.MoveNext())
                {
                    // Root properties are set first and then the descendants; both record into the
                    // same table.
                    LocalizeRootProperties(control, iter.Current, sectionHash);
                    LocalizeSubControls(control, iter.Current, sectionHash);
                }
            }
            else
            {
                // No saved originals means the section was never localized from a document, so its
                // controls still hold their built-in values.
                if(!defaultValues.Contains(section))
                {
                    return;
                }

                // 特别处理缺省语言的情况下可能发生的控件属性恢复
                Hashtable sectionHash = GetSectionHashtable(section);

                // 恢复控件的属性值
                LocalizeSubControlsFromHash(control, sectionHash);
            }
        }

        /// <summary>
        /// 对应于窗体的属性的更新
        /// </summary>
        /// <param name="control">窗体</param>
        /// <param name="section">章节对应的节点</param>
        /// <param name="sectionHash">分组对应的缺省属性列表</param>
        private static void LocalizeRootProperties(Control control, XPathNavigator section, Hashtable sectionHash)
        {
            // Only string elements directly under the section apply to the root control; object
            // elements are handled by LocalizeSubControls.
            string xpath = "string";
            XPathNodeIterator iter = section.Select(xpath);

            // 依次更新组中的所有属性，每一个属性为一个string
            while (iter.MoveNext())
            {
                string propName = iter.Current.GetAttribute("id", "");
                // Matched by public property name through reflection; an id that names no property
                // on the control's type is skipped.
                PropertyInfo propInfo = control.GetType().GetProperty(propName);

                // 确认模块中有对应的属性
                if (propInfo != null)
                {
                    // 如果当前没有对应的属性列表，那么就保存它
                    if (sectionHash != null)
                    {
                        object obj = propInfo.GetValue(control, null);
                        // Key example: form "MainForm" with property "Text" is saved as
                        // "MainForm.Text", and the value saved is the one held before it is
                        // overwritten.
                        sectionHash.Add(control.Name + "." + propName, obj);
                    }

                    // 对该属性进行赋值
                    object newValue = TypeUtils.CastType(iter.Current.Value, propInfo.PropertyType);
                    propInfo.SetValue(control, newValue, null);
                }
            }
        }

        /// <summary>
        /// 对一个控件的子控件组进行属性更新
        /// </summary>
        /// <param name="control">容器控件</param>
        /// <param name="section">分组对应的节点</param>
        /// <param name="sectionHash">分组对应的缺省属性列表</param>
        private static void LocalizeSubControls(Control control, XPathNavigator section, Hashtable sectionHash)
        {
            // Recurses into each child before handling the child itself, so descendants at any
            // depth are matched by name against object elements directly under the same section;
            // the XML needs no nesting.
            foreach (Control subControl in control.Controls)
            {
                LocalizeSubControls(subControl, section, sectionHash);
                // Matching is by Name, so controls that share a name in one tree receive the same
                // entries.
                string xpath = "object[@id='" + subControl.Name + "']";
                XPathNodeIterator iter = section.Select(xpath);
                if (iter.MoveNext())
                {
                    // Every child element of the object is taken as a property whatever its
                    // element name, unlike the root case, which takes only string elements.
                    XPathNodeIterator propIter = iter.Current.SelectChildren(XPathNodeType.Element);
                    while (propIter.MoveNext())
                    {
                        string propName = propIter.Current.GetAttribute("id", "");
                        PropertyInfo propInfo = subControl.GetType().GetProperty(propName);
                        if (propInfo != null)
                        {
                            // 如果当前没有对应的属性列表，那么就保存它
                            if (sectionHash != null)
                            {
                                object obj = propInfo.GetValue(subControl, null);
                                // Same "Name.Property" key format as for the root control, so the
                                // restore step can split it back apart.
                                sectionHash.Add(subControl.Name + "." + propName, obj);
                            }

                            object newValue = TypeUtils.CastType(propIter.Current.Value, propInfo.PropertyType);
                            propInfo.SetValue(subControl, newValue, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 从哈希表中恢复控件组中控件的属性
        /// Every control under control is restored first, then control itself, so a form's own
        /// saved properties, such as its caption, come back too.
        /// </summary>
        /// <param name="control">容器控件</param>
        /// <param name="sectionHash">分组对应的缺省属性列表</param>
        private static void LocalizeSubControlsFromHash(Control control, Hashtable sectionHash)
        {
            // 遍历子控件列表
            foreach (Control subControl in control.Controls)
            {
                // 递归处理
                LocalizeSubControlsFromHash(subControl, sectionHash);
            }

            // 分析组中的属性
            foreach (String keyName in sectionHash.Keys)
            {
                // 获得对象名和属性名
                string[] strs = keyName.Split('.');
                // Example: the key "okButton.Text" splits into "okButton" and "Text".
                string objName = strs[0];
                string propName = strs[1];

                // 如果控件名称吻合
                if (objName == control.Name)
                {
                    // 获得该属性的PropertyInfo
                    PropertyInfo propInfo = control.GetType().GetProperty(propName);

                    // 设定该属性对象的值
                    if (propInfo != null)
                    {
                        // Saved values already have the property's type, so they are assigned
                        // without conversion.
                        object obj = sectionHash[keyName];
                        propInfo.SetValue(control, obj, null);
                    }
                }
            }
        }

        /// <summary>
        /// 引发事件的辅助函数，派生类如果重载了该函数，
        /// 那么派生类必须在自己的函数中显式调用它
        /// </summary>
        protected static void OnLocalize()
        {
            // 如果有订阅函数，那么就调用它
            if (Localize != null)
            {
                // The sender is null because the manager is static and has no instance.
                Localize(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 注册目标值
        /// </summary>
        public static void Register()
        {
            // Only the first call loads anything; Load(Stream) also sets this flag, so a Register
            // after it does nothing.
            if (!isRegistered)
            {
                isRegistered = true;

                LoadLastLocalization();
            }
        }

        /// <summary>
        /// 开始导航
        /// </summary>
        /// <param name="doc"></param>
        private static void StartNavigate(XPathDocument doc)
        {
            // 保存文档
            document = doc;

            // 建立导航器
            navigator = doc.CreateNavigator();
        }
        #endregion

        #region 成员定义

        /// <summary>
        /// 记录了用户上一次选择的本地化文件名
        /// </summary>
        private static string currentLocalizationFile;

        /// <summary>
        /// 记录了是否采用缺省语言的状态
        /// </summary>
        private static bool defaultLanguage;

        /// <summary>
        /// 记录各个分组的缺省属性值
        /// </summary>
        private static Hashtable defaultValues;

        /// <summary>
        /// 载入的本地化文档对象
        /// </summary>
        private static XPathDocument document;

        /// <summary>
        /// 用于立即加载的id
        /// </summary>
        private static bool isRegistered;

        /// <summary>
        /// 是否进行类别名称的本地化，默认值为True
        /// </summary>
        private static bool localizePropertyGrid;

        /// <summary>
        /// 文档导航器
        /// </summary>
        private static XPathNavigator navigator;
        #endregion
    }
}
