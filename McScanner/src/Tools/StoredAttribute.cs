/*
 * Property attribute holding a StoredModes and a StoredTypes value, readable but fixed after
 * construction. Arguments left out default to StoredModes.Value and StoredTypes.All; each
 * constructor sets those defaults first, then overwrites them with the arguments given.
 */
using System;
namespace McScanner.Tools
{
	[AttributeUsage( AttributeTargets.Property )]
	public class StoredAttribute : Attribute
	{
		StoredModes storedMode;
		StoredTypes storedType;

		public StoredAttribute()
		{
            this.storedType = StoredTypes.All;
            storedMode = StoredModes.Value;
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

		public StoredModes StoredMode
		{
			get
			{
				return storedMode;
			}
		}

		public StoredTypes StoredType
		{
			get
			{
				return storedType;
			}
		}
	}
}
