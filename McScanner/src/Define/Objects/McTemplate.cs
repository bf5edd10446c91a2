/*
 * Represents a scan template: a collection of pages plus grid, unit and graphics settings used
 * while editing. Binary serialization goes through XML. GetObjectData writes the whole object as
 * XML bytes under the key "Data". The serialization constructor reads those bytes into a temporary
 * template and copies it into itself with Assign. ControlByName searches the pages for a control,
 * and ShouldSerializeGraphicsSettings lets design-time serialization skip graphics settings that
 * are still at their defaults.
 */
namespace McScanner.Define.Objects {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;

    using McScanner.Tools;
    using McScanner.Tools.GraphicTools;

    [Serializable()]
    public class McTemplate : McComponent, ISerializable {
        #region Field

        private float gridStep;
        private GraphicsSettings graphicsSettings;

        private bool isTemplate;
        private Unit metricUnit;
        private McPageCollection pages;
        private bool showGrid;
        private bool snapToGrid;
        private string title = "";

        #endregion Field

        public McTemplate()
            : base() {
            graphicsSettings = new GraphicsSettings();
            metricUnit = Unit.Point;
            isTemplate = true;
            showGrid = false;
            snapToGrid = false;
            gridStep = 59.05512f;
            pages = new McPageCollection(this);
        }

        protected McTemplate(SerializationInfo info, StreamingContext context)
            : this() {
            byte[] serializedData = (byte[])info.GetValue("Data", typeof(byte[]));
            if (serializedData == null) return;
            MemoryStream mstream = new MemoryStream(serializedData);
            XmlSerializationManager x = new XmlSerializationManager();
            // The cast expects the XML to describe a McTemplate; any other content throws
            // InvalidCastException.
            McTemplate v = (McTemplate)x.DeSerialize(mstream);

            this.Assign(v);
        }

        [Browsable(false)]
        public GraphicsSettings GraphicsSettings {
            get { return graphicsSettings; }
            set { graphicsSettings = value; }
        }

        #region Property(get set)

        [Category("Định dạng lưới")]
        [TypeConverter(typeof(MeasuredFloatConverter))] // to add unit of measurement label
        [DefaultValue(59.05512f)]
        public float GridStep {
            get { return gridStep; }
            set { gridStep = value; }
        }

        [Category("Tên mẫu")]
        [DefaultValue("")]
        [Stored(StoredModes.Value)]
        public string Title {
            get { return title; }
            set { title = value; }
        }

        [Browsable(false)]
        public string ImageExt {
            // Needs at least one page and a dot in the first page's ImageFile. The result keeps
            // the last dot and everything after it, so 'scan.page.jpg' gives '.jpg'.
            get { return pages[0].ImageFile.Substring(pages[0].ImageFile.LastIndexOf(".")); }
        }

        [Browsable(false)]
        public bool IsTemplate {
            get { return isTemplate; }
            set { isTemplate = value; }
        }

        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(typeof(Unit), "Centimeter")]
        [Browsable(false)]
        public Unit MetricUnit {
            get { return metricUnit; }
            set { metricUnit = value; }
        }

        [Stored(StoredModes.Entity)]
        [Browsable(false)]
        public McPageCollection Pages {
            get { return pages; }
        }

        [Category("Định dạng lưới")]
        [DefaultValue(false)]
        public bool ShowGrid {
            get { return showGrid; }
            set { showGrid = value; }
        }

        [Category("Định dạng lưới")]
        [DefaultValue(false)]
        public bool SnapToGrid {
            get { return snapToGrid; }
            set { snapToGrid = value; }
        }

        #endregion Property(get set)

        #region Method

        public virtual void Assign(object source) {
            // A source that is not a McTemplate throws InvalidCastException; a null source fails
            // on the next line.
            McTemplate t = (McTemplate)source;

            // A new GraphicsSettings is built from the source's instance instead of assigning the
            // same reference.
            this.GraphicsSettings = new GraphicsSettings(t.GraphicsSettings);
            this.GridStep = t.GridStep;
            this.MetricUnit = t.MetricUnit;
            this.Name = t.Name;
            this.Title = t.Title;
            this.SnapToGrid = t.SnapToGrid;
            this.ShowGrid = t.ShowGrid;
            this.IsTemplate = t.IsTemplate;
            this.MetricUnit = t.MetricUnit;

            // Pages is not cleared first, so assigning into a template that already has pages
            // appends to them.
            foreach (McPage item in t.Pages) {
                this.Pages.Add(item);
            }
        }

        public McControl ControlByName(string controlName) {
            McControl control;
            // Pages are searched in order and the first match wins; no pages or no match returns
            // null.
            foreach (McPage m in this.Pages) {
                control = m.ControlByName(controlName);
                if (control != null) {
                    return control;
                }
            }

            return null;
        }

        #region ISerializable Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            MemoryStream mstream = new MemoryStream();
            XmlSerializationManager x = new XmlSerializationManager();
            x.Serialize(this, mstream);
            byte[] serializedData = mstream.ToArray();
            // The key "Data" must match the one read in the serialization constructor.
            info.AddValue("Data", serializedData, typeof(byte[]));
        }

        #endregion ISerializable Members

        #endregion Method

        #region Event

        /// <summary>
        /// Empty hook for subclasses; RaiseGenerate calls it with fresh EventArgs.
        /// </summary>
        protected virtual void OnGenerate(EventArgs e) {
        }

        protected void RaiseGenerate() {
            OnGenerate(new EventArgs());
        }

        #endregion Event


        [ExcludeDocumentation]
        public bool ShouldSerializeGraphicsSettings() {
            // Follows the ShouldSerialize<Property> convention: design-time serializers and the
            // property grid treat GraphicsSettings as changed only when IsDefault is false.
            return !this.GraphicsSettings.IsDefault();
        }
    }
}
