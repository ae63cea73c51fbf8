/*
 * Binds late to an object found by reflection. It checks that the object's type hierarchy contains
 * a named type and caches two methods, one taking a bool and one taking a string and a bool.
 * TryCreate finds a sibling type in the same namespace and assembly as the type it is given. It
 * caches that type's parameterless constructor in a static field shared by all later calls and
 * wraps a new instance on each call.
 */
using System;
using System.Reflection;

internal sealed class PdfBinding {
	private static ConstructorInfo sharedConstructor;

	internal readonly object WrappedObject;
	private readonly MethodInfo flagMethod;
	private readonly MethodInfo optionMethod;

	public PdfBinding( object target ) {
		try {
			this.WrappedObject = target;
			Type type = this.WrappedObject.GetType();
			PdfDocumentHandle.RequireTypeInHierarchy( type, ResourceStrings.GetString( -1833420722 ), ResourceStrings.GetString( -1833422096 ) );
			this.flagMethod = type.GetMethod( ResourceStrings.GetString( -1833422084 ), new Type[] { typeof( bool ) } );
			this.optionMethod = type.GetMethod( ResourceStrings.GetString( -1833420464 ), new Type[] { typeof( string ), typeof( bool ) } );
		}
		catch(Exception ex) {
			throw new Exception( ResourceStrings.GetString( -1833422188 ), ex );
		}
	}

	public static PdfBinding TryCreate( Type type ) {
		bool isInvalidType = false;
		try {
			if( sharedConstructor == null ) {
				// The name check runs only while no constructor is cached.
				if( !type.FullName.Contains( ResourceStrings.GetString( -1833420722 ) ) ) {
					isInvalidType = true;
					throw new ArgumentException( ResourceStrings.GetString( -1833421384 ) );
				}
				// For FullName "A.B.C" with Name "C", this gives "A.B.", trailing dot included.
				String namespacePrefix = type.FullName.Substring( 0, type.FullName.Length - type.Name.Length );
				type = type.Assembly.GetType( namespacePrefix + ResourceStrings.GetString( -1833422165 ), false );
				// If the sibling type is missing, sharedConstructor stays null, and the lookup is
				// retried on the next call.
				if( type != null ) sharedConstructor = type.GetConstructor( Type.EmptyTypes );
			}
			return sharedConstructor != null ? new PdfBinding( sharedConstructor.Invoke( null ) ) : null;
		}
		catch(Exception ex) {
			// Only a failed name check is rethrown; any other failure returns null.
			if( isInvalidType ) throw new Exception( ResourceStrings.GetString( -1833422188 ), ex );
		}
		return null;
	}

	public Type GetWrappedType() {
		return this.WrappedObject.GetType();
	}

	public void SetFlag( bool value ) {
		this.flagMethod.Invoke( this.WrappedObject, new Object[] { value } );
	}

	public void SetOption( String name, bool value ) {
		this.optionMethod.Invoke( this.WrappedObject, new Object[] { name, value } );
	}
}
