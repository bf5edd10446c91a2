/*
 * Wraps each browsable property of an object in a descriptor that forwards almost every member to
 * the wrapped property. Category and DisplayName are passed through Tools.LocalizationManager, and
 * IsBrowsable is forced to true. GetProperties wraps an object's top-level properties, and
 * GetChildProperties wraps nested properties the same way, so every level shown is wrapped.
 * SetValue and ResetValue read the old value, change the property, then report the change to the
 * IMcMainService obtained through the context, when both are present.
 */
using System;
using System.ComponentModel;

namespace McScanner.Define.Objects
{
    class McPropertyDescriptor : PropertyDescriptor
    {
         #region Fields
        private ITypeDescriptorContext context;
        private PropertyDescriptor underlyingProperty;
		#endregion // Fields

		#region Constructors

		/// <summary>
		/// The base gets only the name and an empty attribute array; the Attributes override hands
		/// back the wrapped property's attributes instead.
		/// </summary>
		public McPropertyDescriptor( PropertyDescriptor underlyingProperty, ITypeDescriptorContext context )
			: base( underlyingProperty.Name, new Attribute[0] )
		{
			this.underlyingProperty = underlyingProperty;
			this.context = context;
		}

		#endregion // Constructors

		#region Properties

		public override AttributeCollection Attributes
		{
			get
			{
				return underlyingProperty.Attributes;
			}
		}

		public override string Category
		{
			get
			{
                return Tools.LocalizationManager.GetCategoryName(underlyingProperty.Category);
			}
		}

		public override System.Type ComponentType
		{
			get
			{
				return underlyingProperty.ComponentType;
			}
		}

		public override TypeConverter Converter
		{
			get
			{
				return underlyingProperty.Converter;
			}
		}

		public override string Description
		{
			get
			{
				return underlyingProperty.Description;
			}
		}

		public override string DisplayName
		{
			get
            {
                return Tools.LocalizationManager.GetPropertyName(underlyingProperty.DisplayName);
			}
		}

		/// <summary>
		/// Returns true whatever the wrapped property says; the collections built here hold only
		/// properties that matched BrowsableAttribute.Yes.
		/// </summary>
		public override bool IsBrowsable
		{
			get
			{
				return true;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return underlyingProperty.IsReadOnly;
			}
		}

		public override string Name
		{
			get
			{
				return underlyingProperty.Name;
			}
		}

		public override System.Type PropertyType
		{
			get
			{
				return underlyingProperty.PropertyType;
			}
		}

		#endregion // Properties

		#region Methods

		public override bool CanResetValue( object component )
		{
			return underlyingProperty.CanResetValue( component );
		}

		public override PropertyDescriptorCollection GetChildProperties( object component, Attribute[] attributes )
		{
			// The attributes argument is ignored; child properties are always filtered by
			// BrowsableAttribute.Yes, then wrapped again with the same context.
			Attribute[] attr = new Attribute[] { BrowsableAttribute.Yes };
			PropertyDescriptorCollection browsableProperties = underlyingProperty.GetChildProperties( component, attr );
			return GetPropertiesInternal( browsableProperties, context );
		}

		public override object GetEditor( Type editorBaseType )
		{
			return underlyingProperty.GetEditor( editorBaseType );
		}

		public static PropertyDescriptorCollection GetProperties( object component, Attribute[] attributes, ITypeDescriptorContext context )
		{
			// Collect all the properties that are browsable
			Attribute[] attr = new Attribute[] { BrowsableAttribute.Yes };
			PropertyDescriptorCollection basicCollection = TypeDescriptor.GetProperties( component, attr );

			return GetPropertiesInternal( basicCollection, context );
		}

		private static PropertyDescriptorCollection GetPropertiesInternal( PropertyDescriptorCollection basic, ITypeDescriptorContext context )
		{
			// The array is sized to basic.Count and filled in enumeration order, so the wrapped
			// collection keeps the original order.
			PropertyDescriptor[] manipulated = new PropertyDescriptor[basic.Count];

			int i = 0;
			foreach( PropertyDescriptor oldProp in basic )
			{
				manipulated[i] = new McPropertyDescriptor( oldProp, context );
				++i;
			}

			return new PropertyDescriptorCollection( manipulated );
		}

		public override object GetValue( object component )
		{
			return underlyingProperty.GetValue( component );
		}

		/// <summary>
		/// Does nothing when there is no context or the context does not supply IMcMainService.
		/// </summary>
		private void RaisePropertyChanged( object component, object oldValue, object newValue )
		{
			if( this.context == null )
				return;

			Forms.IMcMainService cms = (Forms.IMcMainService)this.context.GetService(typeof(Forms.IMcMainService));

			if( cms != null )
				cms.ObjectPropertyChanged(component, Name, oldValue, newValue );
	
		}

		public override void ResetValue( object component )
		{
			// The value is read before and after the reset so the change report carries both.
			object oldValue = underlyingProperty.GetValue( component );
			underlyingProperty.ResetValue( component );
			object newValue = underlyingProperty.GetValue( component );

			RaisePropertyChanged( component, oldValue, newValue );
		}

		public override void SetValue( object component, object value )
		{
			object oldValue = underlyingProperty.GetValue( component );
			underlyingProperty.SetValue( component, value );

			// Reports the value as passed in, not one read back after the set, unlike ResetValue.
			RaisePropertyChanged( component, oldValue, value );
		}

		public override bool ShouldSerializeValue( object component )
		{
			return underlyingProperty.ShouldSerializeValue( component );
		}

		#endregion // Methods
    }
}
