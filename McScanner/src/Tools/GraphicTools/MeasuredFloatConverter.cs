namespace McScanner.Tools.GraphicTools {
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Shows a float kept in the internal unit as "value unit" in the designer's measure unit,
    /// and parses such text back; without an IMeasureUnitService the bare float is used.
    /// </summary>
    public class MeasuredFloatConverter : SingleConverter {

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
            if (value is string) {
                IMeasureUnitService mus = null;
                if (context != null) {
                    mus = (IMeasureUnitService)context.GetService(typeof(IMeasureUnitService));
                }
                // The unit name after the number, if typed, is ignored.
                string number = ((string)value).Trim().Split(' ')[0];
                float f = float.Parse(number, culture);
                if (mus == null) {
                    return f;
                }
                return Unit.Convert(f, mus.MeasureUnit, Unit.InternalUnit);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (destinationType == typeof(string) && value is float) {
                IMeasureUnitService mus = null;
                if (context != null) {
                    mus = (IMeasureUnitService)context.GetService(typeof(IMeasureUnitService));
                }
                if (mus == null) {
                    return ((float)value).ToString(culture);
                }
                // Rounded to three decimals, as VectorConverter does.
                float f = (float)Math.Round(Unit.Convert((float)value, Unit.InternalUnit, mus.MeasureUnit), 3);
                return f.ToString(culture) + " " + mus.MeasureUnit.Name;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
