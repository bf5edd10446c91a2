/*
 * Attribute for a constructor parameter that records the name of the property whose value is meant
 * to be passed to it.
 */
using System;



namespace ElteLor.Windows.Localization
{
	/// <summary>
	/// 标注构造函数中的一个参数将作为一个类属性
	/// 这样在进行自动构造函数赋值的时候，属性就会作为
	/// 构造函数的参数
	/// </summary>
	[AttributeUsage( AttributeTargets.Parameter )]
	public class ConstructorParamAttribute : Attribute
	{
		private string sourceProperty;

		public ConstructorParamAttribute( string sourceProperty )
		{
			this.sourceProperty = sourceProperty;
		}

		/// <summary>
		/// 用于自动构造函数赋值的属性名
		/// </summary>
		public string SourceProperty
		{
			get
			{
				return this.sourceProperty;
			}
		}
	}
}
