/*
 * Attribute placed on a constructor to carry an AutoConstructorKind, which is read back through
 * Kind.
 */
using System;

namespace ElteLor.Windows.Localization
{
	/// <summary>
	/// 标记构造函数采用自动参数赋值
	/// </summary>
	/// <remarks>
	/// 因为不被C#直接支持，因此，必须在对象的构造函数前使用该标记；
	/// 而如果需要自动赋值，那么对应参数必须加<see cref="ConstructorParamAttribute">参数标记</see>；
	/// 如果同时有多个构造函数，那么会选择最接近反序列化的对象状态的构造函数作为默认构造函数。
	/// 一般无需该标记。
	/// </remarks>
	[AttributeUsage( AttributeTargets.Constructor )]
	public class AutoConstructorAttribute : Attribute
	{
		/// <summary>
		/// Special unless the constructor that takes a kind supplies another value.
		/// </summary>
		AutoConstructorKind kind = AutoConstructorKind.Special;

		public AutoConstructorAttribute() { }

		public AutoConstructorAttribute( AutoConstructorKind kind )
		{
			this.kind = kind;
		}

		public AutoConstructorKind Kind
		{
			get
			{
				return this.kind;
			}
		}
	}
}
