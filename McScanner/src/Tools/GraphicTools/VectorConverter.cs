namespace McScanner.Tools.GraphicTools {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.Reflection;
    using System.Windows.Forms;

    /// <summary>
    /// Shown in the property grid as a "X; Y" string and written into designer code as a
    /// Vector(float, float) constructor call.
    /// </summary>
    public class VectorConverter : TypeConverter {

        /// <summary>
        /// Can convert from.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="type">The type.</param>
        /// <returns>True if possible convert.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type type) {
            return type == typeof(string) || base.CanConvertFrom(context, type);
        }

        /// <summary>
        /// Can convert to.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="type">The type.</param>
        /// <returns>True if possible convert.</returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type type) {
            if (type == typeof(InstanceDescriptor)) return true;

            return type == typeof(string) || base.CanConvertTo(context, type);
        }

        /// <summary>
        /// Convert from.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <returns>Convert from object.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string) {
                IMeasureUnitService mus = null;
                if (context != null) {
                    // get service
                    mus = (IMeasureUnitService)context.GetService(typeof(IMeasureUnitService));
                }
                if (mus == null) {
                    // Accepts ':' or ';' between the values; spaces left after the split are
                    // handled by float.Parse.
                    string[] parts = ((string)value).Split(':', ';');
                    return new Vector(float.Parse(parts[0], culture), float.Parse(parts[1], culture));
                }
                else {
                    string[] parts = ((string)value).Split(':', ';');
                    Vector vec = new Vector(float.Parse(parts[0], culture), float.Parse(parts[1], culture));
                    // Text is in the user's measure unit and is stored in the internal unit;
                    // ConvertTo does the opposite conversion.
                    return vec.ConvertUnits(mus.MeasureUnit, Unit.InternalUnit);
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Convert to.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The value.</param>
        /// <param name="destinationType">Type of the destination.</param>
        /// <returns>Convert from object</returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            Vector vect = (Vector)value;
            if (destinationType == typeof(string)) {
                IMeasureUnitService mus = null;
                if (context != null) {
                    // get service
                    mus = (IMeasureUnitService)context.GetService(typeof(IMeasureUnitService));
                }
                if (mus == null) {
                    return vect.X.ToString(culture) + "; " + vect.Y.ToString(culture);
                }
                else {
                    Vector newVect = vect.ConvertUnits(Unit.InternalUnit, mus.MeasureUnit);
                    // Rounded to three decimals so unit conversion shows no floating-point noise
                    // in the grid.
                    newVect.X = (float)Math.Round(newVect.X, 3);
                    newVect.Y = (float)Math.Round(newVect.Y, 3);
                    return newVect.X.ToString(culture) + "; " + newVect.Y.ToString(culture);
                }
            }

            if (destinationType == typeof(InstanceDescriptor)) {
                Type[] types = new Type[] { typeof(float), typeof(float) };
                ConstructorInfo c = typeof(Vector).GetConstructor(types);
                object[] values = new object[] { vect.X, vect.Y };
                return new InstanceDescriptor(c, values);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="propertyValues">The property values.</param>
        /// <returns>Vector object.</returns>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) {
            // Rebuilds the vector when X or Y is edited as a sub-property in the grid.
            return new Vector((float)(propertyValues["X"]), (float)(propertyValues["Y"]));
        }

        /// <summary>
        /// Gets the create instance supported.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Returns a values indicating whether this object supports properties using the Create Instance method.</returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) {
            return true;
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="value">The value.</param>
        /// <param name="attributes">The attributes.</param>
        /// <returns>Returns the set of properties for Vector that are specified by the attributes.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            return TypeDescriptor.GetProperties(typeof(Vector), attributes);
        }

        /// <summary>
        /// Gets the properties supported.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>Returns a value indicating whether this object supports properties. This method always returns true.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) {
            return true;
        }
    }
}
