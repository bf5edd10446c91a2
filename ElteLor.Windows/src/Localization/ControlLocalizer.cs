using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace ElteLor.Windows.Localization
{
	/// <summary>
	/// 窗体控件本地化工具
	/// </summary>
	[NeedRegister]
	[ToolboxItem(false)]
	public class ControlLocalizer : Component
	{
		#region Constructors
		/// <summary>
		/// The container becomes responsible for disposing this component, and disposing removes
		/// the static Localize subscription.
		/// </summary>
		public ControlLocalizer( System.ComponentModel.IContainer container )
		{
			this.components = null;
			this.section = String.Empty;
			this.needMirror = false;

			// The static event keeps a reference to this instance until Dispose unsubscribes it.
			LocalizationManager.Localize += new System.EventHandler(LocalizationChanged);

			container.Add( this );
			InitializeComponent();
		}

		public ControlLocalizer()
		{
			this.components = null;
			this.section = String.Empty;
			this.needMirror = false;
			LocalizationManager.Localize += new System.EventHandler(LocalizationChanged);
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// 需要本地化的窗体
		/// </summary>
		public Control Control
		{
			set
			{
				// 如果重复设置本地化工具的控件，直接退出
				if ( value == this.control )
				{
					return;
				}

				// 撤销之前的事件处理函数
				if ( this.control != null )
				{
					this.control.HandleCreated -= new System.EventHandler(ControlLoad);
				}

				this.control = value;

				// 为新窗体注册事件处理函数
				if ( this.control != null )
				{
					// Localization runs when the handle is created, not at assignment; each new
					// handle localizes again.
					this.control.HandleCreated += new System.EventHandler(ControlLoad);
				}

				// 以下代码不用在设计时刻起作用
				if ( this.DesignMode )
				{
					return;
				}
				// 对于窗体，根据当前语言设置是否需要按照从左到右书写进行镜像化
				Form form = this.control as Form;
				if ( form != null )
				{
					// Only a Form gets its RightToLeft set here, and this happens at assignment
					// time, before any handle exists.
					form.RightToLeft = LocalizationManager.RightToLeft ? RightToLeft.Yes : RightToLeft.No;
				}
			}
			get
			{
				return this.control;
			}
		}

		/// <summary>
		/// 指示当前窗体是否需要使用
		/// 从右向左书写镜像化<see cref="PerformLocalization" />
		/// </summary>
		[DefaultValue( false )]
		public bool NeedMirror
		{
			get
			{
				return this.needMirror;
			}

			set
			{
				this.needMirror = value;
			}
		}

		/// <summary>
		/// 配置文件中本地化信息的章节标记
		/// </summary>
		public string Section
		{
			get
			{
				return this.section;
			}
			set
			{
				this.section = value;
			}
		}

		private void ControlLoad(Object sender, EventArgs e)
		{
			this.PerformLocalization();
		}

		/// <summary>
		/// 资源回收
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// A new delegate for the same method and target compares equal, so this removes
				// the subscription added in the constructor.
				LocalizationManager.Localize -= new System.EventHandler(LocalizationChanged);
			}
			
			base.Dispose(disposing);
		}

		private void FormLoad(Object sender, EventArgs e)
		{
			( this.control as Form ).RightToLeft = RightToLeft.Yes;
		}

		/// <summary>
		/// 获取对象中属性的本地化字符串
		/// </summary>
		/// <param name="id">对应的属性名称</param>
		/// <param name="defaultValue">属性缺省值</param>
		/// <returns>本地化字符串</returns>
		public string GetString( string id, string defaultValue )
		{
			return GetString( id, defaultValue, false );
		}

		/// <summary>
		/// 获取对象中属性的本地化字符串
		/// </summary>
		/// <param name="id">对应的属性名称</param>
		/// <param name="defaultValue">属性缺省值</param>
		/// <returns>本地化字符串</returns>
		public string GetString( string id, string defaultValue, bool fontSetting )
		{
			return LocalizationManager.GetString( this.section, id, defaultValue , fontSetting );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		private void LocalizationChanged(object sender, EventArgs e)
		{
			this.PerformLocalization();
		}

		/// <summary>
		/// 从左到右镜像化窗体
		/// </summary>
		/// <remarks>
		/// 在RTL(Right To Left)书写的情况下，不同的窗体的构成虽然可以支持从左到右书写，
		/// 但是仍然会有一些细节并不是同步变化的，需要使用该方法从左到右镜像化窗体
		/// </remarks>
		/// <param name="control">需要镜像化的控件</param>
		private void Mirror( Control control )
		{
			// 特殊处理选项窗口
			if ( control is TabControl )
			{
				// Tab pages are not moved themselves, because the TabControl positions them; only
				// their children are mirrored.
				foreach( TabPage tabPage in ( control as TabControl ).TabPages )
				{
					Mirror( tabPage );
				}
			}
			// 其他的范型处理
			else
			{
				foreach( Control child in control.Controls )
				{
					// Each child is flipped relative to its own parent before its children are
					// handled.
					this.MirrorChild( child );
					this.Mirror( child );
				}
			}
		}

		/// <summary>
		/// 对于控件中的某一个子控件进行镜像化
		/// </summary>
		/// <param name="child">需要进行镜像化的子控件</param>
		private void MirrorChild( Control child )
		{
			// Docked children are skipped because their position follows the dock, not Left.
			if ( child.Dock != DockStyle.None )
			{
				return;
			}

			Control parent = child.Parent;
			AnchorStyles anchor = child.Anchor;
			// The anchor is cleared during the move and set to the swapped value afterwards.
			// Example: parent width 400, child Left 10, Width 100 gives a new Left of 290, keeping
			// the 10-pixel gap on the other side.
			child.Anchor = AnchorStyles.None;

			// 直接进行X轴翻转
			child.Left = parent.ClientRectangle.Width - child.Left - child.Width;

			// 交换锚定标记中向左和向右的标记位置
			AnchorStyles old = anchor;
			// Top and Bottom are kept while Left and Right swap, so Left|Right stays Left|Right.
			anchor &= ( AnchorStyles.Top | AnchorStyles.Bottom );
			if ( ( old & AnchorStyles.Left ) == AnchorStyles.Left )
			{
				anchor |= AnchorStyles.Right;
			}

			if ( ( old & AnchorStyles.Right ) == AnchorStyles.Right )
			{
				anchor |= AnchorStyles.Left;
			}

			child.Anchor = anchor;
		}

		/// <summary>
		/// 本地化引发事件
		/// </summary>
		protected virtual void OnLocalize()
		{
			if ( this.Localize != null )
			{
				this.Localize( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// 发生本地化请求
		/// </summary>
		public void PerformLocalization()
		{
			// Nothing is localized at design time or without a control, but the Localize event is
			// still raised.
			if ( ( this.control != null ) && ( !this.DesignMode ) )
			{
				// 本地化信息
				LocalizationManager.LocalizeControl( this.control, this.section );

				// 如果是RTL书写的语言而且需要从左到右镜像化，那么就镜像化控件
				// Mirroring is its own inverse, so it runs only when the wanted state changes:
				// once into a right-to-left language, once more on the way back.
				if ( ( this.NeedMirror && LocalizationManager.RightToLeft ) != this.mirrored )
				{
					this.Mirror( this.control );
					this.mirrored = !this.mirrored;
				}
			}

			this.OnLocalize();
		}

		#region 事件
		public event EventHandler Localize;
		#endregion

		#region members

		/// <summary>
		/// 需要本地化的窗体
		/// </summary>
		private Control control;

		/// <summary>
		/// 指示当前窗体是否需要使用
		/// 从右向左书写镜像化
		/// </summary>
		private bool needMirror;

		/// <summary>
		/// Whether the control's children are mirrored now
		/// </summary>
		private bool mirrored;

		/// <summary>
		/// 需要本地化的节点名称
		/// 该节点名称将作为配置文件中
		/// 的章节标识符
		/// </summary>
		private string section;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		#endregion
	}
}
