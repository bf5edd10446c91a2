/*
 * Shows a modal message dialog with an icon, a message label and up to three buttons, and returns
 * a DialogResult. Each static Show overload builds a MsgBox through a matching constructor, runs
 * ShowDialog and disposes the dialog. Every constructor calls FormatDlg first, which builds the
 * controls and grows the form for tall or wide text. Only after that can it set the caption, icon
 * and button texts. Button labels come from public static strings shared by all dialogs, and the
 * click handlers turn a button back into a result by comparing its text with those strings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
	public class MsgBox : System.Windows.Forms.Form
	{
		#region Constants
		private const int csBtnWidth = 64  ;//Button Width
		private const int csBtnHeight = 24;// Button Height

		/// <summary>
		/// These are shared by every dialog. The constructors and SetEnable copy them into button
		/// texts, and btn1_Click and btn2_Click compare button text against them, so a change takes
		/// effect for dialogs built afterwards. csTitle is the caption for constructors that take
		/// no title.
		/// </summary>
		public static string csOK = "&Thoát";
		public static string csYes = "&Có";
		public static string csNo = "&Không";
		public static string csCancel = "&Trở lại";
		public static string csTitle ="";
		#endregion
		#region Controls

		private System.Windows.Forms.PictureBox iconBox;
		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.Button btn3;
		private System.Windows.Forms.Button btn2;
		private System.Windows.Forms.Button btn1;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Count NumRows of Message
		/// <summary>
		/// Counts lines by splitting on '\n' only: "a\nb\nc" gives 3, and a string with no newline,
		/// even an empty one, gives 1.
		/// </summary>
		public int getNumRows(string msg)
		{
			int msgNumRows = msg.Split("\n".ToCharArray()).Length;
			return msgNumRows;
		}
		#endregion 

		#region Count StringWidth
		/// <summary>
		/// Expands each tab to four spaces in the caller's string, measures every line in the
		/// label's font and returns how far the widest line exceeds 200 pixels, or 0 if none does.
		/// For example, a widest line of 260 returns 60. Split always yields at least one element,
		/// so value[0] exists, and lblMessage must already be created.
		/// </summary>
		public int getStrWidth(ref string msg)
		{
			msg = msg.Replace("\t","    ");
			string []value = msg.Split("\n".ToCharArray());
			int templen=0;
			Graphics g = this.CreateGraphics();
			int maxlength = (int)g.MeasureString(value[0],lblMessage.Font).Width;
			for(int i = 1;i<value.Length;i++)
			{
				templen = (int)g.MeasureString(value[i],lblMessage.Font).Width;
				if(templen>maxlength)
				{
					maxlength = templen;
				}
			}
			g.Dispose();
			if(maxlength>200)
			{
				return maxlength-200;
			}
			else
			{
				return 0;
			}
		}
		#endregion

		#region Format Dialog
		/// <summary>
		/// Must be the first call in each constructor, because it creates all the controls;
		/// touching btn1, iconBox or lblMessage before it would hit null fields. The label receives
		/// the tab-expanded text from getStrWidth.
		/// </summary>
		public void FormatDlg(string msg)
		{
			InitializeComponent();
			int numRows = getNumRows(msg);
			int width = getStrWidth(ref msg);
			lblMessage.Text = msg;
			// Each line past the first adds 12 pixels to both the form and the label, so three
			// lines grow them by 24. Extra width from getStrWidth is added to both in the same
			// way.
			if(numRows>1)
			{
				this.Size  = new Size(this.Width,this.Height+(numRows-1)*12);// Set the Dialog Size
				lblMessage.Size = new Size(lblMessage.Width,lblMessage.Height+(numRows-1)*12);// Set the Message Size
			}
			if(width>0)
			{
				this.Size = new Size(this.Width+width,this.Height);
				lblMessage.Size = new Size(lblMessage.Width+width,lblMessage.Height);
			}
		}
		#endregion

		#region Show Icon
		/// <summary>
		/// Sets the picture to a bitmap of the matching system icon; any other value leaves the
		/// picture box empty.
		/// </summary>
		public void ShowIcon(MsgBoxIcon icon)
		{
			switch (icon)
			{
				case MsgBoxIcon.csExclamation:
					iconBox.Image = SystemIcons.Exclamation.ToBitmap();
					break;
				case MsgBoxIcon.csInformation:
					iconBox.Image=SystemIcons.Information.ToBitmap();
					break;
				case MsgBoxIcon.csQuestion:
					iconBox.Image=SystemIcons.Question.ToBitmap();
					break;
				case MsgBoxIcon.csWaring:
					iconBox.Image=SystemIcons.Warning.ToBitmap();
					break;
				case MsgBoxIcon.csError:
					iconBox.Image=SystemIcons.Error.ToBitmap();
					break;		
				default :
					break;
			}
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Constructors that take no button set show only btn1, labelled csOK, and hide the other
		/// two buttons.
		/// </summary>
		public MsgBox(string msg)
		{		
			FormatDlg(msg);
			btn2.Visible = false;
			btn3.Visible = false;
			btn1.Text = csOK;
			
			this.Text = csTitle;
			ShowIcon(MsgBoxIcon.csExclamation);
		}
		public MsgBox(string msg,string title)
		{
			FormatDlg(msg);
			btn2.Visible = false;
			btn3.Visible = false;
			btn1.Text = csOK;
			
			this.Text = title;
			ShowIcon(MsgBoxIcon.csExclamation);
		}
		public MsgBox(string msg,string title,MsgBoxIcon icon)
		{
			FormatDlg(msg);
			btn2.Visible = false;
			btn3.Visible = false;
			btn1.Text = csOK;
			
			this.Text = title;
			ShowIcon(icon);
		}

		public MsgBox(string msg,MsgBoxIcon icon)
		{
			FormatDlg(msg);
			btn2.Visible = false;
			btn3.Visible = false;
			btn1.Text = csOK;
			
			this.Text = csTitle;
			ShowIcon(icon);
		}
		#endregion
		#region SetEnable
		/// <summary>
		/// Buttons run right to left from btn1 (x 311) through btn2 to btn3 (x 109). Yes/No hides
		/// btn3, while Yes/No/Cancel shows all three; any other value leaves the buttons as
		/// InitializeComponent set them.
		/// </summary>
		private void SetEnable(MsgBoxButton b)
		{
			switch (b)
			{
				case  MsgBoxButton.csOK:// OK Button
					btn2.Visible = false;
					btn3.Visible = false;
					btn1.Text = csOK;
					break;
				case MsgBoxButton.csYesNo: // Yes No Button
					btn3.Visible = false;
					btn2.Text = csYes;					
					btn1.Text = csNo;
					break;
				case MsgBoxButton.csYesNoCancel:// Yes No Cancel Button
					btn3.Text= csYes;
					btn2.Text = csNo;
					btn1.Text = csCancel;
					break;				
				default :
					break;
					
			}
		}
		#endregion
		#region Constructors
		public MsgBox(string msg,MsgBoxButton b)
		{
			FormatDlg(msg);
			this.Text = csTitle;
			ShowIcon(MsgBoxIcon.csExclamation);
			SetEnable(b);
		}
		public MsgBox(string msg,string title ,MsgBoxButton b)
		{
			FormatDlg(msg);
			this.Text = title;
			ShowIcon(MsgBoxIcon.csExclamation);
			SetEnable(b);
		}

		public MsgBox(string msg,MsgBoxButton b,MsgBoxIcon icon)
		{
			FormatDlg(msg);
			this.Text = csTitle;
			SetEnable(b);
			ShowIcon(icon);
		}
		public MsgBox(string msg,string title, MsgBoxButton b,MsgBoxIcon icon)
		{
			FormatDlg(msg);
			this.Text = title;
			SetEnable(b);
			ShowIcon(icon);
		}
		#endregion
		#region components
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.iconBox = new System.Windows.Forms.PictureBox();
			this.lblMessage = new System.Windows.Forms.Label();
			this.btn3 = new System.Windows.Forms.Button();
			this.btn2 = new System.Windows.Forms.Button();
			this.btn1 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.iconBox)).BeginInit();
			this.SuspendLayout();
			// 
			// iconBox
			// 
			this.iconBox.Location = new System.Drawing.Point(21, 18);
			this.iconBox.Name = "iconBox";
			this.iconBox.Size = new System.Drawing.Size(45, 40);
			this.iconBox.TabIndex = 0;
			this.iconBox.TabStop = false;
			// 
			// lblMessage
			// 
			this.lblMessage.BackColor = System.Drawing.SystemColors.Control;
			this.lblMessage.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMessage.ForeColor = System.Drawing.Color.Navy;
			this.lblMessage.Location = new System.Drawing.Point(101, 30);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(291, 39);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "ttttt ttttt ttttt ttttt ttttt ttttt ttttt auto";
			// 
			// btn3
			// 
			this.btn3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn3.ForeColor = System.Drawing.Color.Navy;
			this.btn3.Location = new System.Drawing.Point(109, 78);
			this.btn3.Name = "btn3";
			this.btn3.Size = new System.Drawing.Size(94, 29);
			this.btn3.TabIndex = 0;
			this.btn3.Text = "&Thoát";
			this.btn3.Click += new System.EventHandler(this.btn3_Click);
			// 
			// btn2
			// 
			this.btn2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn2.ForeColor = System.Drawing.Color.Navy;
			this.btn2.Location = new System.Drawing.Point(210, 78);
			this.btn2.Name = "btn2";
			this.btn2.Size = new System.Drawing.Size(94, 29);
			this.btn2.TabIndex = 1;
			this.btn2.Text = "&Hủy bỏ";
			this.btn2.Click += new System.EventHandler(this.btn2_Click);
			// 
			// btn1
			// 
			this.btn1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btn1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btn1.ForeColor = System.Drawing.Color.Navy;
			this.btn1.Location = new System.Drawing.Point(311, 78);
			this.btn1.Name = "btn1";
			this.btn1.Size = new System.Drawing.Size(94, 29);
			this.btn1.TabIndex = 2;
			this.btn1.Text = "button3";
			this.btn1.Click += new System.EventHandler(this.btn1_Click);
			// 
			// MsgBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 16);
			this.ClientSize = new System.Drawing.Size(421, 121);
			this.Controls.Add(this.btn1);
			this.Controls.Add(this.btn2);
			this.Controls.Add(this.btn3);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.iconBox);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MsgBox";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Form1";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.MsgBox_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MsgBox_KeyDown);
		 	((System.ComponentModel.ISupportInitialize)(this.iconBox)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Turns btn1 back into a result by its text: csCancel gives Cancel, csNo gives No, and
		/// csOK sets no result before Close.
		/// </summary>
		private void btn1_Click(object sender, System.EventArgs e)
		{
			if(this.btn1.Text == csCancel)
			{
				this.DialogResult = DialogResult.Cancel;
			}
			if(this.btn1.Text == csNo)
			{
				this.DialogResult = DialogResult.No;
			}
			Close();
		}

		/// <summary>
		/// btn3 is labelled csYes in the Yes/No/Cancel layout, so it answers Yes without checking
		/// its text.
		/// </summary>
		private void btn3_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Yes;
			Close();
		}

		/// <summary>
		/// btn2 is csYes in the Yes/No layout and csNo in Yes/No/Cancel, and its text picks the
		/// result.
		/// </summary>
		private void btn2_Click(object sender, System.EventArgs e)
		{
			if(this.btn2.Text == csYes)
			{
				this.DialogResult = DialogResult.Yes;
			}
			if(this.btn2.Text == csNo)
			{
				this.DialogResult = DialogResult.No;
			}
			Close();
		}

		/// <summary>
		/// Restores the default label for any static set to an empty string. Button texts were
		/// already copied in the constructor, so a restored value shows on later dialogs, not on
		/// this one.
		/// </summary>
		private void MsgBox_Load(object sender, System.EventArgs e)
		{
			// Language Change
			if(MsgBox.csOK == "") MsgBox.csOK = "&Thoát";
			if(MsgBox.csYes == "") MsgBox.csYes = "&Có";
			if(MsgBox.csNo == "") MsgBox.csNo = "&Không";
			if(MsgBox.csCancel == "") MsgBox.csCancel = "&Trở lại";
		}

		/// <summary>
		/// KeyPreview is on, so these keys reach the form before the focused button. Setting
		/// DialogResult on a modal form closes it with that result; Escape closes with Cancel.
		/// KeyValue is the key code, the same for small and capital letters.
		/// </summary>
		private void MsgBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData==Keys.Escape)
			{
				Close();
				return;
			}
			// Letter keys are checked whatever buttons are visible, so C answers Yes even in a box
			// that shows only one button.
			if (e.KeyValue==(int)Keys.C)
			{
				this.DialogResult=DialogResult.Yes;
				return;
			}
			if (e.KeyValue==(int)Keys.H)
			{
				this.DialogResult=DialogResult.Cancel;
				return;
			}
			if (e.KeyValue==(int)Keys.K)
			{
				this.DialogResult=DialogResult.No;
				return;
			}
			// T is the letter of both csOK and csCancel: it answers the button shown.
			if (e.KeyValue==(int)Keys.T)
			{
				this.DialogResult=(this.btn1.Text == csCancel) ? DialogResult.Cancel : DialogResult.OK;
				return;
			}
		}

		#endregion 

		#region Methods
		/// <summary>
		/// Each Show overload disposes the dialog through using once ShowDialog has returned its
		/// result.
		/// </summary>
		public static DialogResult Show(string msg)
		{
			using (MsgBox aDialog = new MsgBox(msg))
				return aDialog.ShowDialog();
		}
		public static DialogResult Show(string msg, string title)
		{
			using (MsgBox aDialog = new MsgBox(msg,title))
				return aDialog.ShowDialog();
		}
		public static DialogResult Show(string msg,string title, Form owner)
		{
			using (MsgBox aDialog = new MsgBox(msg ,title))
				return aDialog.ShowDialog(owner);
		}
		public static DialogResult Show(string msg,string title,MsgBoxIcon icon)
		{
			using (MsgBox aDialog = new MsgBox(msg,title,icon))
				return aDialog.ShowDialog();
		}
		public static DialogResult Show(string msg, MsgBoxIcon icon)
		{
			using (MsgBox aDialog = new MsgBox(msg, icon))
				return aDialog.ShowDialog();
		}
		public static DialogResult Show(string msg, MsgBoxButton b)
		{
			using (MsgBox aDialog = new MsgBox(msg, b))
				return aDialog.ShowDialog();
		}
		public static DialogResult Show(string msg, string title, MsgBoxButton b)
		{
			using (MsgBox aDialog = new MsgBox(msg, title, b))
				return aDialog.ShowDialog();
		}

		public static DialogResult Show(string msg, MsgBoxButton b, MsgBoxIcon icon)
		{
			using (MsgBox aDialog = new MsgBox(msg, b, icon))
				return aDialog.ShowDialog();
		}
		public static DialogResult Show(string msg, string title, MsgBoxButton b, MsgBoxIcon icon)
		{
			using (MsgBox aDialog = new MsgBox(msg, title, b, icon))
				return aDialog.ShowDialog();
		}
		#endregion
	}
}
