/*
 * Draws one answer-grid field of a scan form: a grid of Options by Number cells, laid out by
 * Direction, with an optional rotated caption and crosses marking the answer held in Value. Count
 * setters show a message on bad input and keep the old value. OnPaint draws the caption first,
 * then the border, grid lines and crosses over it. GridSize feeds both CellSize, in points, and
 * the internal cell size used in painting, so changes to Options, Number, Direction or Size
 * reshape the grid on the next paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using McScanner.Define.Objects;
using McScanner.Tools.GraphicTools;
using McScanner.Tools;
using System.Drawing.Drawing2D;
using ElteLor.Windows.Forms;

namespace McScanner.Define.Objects
{
	/// <summary>
	/// Summary description for McField.
	/// </summary>
	[ToolboxBitmap(typeof(McField))]	
	public class McField : McControl
	{
		/// <summary>
		/// An answer character's position in this string is the option it marks, so '3' marks the
		/// fourth option of a Number field.
		/// </summary>
		public const string n_option="0123456789";
		public const string c_option="ABCDEFGHIJ";

		object value;
		int angle;
		Font font;
		Border border;
		Margins margins;
		
		TypeAnswer type=TypeAnswer.Alpha;
		int n_blank=0;
		int n_options=1;
		int n_chosens=1;
		FieldDirection direction=FieldDirection.Ver;

		/// <summary>
		/// Stays -1 until FieldNum is first assigned; Index falls back to it while fieldIdx is
		/// negative.
		/// </summary>
		int fieldNum=-1;
		int fieldIdx=-1;
		float stdDark=1;
		public McField()
		{			
			value=null;
			font=new Font("tahoma",18);
			angle=0;
			border=new Border(new BorderLine(LineStyle.Solid,System.Drawing.Color.Blue,0.1f));
			margins=new Margins(0,0,0,0);
		}

		#region Property
		[Stored(StoredModes.Value)]
		[System.ComponentModel.Category("Quan trọng")]
		public int BlankNumber
		{
			get{return n_blank;}
			set 
			{
				// Zero is allowed here, unlike Options and Number.
				if(value>=0)
					n_blank=value;
				else
					MsgBox.Show("Phải nhập số dương hoặc số 0!",PubVars.ProNameBrief);
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string FieldName
		{
			get{return Name;}
			set{Name=value;}
		}

		[System.ComponentModel.Browsable(false)]
		[Stored(StoredModes.Value)]
		public float StdDark
		{
			get{return stdDark;}
			set{stdDark=value;}
		}

		[Stored(StoredModes.Value)]
		[System.ComponentModel.Category("Quan trọng")]
		public int Options
		{
			get{return n_options;}
			set
			{
				// Must be at least 1, since the cell sizes divide the field size by the grid
				// counts.
				if(value>0)
					n_options=value;
				else
					MsgBox.Show("Phải nhập số dương!",PubVars.ProNameBrief);
			}
		}		
		[Stored(StoredModes.Value)]
		[System.ComponentModel.Category("Quan trọng")]
		public int Number
		{
			get{return n_chosens;}
			set
			{
				if(value>0)
					n_chosens=value;
				else
					MsgBox.Show("Phải nhập số dương!",PubVars.ProNameBrief);
			}
		}		
		[Stored(StoredModes.Value)]
		[System.ComponentModel.Category("Quan trọng")]
		public FieldDirection Direction
		{
			get{return direction;}
			set{direction=value;}
		}		
		[Stored(StoredModes.Value)]
		[System.ComponentModel.Category("Quan trọng")]
		public TypeAnswer Type
		{
			get{return type;}
			set{type=value;}
		}
		[Stored(StoredModes.Value)]
		[System.ComponentModel.Browsable(false)]
		public int FieldNum
		{
			get{return fieldNum;}
			set
			{
				fieldNum=value;
				// Only the first FieldNum assignment seeds the index; later FieldNum changes leave
				// Index alone.
				if(fieldIdx==-1)
					fieldIdx=value;
			}
		}

		[Stored(StoredModes.Value)]
		[System.ComponentModel.Category("Quan trọng")]
		public int Index
		{
			get
			{
				if(fieldIdx<0)
					return this.fieldNum;
				return fieldIdx;
			}
			set
			{
				if(value>=0)
					fieldIdx=value;
				else
					MsgBox.Show("Phải nhập số dương!",PubVars.ProNameBrief);
			}
		}

		#endregion

		#region McField Features
		[System.ComponentModel.Browsable(false)]
		public Point GridSize
		{
			get
			{
				// Horizontal fields run options down the rows and answer positions across the
				// columns; vertical ones do the reverse. Example: Options 4, Number 5, Ver gives
				// X=5 rows, Y=4 columns.
				int rows=this.Direction==FieldDirection.Hor?this.Options:this.Number;
				int cols=this.Direction==FieldDirection.Hor?this.Number:this.Options;
				return new Point(rows,cols);
			}
		}
		PointF InternalCellSize
		{
			get
			{
				Point cells=GridSize;
				Vector v=this.Size;
				// X is the cell height (height over GridSize.X) and Y the cell width (width over
				// GridSize.Y), in internal units; PaintBorder reads them in this order.
				return new PointF(v.Y/cells.X,this.Size.X/cells.Y);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public PointF CellSize
		{
			get
			{
				Point cells=GridSize;
				Vector v=this.Size;
				v=new Vector(Unit.Convert(v.X,Unit.InternalUnit,Unit.Point),Unit.Convert(this.Size.Y,Unit.InternalUnit,Unit.Point));
				return new PointF(v.Y/cells.X,v.X/cells.Y);
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int Left
		{
			get
			{
				return (int)Math.Round(Unit.Convert(this.Bounds.Left,Unit.InternalUnit,Unit.Point));
			}			
		}
		[System.ComponentModel.Browsable(false)]
		public int Top
		{
			get
			{
				return (int)Math.Round(Unit.Convert(this.Bounds.Top,Unit.InternalUnit,Unit.Point));
			}			
		}
		[System.ComponentModel.Browsable(false)]
		public int Width
		{
			get
			{
				return (int)Math.Round(Unit.Convert(this.Bounds.Width,Unit.InternalUnit,Unit.Point));
			}			
		}
		[System.ComponentModel.Browsable(false)]
		public int Height
		{
			get
			{
				return (int)Math.Round(Unit.Convert(this.Bounds.Height,Unit.InternalUnit,Unit.Point));
			}			
		}
		[System.ComponentModel.Browsable(false)]
		public RectangleF DisplayRectangle
		{
			get{return new RectangleF(new PointF(0,0),Size);}
		}

		[System.ComponentModel.Browsable(false)]
		public Border Border { get { return this.border; } }
		[System.ComponentModel.Browsable(false)]
		public VectorRect ContentRectangle { get { return this.DisplayRectangle; } }
		[System.ComponentModel.Browsable(false)]
		public Margins Margins { get { return this.margins; } }

		#endregion

		[System.ComponentModel.DefaultValue("")]
		[Stored(StoredModes.Value)]
		[System.ComponentModel.Category("Quan trọng")]
		public string Text
		{
			get 
			{
				if(value!=null)
					return value.ToString();
				// With no value the caption is the one-based field number, e.g. fieldNum 2 gives
				// Field3.
				return "Field"+(this.fieldNum+1); 
			}
			set 
			{ 
				// Only an empty string has an effect, clearing the answer; other text is ignored.
				if(value==string.Empty)this.value=null;
			}
		}
		[System.ComponentModel.DefaultValue(null)]
		[System.ComponentModel.Browsable(false)]
		public object Value
		{
			get{return this.value;}
			set{this.value=value;}
		}
		[System.ComponentModel.Browsable(false)]
		public int Angle
		{
			get{return angle;}
			set
			{
				switch(value)
				{
					case 0:
					case 90:
					case 180:
					case 270:
						angle=value;
						break;
				}
			}
		}
		[System.ComponentModel.Browsable(false)]
		public Font Font
		{
			get{return font;}
		}
		[System.ComponentModel.Browsable(false)]
		public ContentAlignment TextAlign
		{
			get{return ContentAlignment.MiddleCenter;}
		}
		protected override void OnPaint(PaintArguments args)
		{
			PaintContent(args);
			PaintBorder(args);
		}
		
		protected void PaintBorder(PaintArguments args)
		{
			System.Drawing.Graphics g=args.Graphics;
			System.Drawing.RectangleF rect=this.DisplayRectangle;
			if(Border!=null)
				Border.DrawBorder(g,rect);
			PointF cellSize=InternalCellSize;
			// cw is the column width and ch the row height.
			float cw=cellSize.Y,ch=cellSize.X;
			{
				Point max=this.GridSize;
				// rows holds the column count and cols the row count, so the first loop draws the
				// inner vertical lines and the second the inner horizontal ones.
				int rows=max.Y,cols=max.X;
				Pen pen=Pens.Red;
				for(int i=1;i<rows;i++)
					g.DrawLine(pen,i*cw,0,i*cw,this.Size.Y);
				for(int j=1;j<cols;j++)
					g.DrawLine(pen,0,j*ch,this.Size.X,j*ch);				
				if(value!=null)
				{
					pen=Pens.Blue;
					string ans=value.ToString();
					int k=0;
					// YesNo recognises only '1'; any other type matches nothing, so only Multi
					// marks get drawn.
					string op=type==TypeAnswer.Alpha?c_option:"";
					op=type==TypeAnswer.Number?n_option:op;
					op=type==TypeAnswer.YesNo?"1":op;
					for(int i=0;i<ans.Length;i++)
					{
						// Character i is an answer position and k its option. Example: Alpha, Ver,
						// value "CA" crosses row 0 column 2, then row 1 column 0; lowercase
						// letters are not matched.
						k=op.IndexOf(ans[i]);
						if(k>=0)
						{
							if(this.direction==FieldDirection.Hor)
							{
								g.DrawLine(pen,i*cw,k*ch,(i+1)*cw,(k+1)*ch);
								g.DrawLine(pen,(i+1)*cw,k*ch,i*cw,(k+1)*ch);							
							}
							else
							{
								g.DrawLine(pen,k*cw,i*ch,(k+1)*cw,(i+1)*ch);
								g.DrawLine(pen,(k+1)*cw,i*ch,k*cw,(i+1)*ch);																
							}
						}
						else if(ans[i]==PubVars.Multi)
						{
							// A Multi character crosses the whole strip of Options cells for that
							// position.
							if(this.direction==FieldDirection.Hor)
							{
								g.DrawLine(pen,i*cw,0,(i+1)*cw,this.Options*ch);
								g.DrawLine(pen,(i+1)*cw,0,i*cw,this.Options*ch);							
							}
							else
							{
								g.DrawLine(pen,0,i*ch,this.Options*cw,(i+1)*ch);
								g.DrawLine(pen,0,(i+1)*ch,this.Options*cw,i*ch);							
							}
						}
					}

				}
			}
		}

		protected void PaintContent(PaintArguments args)
		{
			System.Drawing.Brush textBrush;
			System.Drawing.Graphics g=args.Graphics;
			VectorRect r=this.ContentRectangle;
			System.Drawing.RectangleF rect=r;
			GraphicsContainer container=null;
			// The container undoes the rotation and the Document page unit at EndContainer, so
			// PaintBorder draws unrotated.
			if(Angle!=0)
			{
				container=g.BeginContainer();
				g.PageUnit=GraphicsUnit.Document;
				rect=RotateGraphics(Angle,g,r);
			}
			

			textBrush=new SolidBrush(Color.Black);
			PaintText(g,textBrush,rect);
			textBrush.Dispose();
	
			if(Angle!=0)g.EndContainer(container);
		}
		protected override void PopulateProperties(McControl production)
		{
			base.PopulateProperties(production);
			McField field=production as McField;
			field.Angle=Angle;
			field.Text=this.Text;	
			field.Angle=this.Angle;
		}
		private RectangleF RotateGraphics(float angle,System.Drawing.Graphics g,RectangleF r)
		{
			RectangleF textRect=r;
			// Moves the origin to the corner, shifts it so the rotated box stays inside the field,
			// rotates, then moves back. At 90 and 270 the text box swaps sides: a 40 by 100 field
			// lays its text in a 100 by 40 box.
			g.TranslateTransform(r.Left,r.Top);
			switch (Angle)
			{
				case 90: 
					textRect=new RectangleF(r.Left,r.Top,r.Height,r.Width);
					g.TranslateTransform(r.Width,0);
					break;
				case 180: 
					g.TranslateTransform(r.Width,r.Height);
					break;
				case 270: 
					textRect=new RectangleF(r.Left,r.Top,r.Height,r.Width);
					g.TranslateTransform(0,r.Height);
					break;
			}
			g.RotateTransform(angle);
			g.TranslateTransform(-r.Left,-r.Top);
			return textRect;
		}

		public override void InitNew()
		{
			base.InitNew ();
			// Clears Value through the Text setter, so the new field shows its default caption.
			Text="";
		}

		protected void PaintText(System.Drawing.Graphics g,System.Drawing.Brush textBrush,VectorRect textRect)
		{
			g.DrawString(this.Text,this.Font,textBrush,textRect);
		}		
	}	
}
