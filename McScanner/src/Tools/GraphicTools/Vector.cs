/*
 * A two-float value type used both as a point and as a size on the drawing page. It offers unit
 * conversion, grid snapping and arithmetic and equality operators. Implicit casts convert to and
 * from the System.Drawing float types and from the integer Point and Size. Only the cast back to
 * Point is explicit, since it drops fractions.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace McScanner.Tools.GraphicTools
{
	#region Vector
	/// <summary>
	/// Two floats, x and y, read either as a point or as a size (Width is x, Height is y).
	/// </summary>
	[StructLayout(LayoutKind.Sequential), TypeConverter(typeof(VectorConverter))]
	public struct Vector
	{
		#region | Fields

		/// <summary>
		/// Sequential layout keeps x before y in memory.
		/// </summary>
		private float x;
		private float y;
		#endregion

		#region | Constructor

		public Vector(float x, float y)
		{
			this.x=x;
			this.y=y;
		}

		public Vector(PointF point):
			this(point.X,point.Y)
		{}

		public Vector(SizeF size):
			this(size.Width,size.Height)
		{}

		#endregion

		#region | Properties
		public float X
		{
			set{this.x=value;}
			get{return this.x;}
		}

		public float Y
		{
			set{this.y=value;}
			get{return this.y;}
		}

		/// <summary>
		/// Width and Height are read-only aliases of x and y, hidden from the property grid.
		/// </summary>
		[Browsable(false)]
		public float Width
		{
			get{return this.x;}
		}

		[Browsable(false)]
		public float Height
		{
			get{return this.y;}
		}

		[Browsable(false)]
		public bool IsEmpty
		{
			// Exact comparison: a tiny non-zero component makes the vector non-empty.
			get{return x==0 && y==0;}
		}
		#endregion

		public override int GetHashCode()
		{
			// Equal vectors always hash alike; (1;2) and (2;1) also collide, since XOR ignores
			// order.
			return x.GetHashCode()^y.GetHashCode();
		}

		#region | Methods

		/// <summary>
		/// Converts from one unit to another
		/// </summary>
		public Vector ConvertUnits(Unit fromUnit, Unit toUnit)
		{
			// Each component is converted on its own with the same two units.
			return new Vector(Unit.Convert(x,fromUnit,toUnit),Unit.Convert(y,fromUnit,toUnit));
		}

		/// <summary>
		/// Snaps both values to the nearest multiple of their grid step; with step 10, (14,16)
		/// gives (10,20).
		/// </summary>
		public Vector Quant(float xGrid, float yGrid)
		{
			return new Vector(Snap(x,xGrid),Snap(y,yGrid));
		}

		public Vector QuantX(float xGrid)
		{
			return new Vector(Snap(x,xGrid),y);
		}

		public Vector QuantY(float yGrid)
		{
			return new Vector(x,Snap(y,yGrid));
		}

		private static float Snap(float value, float grid)
		{
			// Math.Round rounds midpoints to even. With grid 10, 15 gives 20 but 25 also gives 20,
			// since 2.5 rounds to 2. A zero grid yields NaN.
			return (float)Math.Round(value/grid)*grid;
		}

		#region | Operators
		public static Vector operator +(Vector v1, Vector v2)
		{
			return new Vector(v1.x+v2.x,v1.y+v2.y);
		}

		public static Vector operator -(Vector v1, Vector v2)
		{
			return new Vector(v1.x-v2.x,v1.y-v2.y);
		}

		public static Vector operator -(Vector v)
		{
			return new Vector(-v.x,-v.y);
		}

		public static Vector operator *(Vector v, float k)
		{
			return new Vector(v.x*k,v.y*k);
		}

		public static Vector operator /(Vector v, float k)
		{
			// Dividing by zero follows float rules and gives infinities or NaN, not an exception.
			return new Vector(v.x/k,v.y/k);
		}

		public override bool Equals(object o)
		{
			if (!(o is Vector)) return false;
			// A boxed non-Vector, including null, is never equal.
			return this==(Vector)o;
		}

		public static bool operator ==(Vector v1, Vector v2)
		{
			// Exact float equality with no tolerance, so values that differ only by rounding
			// compare unequal.
			return v1.x==v2.x && v1.y==v2.y;
		}

		public static bool operator !=(Vector v1, Vector v2)
		{
			return !(v1==v2);
		}

		public override string ToString()
		{
			// Formats as (x;y), with each float written in the current culture, for example
			// (1.5;2).
			return "("+x+";"+y+")";
		}
		#endregion

		#region | Casts

		public static implicit operator Vector(PointF point)
		{
			return new Vector(point);
		}

		public static implicit operator Vector(SizeF size)
		{
			return new Vector(size);
		}

		public static implicit operator Vector(Point point)
		{
			return new Vector(point.X,point.Y);
		}

		public static implicit operator Vector(Size size)
		{
			return new Vector(size.Width,size.Height);
		}

		public static implicit operator PointF(Vector v)
		{
			return new PointF(v.x,v.y);
		}

		public static implicit operator SizeF(Vector v)
		{
			return new SizeF(v.x,v.y);
		}

		/// <summary>
		/// Explicit because the fraction is lost: (2.7;-2.7) becomes (2;-2).
		/// </summary>
		public static explicit operator Point(Vector v)
		{
			// Casting to int drops the fraction toward zero, as VectorRect's cast to Rectangle does.
			return new Point((int)v.x,(int)v.y);
		}
		#endregion

		#endregion
	}
	#endregion
}
