/*
 * Describes a measurement unit by name and by K, the number of internal units in one of it, and
 * converts values between units through those factors.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace McScanner.Tools.GraphicTools
{
	[StructLayout(LayoutKind.Sequential), TypeConverter(typeof(UnitConverter))]
	public struct Unit
	{
		/// <summary>
		/// Defines the standard unit used in McPrint.
		/// </summary>
		public const GraphicsUnit StandardGraphicsUnit = GraphicsUnit.Document;
		private const float BaseUnitPerInch = 100*2;
		private string name;
		private float k;

		public Unit(string name, float k)
		{
			this.name = name;
			this.k = k;
		}

		public string Name
		{
			get { return name; }
		}

		public float K
		{
			get { return k; }
		}

		public static Unit InternalUnit
		{
			get { return new Unit("InternalUnit", 1); } 
		}

		public static Unit Millimeter
		{
			// K counts internal units per unit at 300 per inch, matching GraphicsUnit.Document at
			// 1/300 inch; a millimetre is therefore 300/25.4, about 11.81.
			get { return new Unit("Millimeter", 300f / 25.4f); }
		}

		public static Unit Centimeter
		{
			get { return new Unit("Centimeter", 300f / 2.54f); }
		}

		public static Unit Inch
		{
			get { return new Unit("Inch", 300f); }
		}

		public static Unit Pixel
		{
			get { return new Unit("Pixel", 300f / 96); } 
		}

		public static Unit Point
		{
			get { return new Unit("Point", 300f / 72); } 
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Converts value between units
		/// </summary>
		public static float Convert(float value, Unit fromUnit, Unit toUnit)
		{
			// Example: 1 inch to Millimeter gives 1 * 300 / (300/25.4) = 25.4.
			float mult = (fromUnit.K)/(toUnit.K);
			return value*mult;
		}

		public static Unit FromName(string name)
		{
			// Matching ignores case; an unrecognised name yields a Unit with an empty name and K
			// of zero.
			switch (name.ToLower())
			{
				case "inch": return Unit.Inch;
				case "pixel": return Unit.Pixel;
				case "point": return Unit.Point;
				case "millimeter": return Unit.Millimeter;
				case "centimeter": return Unit.Centimeter;
				case "internalunit": return Unit.InternalUnit;
				default: return new Unit(string.Empty, 0);
			}
		}
	}
}
