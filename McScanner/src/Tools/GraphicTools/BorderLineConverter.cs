/*
 * Converts BorderLine values to and from text of width, style and color separated by spaces, and
 * rebuilds a BorderLine from Style, Color and Width entries. Other conversions fall through to
 * UniTypeConverter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace McScanner.Tools.GraphicTools
{
	class BorderLineConverter : UniTypeConverter
	{
        public BorderLineConverter()
		{
		}
		#region Methods

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type type)
		{
			if( type == typeof( string ) )
				return true;
			return base.CanConvertFrom(context, type);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type type)
		{
			if( type == typeof( string ) )
				return true;
			return base.CanConvertTo(context, type);
		}

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			if( value is string )
			{
				string str = (string)value;
				char[] delimiters = new char[]  { ' ' };
				string[] strs = str.Split( delimiters );
				// width
				float width = float.Parse( strs[0], culture );
				// style
				TypeConverter converter = TypeDescriptor.GetConverter( typeof( LineStyle ) );
				LineStyle style = (LineStyle)converter.ConvertFromInvariantString( strs[1] );
				// color
				converter = TypeDescriptor.GetConverter( typeof( System.Drawing.Color ) );
				string colorStr = string.Empty;
				// Every part from index 2 on is joined without spaces, so a color written as "255,
				// 0, 0" splits into three parts and becomes "255,0,0" again.
				for( int i = 2; i < strs.Length; ++i )
					colorStr += strs[i];
				System.Drawing.Color color = (System.Drawing.Color)converter.ConvertFromInvariantString( colorStr );
				// make BorderLine
				return new BorderLine( style, color, width );
			}
			return base.ConvertFrom (context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
		{
			BorderLine bl = (BorderLine)value;
			if( destinationType == typeof( string ) )
			{
				TypeConverter converter = TypeDescriptor.GetConverter( typeof( System.Drawing.Color ) );
				// Width is written with the given culture, so reading back with the same culture
				// parses it; the color is written invariantly to match ConvertFrom.
				string[] strs = new string[] { bl.Width.ToString( culture ), " ", bl.Style.ToString(), " ", converter.ConvertToInvariantString( bl.Color ) };
				return String.Concat( strs );
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}

		public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
		{
			// Each of the three keys must be present and hold exactly the unboxed type, or the
			// casts throw.
			return new BorderLine( (LineStyle)propertyValues["Style"],
				(System.Drawing.Color)propertyValues["Color"], (float)propertyValues["Width"] );
		}
		#endregion
	}
}
