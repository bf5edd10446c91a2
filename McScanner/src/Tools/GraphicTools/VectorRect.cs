/*
 * Stores a floating-point rectangle as a position plus a size and derives its edges, corners and
 * centre points from those four values. Containment, intersection and union are computed by
 * casting to RectangleF and wrapping the result back. Other members scale by a unit ratio, snap to
 * a grid through Vector, normalise negative sizes, and convert to integer rectangles by truncation
 * or rounding. A negative width or height is stored as given; PositiveRectangle returns a
 * normalised copy.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace McScanner.Tools.GraphicTools
{
	#region VectorRect
	/// <summary>
	/// Sequential layout keeps the four floats in declaration order (x, y, width, height) when the
	/// struct is marshalled.
	/// </summary>
	[StructLayout(LayoutKind.Sequential,Pack=8)]
	public struct VectorRect
	{
		#region | Fields

		private float x;
		private float y;
		private float width;
		private float height;
		#endregion

		#region | Constructor

		public VectorRect(float x, float y, float width, float height)
		{
			this.x=x; 
			this.y=y; 
			this.width=width; 
			this.height=height;
		}

		/// <summary>
		/// The size vector's X becomes the width and its Y the height.
		/// </summary>
		public VectorRect(Vector location, Vector size):
			this(location.X,location.Y,size.X,size.Y)
		{}

		public VectorRect(Rectangle rect):
			this(rect.X, rect.Y, rect.Width, rect.Height)
		{}

		public VectorRect(RectangleF rect):
			this(rect.X,rect.Y,rect.Width,rect.Height)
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

		public float Width
		{
			set{this.width=value;}
			get{return this.width;}
		}

		public float Height
		{
			set{this.height=value;}
			get{return this.height;}
		}

		public Vector Location
		{
			set
			{
				x=value.X;
				y=value.Y;
			}
			get
			{
				return new Vector(x,y);
			}
		}

		public Vector Size
		{
			set
			{
				width=value.X;
				height=value.Y;
			}
			get
			{
				return new Vector(width,height);
			}
		}

		public float Top
		{
			get{return y;}
		}

		/// <summary>
		/// Bottom and Right add the extent to the origin, so with a negative height Bottom lies
		/// above Top; for example, y 10 with height -4 gives Bottom 6.
		/// </summary>
		public float Bottom
		{
			get
			{
				return y+height;
			}
		}

		public float Left
		{
			get{return x;}
		}

		public float Right
		{
			get
			{
				return x+width;
			}
		}

		public Vector TopLeft
		{
			get{return new Vector(Left,Top);}
		}

		public Vector BottomLeft
		{
			get{return new Vector(Left,Bottom);}
		}

		public Vector TopRight
		{
			get{return new Vector(Right,Top);}
		}

		public Vector BottomRight
		{
			get{return new Vector(Right,Bottom);}
		}

		/// <summary>
		/// Half the width is added to x: (10, 0, 5, 0) gives CenterX 12.5.
		/// </summary>
		public float CenterX
		{
			get{return x+width/2;}
		}

		public float CenterY
		{
			get{return y+height/2;}
		}

		public Vector TopCenter
		{
			get{return new Vector(CenterX,Top);}
		}

		public Vector BottomCenter
		{
			get{return new Vector(CenterX,Bottom);}
		}

		public Vector LeftCenter
		{
			get{return new Vector(Left,CenterY);}
		}

		public Vector RightCenter
		{
			get{return new Vector(Right,CenterY);}
		}

		public Vector Center
		{
			get{return new Vector(CenterX,CenterY);}
		}

		/// <summary>
		/// Only width and height are tested: a rectangle at (5,5) with zero size is empty, while
		/// one with width 0 and height 3 is not.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				if (width!=0) return false;
				if (height!=0) return false;
				return true;
			}
		}
    
		#endregion

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		#region | Methods

		/// <summary>
		/// The product is signed, so a rectangle with exactly one negative extent yields a negative
		/// area.
		/// </summary>
		public float Area()
		{
			return width*height;
		} 

		/// <summary>
		/// Converts from one unit to another
		/// </summary>
		public VectorRect ConvertUnits(Unit fromUnit, Unit toUnit)
		{
			// Every component is scaled by the same ratio; with fromUnit.K 2 and toUnit.K 4, k is
			// 0.5 and (10,20,30,40) becomes (5,10,15,20).
			float k=fromUnit.K/toUnit.K;
			return new VectorRect(x*k,y*k,width*k,height*k);
		}

		/// <summary>
		/// Logically determines if a <see cref="Vector"/> is inside a rectangle.
		/// </summary>
		public bool Contains(Vector v)
		{
			// RectangleF.Contains counts the left and top edges as inside and the right and bottom
			// edges as outside, so (0,0,10,10) contains (0,0) but not (10,10).
			return ((RectangleF)this).Contains((PointF)v);
		}

		/// <summary>
		///  Converts a rectangle with negative width and height to a rectangle with a positive width and height
		/// </summary>
		public VectorRect PositiveRectangle()
		{
			// Taking the smaller of each pair of edges finds the true upper-left corner:
			// (10,10,-4,-6) has Right 6 and Bottom 4 and becomes (6,4,4,6).
			float left=Math.Min(Left,Right);
			float top=Math.Min(Top,Bottom);
			float width=Math.Abs(Width);
			float height=Math.Abs(Height);
			return new VectorRect(left,top,width,height);
		}

		public	VectorRect Quant(float xGrid, float yGrid)
		{
			Vector loc=Location;
			// Location and Size are each passed to Vector's quantising method on their own, rather
			// than quantising the two corners.
			return new VectorRect(loc.Quant(xGrid,yGrid),Size.Quant(xGrid,yGrid));
		}

		/// <summary>
		/// QuantX and QuantY do the same for a single axis, using Vector's single-axis variants.
		/// </summary>
		public	VectorRect QuantX(float xGrid)
		{
			Vector loc=Location;
			return new VectorRect(loc.QuantX(xGrid),Size.QuantX(xGrid));
		}

		public	VectorRect QuantY(float yGrid)
		{
			Vector loc=Location;
			return new VectorRect(loc.QuantY(yGrid),Size.QuantY(yGrid));
		}

		#region | Operators
		public bool IntersectsWith(VectorRect rect)
		{
			return ((RectangleF)this).IntersectsWith((RectangleF)rect);
		}

		public static VectorRect operator &(VectorRect a, VectorRect b)
		{
			RectangleF ra=(RectangleF)a;
			RectangleF rb=(RectangleF)b;
			// Intersect replaces ra with the overlapping area, or with an empty rectangle when the
			// two do not overlap.
			ra.Intersect(rb);
			return new VectorRect(ra);
		}

		public static VectorRect operator |(VectorRect a, VectorRect b)
		{
			RectangleF ra=(RectangleF)a;
			RectangleF rb=(RectangleF)b;
			// The union is the smallest rectangle that encloses both inputs.
			return new VectorRect(RectangleF.Union(ra,rb));
		}

		public override bool Equals(object o)
		{
			try
			{
				// Unboxing fails for null or for any object that is not a VectorRect; the catch
				// turns that into false.
				return (this==(VectorRect)o);
			}
			catch
			{
				return false;
			}
		}


		public static bool operator == (VectorRect v1, VectorRect v2)
		{
			// Equality compares the Location and Size vectors using Vector's own inequality
			// operator.
			if (v1.Location!=v2.Location) return false;
			if (v1.Size!=v2.Size) return false;
			return true;
		}

		public static bool operator != (VectorRect v1, VectorRect v2)
		{
			if (v1.Location!=v2.Location) return true;
			if (v1.Size!=v2.Size) return true;
			return false;
		}

		public override string ToString()
		{
			return "{("+Location+";"+Size+"}";
		}
		#endregion

		#region | Casts


		public static implicit operator VectorRect(Rectangle rect)
		{
			return new VectorRect(rect);
		}

		public static implicit operator VectorRect(RectangleF rect)
		{
			return new VectorRect(rect);
		}

		/// <summary>
		/// This widening is implicit, while the cast to Rectangle below is explicit because it
		/// drops fractions.
		/// </summary>
		public static implicit operator RectangleF(VectorRect rect)
		{
			return new RectangleF(rect.X,rect.Y,rect.Width,rect.Height);
		}

		#pragma warning disable 675
		public static explicit operator Rectangle(VectorRect rect)
		{
			// Each value is cast to int, which cuts toward zero: (1.7, -1.7, 3.9, 2.2) gives (1,
			// -1, 3, 2).
			return new Rectangle((int)rect.X,(int)rect.Y,(int)rect.Width,(int)rect.Height);
		}
		#pragma warning restore 675

		public Rectangle Truncate()
		{
			// Same truncation toward zero as the explicit Rectangle cast.
			return new Rectangle((int)x,(int)y,(int)width,(int)height);
		}

		public Rectangle Round()
		{
			// Math.Round without a mode rounds halves to the even neighbour, so 2.5 gives 2 and
			// 3.5 gives 4.
			return new Rectangle((int)Math.Round(x,0),(int)Math.Round(y,0),(int)Math.Round(width,0),(int)Math.Round(height,0));
		}

		public VectorRect Inflate(Vector vect){

            // Every edge moves outward by the vector, so the size grows by twice it; vector
            // (4,6) on (0,0,10,10) gives (-4,-6,18,22).
            return new VectorRect(Left - vect.Width, Top - vect.Height, (Width + (vect.Width)*2.0f), (Height + (vect.Height)*2.0f));
		}

		#endregion

		#endregion

	}
	#endregion
}
