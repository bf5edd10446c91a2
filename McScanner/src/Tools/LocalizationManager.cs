/*
 * Loads an XML string table and uses XPath queries over it to localize text and control properties
 * at run time. Every lookup addresses a section element by id and a string or object element by id
 * inside it. When no table is loaded or the node is missing, it falls back to a caller-supplied
 * default. Loading a table from a stream or a file replaces the static document and navigator,
 * then raises the Localize event so listeners can refresh. LocalizeControl writes the table's
 * values into a WinForms control tree by reflection. It first records the values it overwrites per
 * section, so that unloading the table later restores the originals.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Windows.Forms;
using System.Xml.XPath;

namespace McScanner.Tools {
    [NeedRegister]
	public class LocalizationManager {
		#region private members
		private static bool isRegistered = false;
        private static string currentLocalizationFile = string.Empty;
        private static bool defaultLanguage = true;
        private static XPathDocument document;
        private static XPathNavigator navigator;
        private static bool localizePropertyGrid = true;
        /// <summary>
        /// Per-section maps from "ControlName.PropertyName" to the value that property had before
        /// localization, used to restore controls when no table is loaded.
        /// </summary>
        private static Hashtable defaultValues = new Hashtable();
        #endregion

        #region events
        /// <summary>
        /// Raised with a null sender after each Load; handlers re-query their strings.
        /// </summary>
        public static event EventHandler Localize;
        #endregion
		#region ctors
		private LocalizationManager() {}
		#endregion
        #region properties
        public static string CurrentLocalizationFile {
            get {
                return currentLocalizationFile;
            }
        }

        public static bool DefaultLanguage {
            get {
                return defaultLanguage;
            }
        }

        internal static XPathDocument Document {
            get {
                return document;
            }
        }

        public static bool LocalizePropertyGrid {
            get {
                return localizePropertyGrid;
            }
            set {
                localizePropertyGrid = value;
            }
        }

        public static bool RightToLeft {
            get {
                // True only when the table's CommonStrings section maps RightToLeft to exactly
                // "Yes"; with no table the default "No" gives false.
                return GetString("CommonStrings", "RightToLeft", "No") == "Yes";
            }
        }
        #endregion

        #region methods
        public static string GetCategoryName(string originalName) {
            // With LocalizePropertyGrid off, names pass through unchanged; otherwise an unknown
            // name maps to itself.
            if(!LocalizePropertyGrid)
                return originalName;
            return GetString("Categories", originalName, originalName);
        }

        public static string GetFormattedString(string id, string defaultValue, params object[] parameters) {
            // The format string comes from CommonStrings, or from defaultValue when not found, and
            // string.Format then fills it with parameters.
            return string.Format(GetString("CommonStrings", id, defaultValue), parameters);
        }

        public static string GetPropertyName(string originalName) {
            if(!LocalizePropertyGrid)
                return originalName;
            return GetString("Properties", originalName, originalName);
        }

        public static string GetPropertyString(string section, string obj, string prop, string defaultValue) {
            if(document == null)
                return defaultValue;
            // Looks one level deeper than GetString: a string element inside an object element
            // inside the section. Only the first match is used.
            string xpath = "//section[@id='" + section + "']/object[@id='" + obj + "']/string[@id='" + prop + "']/text()";
            XPathNodeIterator node = navigator.Select(xpath);
            if(!node.MoveNext())
                return defaultValue;
            return node.Current.ToString();
        }

        private static Hashtable GetSectionHashtable(string section) {
            // Creates and stores an empty table the first time a section is requested, so later
            // calls return the same instance.
            if(!defaultValues.Contains(section)) {
                Hashtable hash = new Hashtable();
                defaultValues.Add(section, hash);
                return hash;
            }
            else
                return (Hashtable)defaultValues[section];
        }

        public static string GetString(string section, string id, string defaultValue) {
            return GetString(section, id, defaultValue, false);
        }

		public static string GetString(string section, string id, string defaultValue, bool fontSetting) {
            string result = defaultValue;
            if(document != null) {
                // For section "Categories" and id "Layout", the query returns the text of
                // //section[@id='Categories']/string[@id='Layout'].
                string xpath = "//section[@id='" + section + "']/string[@id='" + id + "']/text()";
                XPathNodeIterator node = null;
                node = navigator.Select(xpath);
                if(node != null && node.MoveNext()) {
                    result = node.Current.ToString();
                }
            }
            // When fontSetting is true, the result, whether found or default, goes through
            // Common.FormatText.
            result = fontSetting ? Common.FormatText(result) : result;
            return result;
        }

        public static void Load(Stream stream) {
            currentLocalizationFile = string.Empty;
            defaultLanguage = false;
            // Marking the class as registered stops a later Register call from loading the last
            // saved file over this stream's table.
            isRegistered = true;
            StartNavigate(new XPathDocument(stream));
            OnLocalize();
        }

        public static void Load(string fileName) {
            // An empty name unloads the table, so lookups return their defaults and
            // LocalizeControl restores saved values.
            if(fileName != string.Empty) {
                StartNavigate(new XPathDocument(fileName));
            }
            else {
                document = null;
            }
            // Set only once the file is read: a missing or malformed file throws above and
            // leaves the language as it was.
            defaultLanguage = fileName == string.Empty;
            try {
                currentLocalizationFile = fileName;
            }
            catch {
                LoadLastLocalization();
            }
            OnLocalize();
		}

        public static void LoadLastLocalization() {
            try {
                string lastFile;
                // Reads the file name stored under the "StringFile" setting.
                lastFile = Common.ReadSetting("StringFile");
                // Doubled backslashes in the stored setting are collapsed repeatedly until none
                // remain. For example, "C:\\\\a" becomes "C:\a". The first character is kept, so
                // a network path "\\server\share" stays whole.
                while(lastFile.LastIndexOf(@"\\") > 0) {
                    lastFile = lastFile[0] + lastFile.Substring(1).Replace(@"\\", @"\");
                }
                // Any failure, from reading the setting or from loading the file, is swallowed and
                // leaves the current table in place.
                if(lastFile != string.Empty) {
                    try {
                        LocalizationManager.Load(lastFile);
                    }
                    catch {}
                }
            }
            catch {
            }
		}

		public static void LocalizeControl(Control control, string section) {
            if(document != null) {
                Hashtable defaultHash = null;
                // Defaults are captured only the first time a section is localized; later calls
                // pass null, so the original values are kept and Hashtable.Add never meets
                // duplicate keys.
                if(!defaultValues.Contains(section)) {
                    defaultHash = GetSectionHashtable(section);
                }
                string xpath = "//section[@id='" + section + "']";
                XPathNodeIterator node = navigator.Select(xpath);
                // Nothing changes when the table has no such section.
                if(node.MoveNext()) {
                    LocalizeRootProperties(control, node.Current, defaultHash);
                    LocalizeSubControls(control, node.Current, defaultHash);
                }
            }
            else {
                // Without a table, only sections that were localized earlier can be restored.
                if(!defaultValues.Contains(section))
                    return;
                Hashtable defaultHash = GetSectionHashtable(section);
                LocalizeSubControlsFromHash(control, defaultHash);
            }
        }

        private static void LocalizeRootProperties(Control control, XPathNavigator section, Hashtable sectionHash) {
            // Direct string children of the section set properties of the root control itself,
            // with the id attribute naming the property. Ids that are not public properties of the
            // control are skipped.
            string expr = "string";
            XPathNodeIterator iterator = section.Select(expr);
            while(iterator.MoveNext()) {
                string name = iterator.Current.GetAttribute("id", "");
                PropertyInfo info = control.GetType().GetProperty(name);
                if(info != null) {
                    if(sectionHash != null) {
                        object defaultValue = info.GetValue(control, null);
                        sectionHash.Add(control.Name + "." + name, defaultValue);
                    }
                    // TypeUtils.CastType converts the text to the property's type before
                    // assignment.
                    info.SetValue(control, TypeUtils.CastType(iterator.Current.Value, info.PropertyType), null);

                }
            }
        }

        private static void LocalizeSubControls(Control control, XPathNavigator section, Hashtable sectionHash) {
            foreach(Control subControl in control.Controls) {
                // Recurses first, so controls at any depth are handled; each is matched by name
                // against object elements directly under the section.
                LocalizeSubControls(subControl, section, sectionHash);
                string expr = "object[@id='" + subControl.Name + "']";
                XPathNodeIterator node = section.Select(expr);
                if(node.MoveNext()) {
                    // Every child element of the object, not only string elements, is treated as a
                    // property assignment.
                    XPathNodeIterator iterator = node.Current.SelectChildren(XPathNodeType.Element);
                    while(iterator.MoveNext()) {
                        string name = iterator.Current.GetAttribute("id", "");
                        PropertyInfo info = subControl.GetType().GetProperty(name);
                        if(info != null) {
                            if(sectionHash != null) {
                                object defaultValue = info.GetValue(subControl, null);
                                sectionHash.Add(subControl.Name + "." + name, defaultValue);
                            }
                            info.SetValue(subControl, TypeUtils.CastType(iterator.Current.Value, info.PropertyType), null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the captured defaults of every control under control, then of control itself,
        /// so a form's own caption comes back too.
        /// </summary>
        private static void LocalizeSubControlsFromHash(Control control, Hashtable sectionHash) {
            foreach(Control subControl in control.Controls)
                LocalizeSubControlsFromHash(subControl, sectionHash);
            foreach(string key in sectionHash.Keys) {
                // Keys have the form "ControlName.PropertyName"; for "okButton.Text", the stored
                // value is written back to the Text property of the control named okButton.
                string[] s = key.Split(new char[] { '.' });
                string controlName = s[0];
                string propertyName = s[1];
                if(controlName == control.Name) {
                    PropertyInfo info = control.GetType().GetProperty(propertyName);
                    if(info != null) {
                        info.SetValue(control, sectionHash[key], null);
                    }
                }
            }
        }

        protected static void OnLocalize() {
            if(Localize != null)
                Localize(null, EventArgs.Empty);
        }

		/// <summary>
		/// Đăng ký đối tượng quản trị ngôn ngữ
		/// </summary>
        public static void Register() {
            // Loads the last saved table only on the first call; later calls, and calls after
            // Load(Stream), do nothing.
            if(!isRegistered) {
                isRegistered = true;
                LoadLastLocalization();
            }
        }

        private static void StartNavigate(XPathDocument doc) {
            // The navigator is created once per document and shared by every lookup.
            document = doc;
            navigator = doc.CreateNavigator();
        }

        #endregion
    }
}
