/*
 * Marks a property for storage and carries how it is stored (StoredMode) and which kind it is
 * stored as (StoredType); MetaType reads it to choose which properties to describe.
 */
using System;

namespace ElteLor.Windows.Localization
{
	/// <summary>
	/// 标记指示该属性需要被序列化
	/// </summary>
	[AttributeUsage( AttributeTargets.Property )]
	public class StoredAttribute : Attribute
	{
		/// <summary>
		/// Defaults are Value mode and All types; the other constructors set these first and then
		/// overwrite them with their arguments.
		/// </summary>
		public StoredAttribute() 
		{
			this.storedType = StoredTypes.All;
			this.storedMode = StoredModes.Value;
		}

		public StoredAttribute( StoredModes storedMode )
		{
			this.storedType = StoredTypes.All;
			this.storedMode = StoredModes.Value;
			this.storedMode = storedMode;
		}

		public StoredAttribute( StoredModes storedMode, StoredTypes storedType )
		{
			this.storedType = StoredTypes.All;
			this.storedMode = StoredModes.Value;
			this.storedType = storedType;
			this.storedMode = storedMode;
		}
	
		#region properties

		public StoredModes StoredMode
		{
			get
			{
				return this.storedMode;
			}
		}

		public StoredTypes StoredType
		{
			get
			{
				return this.storedType;
			}
		}
		#endregion 

		#region members

		/// <summary>
		/// 属性的保存方式
		/// </summary>
		private StoredModes storedMode;

		/// <summary>
		/// 属性的保存类别
		/// </summary>
		private StoredTypes storedType;

		#endregion
	}
}
