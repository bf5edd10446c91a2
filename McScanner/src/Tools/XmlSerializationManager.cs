/*
 * Writes an object graph to XML and reads it back, guided by the metadata TypeUtils gives for each
 * type. Writing starts at a "root" element for an Atom. Value properties become attributes through
 * their converters. Entity properties become child elements named after the property: an Atom as
 * an element with its own attributes, a collection as "item" children, and images as base64 with a
 * length attribute. Reading rebuilds Atoms from the "type" attribute and matches child elements to
 * public properties by reflection. The reader and writer live in fields only for one call, so an
 * instance serves one call at a time.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Text;

namespace McScanner.Tools
{
    /// <summary>
    /// Quản lý nhập xuất xml
    /// </summary>
    public class XmlSerializationManager
    {
        private XmlTextReader r;
        private XmlTextWriter w;

        #region serialize methods

        /// <summary>
        /// The file overload closes its writer and so the file. The Stream and TextWriter overloads
        /// only flush, leaving the caller's stream open.
        /// </summary>
        public void Serialize(object serializableObject, string fileName)
        {
            w = new XmlTextWriter(fileName, Encoding.UTF8);
            try
            {
                SerializeRoot(serializableObject);
            }
            finally
            {
                w.Close();
                w = null;
            }
        }

        public void Serialize(object serializableObject, Stream stream)
        {
            w = new XmlTextWriter(stream, Encoding.UTF8);
            try
            {
                SerializeRoot(serializableObject);
            }
            finally
            {
                w.Flush();
                w = null;
            }
        }

        public void Serialize(object serializableObject, TextWriter writer)
        {
            w = new XmlTextWriter(writer);
            try
            {
                SerializeRoot(serializableObject);
            }
            finally
            {
                w.Flush();
                w = null;
            }
        }

        private void SerializeRoot(object serializableObject)
        {
            w.Formatting = Formatting.Indented;
            // Writes an XML declaration marked standalone.
            w.WriteStartDocument(true);
            SerializeEntity(serializableObject, "root");
            w.WriteEndDocument();
        }

        /// <summary>
        /// Attributes must be written before any child element, so entity properties are collected
        /// first and written after all value attributes. Null values and values that NeedSerialize
        /// rejects are left out.
        /// </summary>
        private void SerializeAtom(object o, string tagName)
        {
            w.WriteStartElement(tagName);
            w.WriteAttributeString("type", o.GetType().FullName);

            MetaType mt = TypeUtils.FindMetaType(o.GetType());
            object v;

            Hashtable entityProp = new Hashtable();
            foreach (MetaProperty prop in mt.Properties.Values)
            {
                v = prop.GetValue(o);
                if (prop.NeedSerialize(o, v) && v != null)
                {
                    if (prop.StoredMode == StoredModes.Value)
                    {
                        SerializeValue(v, prop);
                    }
                    if (prop.StoredMode == StoredModes.Entity)
                    {
                        entityProp.Add(prop.Name, v);
                    }
                }
            }
            foreach (string key in entityProp.Keys)
            {
                SerializeEntity(entityProp[key], key);
            }
            w.WriteEndElement();
        }

        private void SerializeValue(object value, MetaProperty prop)
        {
            // The invariant culture keeps numbers and dates the same on any machine, matching
            // ConvertFromInvariantString used when reading.
            string s = prop.Converter.ConvertToInvariantString(value);
            w.WriteAttributeString(prop.Name, s);
        }

        private void SerializeEntity(object o, string tagName)
        {
            // Order matters: an Atom that is also enumerable is written as an Atom, and Metafile
            // is tested before Image because it is one. An object of none of these kinds writes
            // nothing.
            if (o is Atom)
            {
                SerializeAtom(o, tagName);
            }
            else if (o is IEnumerable)
            {
                SerializeEnumerable(o, tagName);
            }
            else if (o is Metafile)
            {
                SerializeMetafile(o, tagName);
            }
            else if (o is Image)
            {
                SerializeImage(o, tagName);
            }
        }

        /// <summary>
        /// An empty collection writes no element at all, so on reading the property keeps what its
        /// constructor gave it.
        /// </summary>
        private void SerializeEnumerable(object o, string tagName)
        {
            bool elementStarted = false;
            IEnumerable e = o as IEnumerable;
            IEnumerator enumerator = e.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (!elementStarted)
                {
                    elementStarted = true;
                    w.WriteStartElement(tagName);
                }
                SerializeEntity(enumerator.Current, "item");
            }
            if (elementStarted)
            {
                w.WriteEndElement();
            }
        }

        private void SerializeMetafile(object o, string tagName)
        {
            w.WriteStartElement(tagName);
            // Re-records the metafile as EMF into memory, using a temporary TextBox's device
            // context as reference. The bytes are taken only after the Metafile and its Graphics
            // are disposed, so the recording is complete.
            using (MemoryStream ms = new MemoryStream())
            {
                using (TextBox t = new TextBox())
                {
                    using (Graphics g = t.CreateGraphics())
                    {
                        IntPtr ipHdc = g.GetHdc();
                        using (Metafile m = new Metafile(ms, ipHdc, EmfType.EmfOnly))
                        {
                            using (Graphics ge = Graphics.FromImage(m))
                            {
                                ge.PageUnit = GraphicsUnit.Document;
                                ge.DrawImage(o as Metafile, 0, 0);
                            }
                        }
                        g.ReleaseHdc(ipHdc);
                        byte[] bytes = ms.ToArray();
                        w.WriteAttributeString("length", bytes.Length.ToString());
                        w.WriteBase64(bytes, 0, bytes.Length);
                    }
                }
            }
            w.WriteEndElement();
        }

        private void SerializeImage(object o, string tagName)
        {
            w.WriteStartElement(tagName);
            Image image = (Image)o;
            // The length attribute lets DeSerializeImage size its buffer before reading the base64
            // text.
            TypeConverter imageConverter = TypeDescriptor.GetConverter(typeof(Image));

            Byte[] bytes = (Byte[])imageConverter.ConvertTo(image, typeof(Byte[]));
            w.WriteAttributeString("length", bytes.Length.ToString());
            w.WriteBase64(bytes, 0, bytes.Length);
            w.WriteEndElement();
        }

        #endregion

        #region deserialize methods

        public XmlSerializationManager()
        {
        }

        public object DeSerialize(string fileName)
        {
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                return DeSerialize(stream);
            }
        }

        public object DeSerialize(Stream stream)
        {
            r = new XmlTextReader(stream);
            // A document containing a DTD makes the reader throw instead of processing it.
            r.DtdProcessing = DtdProcessing.Prohibit;
            object o = DeSerializeRoot();
            r = null;
            return o;
        }

        public object DeSerialize(TextReader reader)
        {
            r = new XmlTextReader(reader);
            r.DtdProcessing = DtdProcessing.Prohibit;
            object o = DeSerializeRoot();
            r = null;
            return o;
        }

        /// <summary>
        /// Moves past the declaration to the first element, which must describe an Atom.
        /// </summary>
        private object DeSerializeRoot()
        {
            ReadElement();
            return DeSerializeAtom();
        }

        private object DeSerializeAtom()
        {
            string s = r.GetAttribute("type");
            Type t = TypeUtils.FindType(s);
            // An unknown type, or one that does not derive from Atom, yields null rather than an
            // instance; its element is skipped with its children.
            if (t == null || !typeof(Atom).IsAssignableFrom(t))
            {
                SkipElement();
                return null;
            }
            // The type needs a public parameterless constructor.
            ConstructorInfo ci = t.GetConstructor(new Type[0]);
            object o = ci.Invoke(null);
            MetaType mt = TypeUtils.FindMetaType(t);

            // Attributes are matched to meta-type properties by name; unknown names are ignored.
            while (r.MoveToNextAttribute())
            {
                if ((r.Name == "type") || (r.Name == "id"))
                {
                    continue; // already processed
                }
                MetaProperty prop = mt.FindProperty(r.Name);
                if (prop != null)
                {
                    object v = prop.Converter.ConvertFromInvariantString(r.Value);
                    prop.SetValue(o, v);
                }
            }
            r.MoveToElement();
            // An empty element has no children, so the object is complete with its attributes
            // alone.
            if (r.IsEmptyElement)
            {
                return o;
            }

            while (r.Read())
            {
                if (r.NodeType == XmlNodeType.EndElement) // stop on the end tag
                {
                    break;
                }
                else if (r.NodeType == XmlNodeType.Element)
                { // advance to node
                    // Child elements are matched by reflection against public properties, not
                    // through the meta-type.
                    PropertyInfo pi = t.GetProperty(r.Name);
                    if (pi != null)
                    {
                        // The collection must already exist on the object; each item element is
                        // read as an Atom and passed to the collection's single-parameter Add.
                        if (pi.PropertyType.GetInterface("IEnumerable") != null)
                        {
                            MethodInfo m = FindAddMethod(pi.PropertyType);
                            object collection = pi.GetValue(o, null);
                            if (m != null && collection != null)
                            {
                                if (!r.IsEmptyElement)
                                {
                                    while (r.Read())
                                    {
                                        if (r.NodeType == XmlNodeType.EndElement)
                                        {
                                            break;
                                        }
                                        else if (r.NodeType == XmlNodeType.Element)
                                        {
                                            object child = DeSerializeAtom();
                                            object[] p = { child };
                                            // An item of a type that is not found is left out.
                                            if (child != null)
                                                m.Invoke(collection, p);
                                        }
                                    }
                                }
                            }
                        }
                        if (typeof(Atom).IsAssignableFrom(pi.PropertyType))
                        {
                            object child = DeSerializeAtom();
                            pi.SetValue(o, child, null);
                        }
                        if (pi.PropertyType.IsSubclassOf(typeof(Image)) || (pi.PropertyType == typeof(System.Drawing.Image)))
                        {
                            object child = DeSerializeImage();
                            pi.SetValue(o, child, null);
                        }
                    }
                    // An element nothing above has read, for an unknown property or a collection
                    // that cannot be filled, is skipped with its children, so the properties after
                    // it are still read.
                    if (r.NodeType == XmlNodeType.Element)
                    {
                        SkipElement();
                    }
                }
            }
            return o;
        }

        /// <summary>
        /// The length attribute sizes the buffer; without it int.Parse throws. The stream stays
        /// open, as Image.FromStream needs for the image's lifetime.
        /// </summary>
        private object DeSerializeImage()
        {
            string lenString = r.GetAttribute("length");
            int l = int.Parse(lenString);
            Byte[] bytes = new Byte[l];

            r.ReadBase64(bytes, 0, l);
            MemoryStream m = new MemoryStream(bytes);

            return Image.FromStream(m);
        }

        private MethodInfo FindAddMethod(Type t)
        {
            MethodInfo m = t.GetMethod("Add");
            // GetMethod throws if there are several overloads. A type without a public Add, such
            // as an array or a string, gives null.
            if (m == null || m.GetParameters().Length != 1)
            {
                return null;
            }
            return m;
        }

        /// <summary>
        /// Skips the declaration, whitespace and other nodes up to the next element.
        /// </summary>
        void ReadElement()
        {
            while (r.Read() && r.NodeType != XmlNodeType.Element) ;
        }

        void ReadEndElement()
        {
            while (r.Read() && r.NodeType != XmlNodeType.EndElement) ;
        }

        /// <summary>
        /// Moves from an element to its own end tag, past its children; an empty element stays.
        /// </summary>
        void SkipElement()
        {
            // Example: an element at depth 1 reads on through its children at depth 2 and stops at
            // its end tag, back at depth 1.
            int depth = r.Depth;
            if (!r.IsEmptyElement)
                while (r.Read() && r.Depth > depth) ;
        }
        #endregion
    }
}
