// Stand-in for the Unity engine: what Instantiate does, copying an object tree and its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Copies a GameObject tree with its components. The game's scripts get the fields the engine would keep
	/// (public or [SerializeField], of a type it can keep); the stand-ins' own classes get all their fields.
	/// References to objects inside the copied tree point to the copies.
	/// </summary>
	internal static class ObjectCopier
	{
		private const int MAX_DEPTH = 10;
		private const string GAME_ASSEMBLY = "Assembly-CSharp";

		public static Object Copy( Object original, Vector3? position, Quaternion? rotation )
		{
			if( original == null ) {
				throw new ArgumentException( "Instantiate: no original to copy" );
			}
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if( go == null && comp != null ) {
				go = comp.gameObject;
			}
			if( go == null ) {
				return CopyAsset( original );
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>( ReferenceEqualityComparer.Instance );
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyNode( go, null, map, pairs );
			foreach( KeyValuePair<Component, Component> pair in pairs ) {
				CopyFields( pair.Key, pair.Value, map );
			}
			root.m_Name = go.name + "(Clone)";
			root.transform.m_LocalPosition = position ?? go.transform.position;
			root.transform.m_LocalRotation = rotation ?? go.transform.rotation;
			root.transform.m_LocalScale = go.transform.localScale;
			root.m_ActiveSelf = go.m_ActiveSelf;
			if( root.activeInHierarchy ) {
				List<GameObject> tree = new List<GameObject>();
				root.CollectTree( tree );
				foreach( GameObject node in tree ) {
					if( !node.m_Destroyed && node.activeInHierarchy ) {
						node.Activated();
					}
				}
			}
			return comp != null ? (Object)map[comp] : root;
		}

		/// <summary>A copy of the node and its children, built inactive so that nothing wakes before the fields are set.</summary>
		private static GameObject CopyNode( GameObject src, GameObject parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs )
		{
			GameObject dst = new GameObject( src.name );
			dst.m_ActiveSelf = parent == null ? false : src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			Transform st = src.transform;
			Transform dt = dst.transform;
			dt.m_LocalPosition = st.m_LocalPosition;
			dt.m_LocalRotation = st.m_LocalRotation;
			dt.m_LocalScale = st.m_LocalScale;
			if( parent != null ) {
				dt.m_Parent = parent.transform;
				parent.transform.m_Children.Add( dt );
			}
			map[src] = dst;
			map[st] = dt;
			foreach( Component c in src.m_Components.ToArray() ) {
				if( c.m_Destroyed || c is Transform ) {
					continue;
				}
				Component copy = (Component)Activator.CreateInstance( c.GetType(), true );
				copy.m_GameObject = dst;
				dst.m_Components.Add( copy );
				MonoBehaviour mb = copy as MonoBehaviour;
				if( mb != null ) {
					EngineLoop.Register( mb );
				}
				map[c] = copy;
				pairs.Add( new KeyValuePair<Component, Component>( c, copy ) );
			}
			foreach( Transform child in st.m_Children.ToArray() ) {
				CopyNode( child.gameObject, dst, map, pairs );
			}
			return dst;
		}

		/// <summary>A copy of an asset that is not a game object (a material, a texture...).</summary>
		private static Object CopyAsset( Object original )
		{
			MethodInfo clone = typeof( object ).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic );
			Object copy = (Object)clone.Invoke( original, null );
			copy.m_InstanceId = new Object().m_InstanceId;
			copy.m_Name = original.name + "(Clone)";
			return copy;
		}

		private static bool IsStandIn( Type type )
		{
			return type.Assembly.GetName().Name != GAME_ASSEMBLY;
		}

		private static void CopyFields( object src, object dst, Dictionary<Object, Object> map )
		{
			CopyFields( src, dst, map, 0 );
		}

		private static void CopyFields( object src, object dst, Dictionary<Object, Object> map, int depth )
		{
			for( Type t = src.GetType(); t != null && t != typeof( object ); t = t.BaseType ) {
				if( t == typeof( Object ) || t == typeof( Component ) || t == typeof( MonoBehaviour ) ) {
					continue;
				}
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					if( f.IsInitOnly || f.IsLiteral ) {
						continue;
					}
					bool standIn = IsStandIn( t );
					if( !standIn && !IsKept( f ) ) {
						continue;
					}
					object value = f.GetValue( src );
					object copy;
					if( CopyValue( value, f.FieldType, map, depth, standIn, out copy ) ) {
						f.SetValue( dst, copy );
					}
				}
			}
		}

		/// <summary>What the engine's serializer gives a new component of the game's scripts: an empty list or array
		/// in each kept list or array field that is still null, and a new instance in each kept field of a serializable
		/// class that is still null, whose own kept fields are filled the same way.</summary>
		internal static void FillEmptyCollections( Component c )
		{
			FillEmptyFields( c, 0 );
		}

		private static void FillEmptyFields( object obj, int depth )
		{
			for( Type t = obj.GetType(); t != null && !IsStandIn( t ); t = t.BaseType ) {
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ) {
					if( f.IsInitOnly || !IsKept( f ) || f.GetValue( obj ) != null ) {
						continue;
					}
					if( f.FieldType.IsArray ) {
						f.SetValue( obj, Array.CreateInstance( f.FieldType.GetElementType(), 0 ) );
					} else if( f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof( List<> ) ) {
						f.SetValue( obj, Activator.CreateInstance( f.FieldType ) );
					} else if( f.FieldType.IsClass && f.FieldType != typeof( string ) && !typeof( Object ).IsAssignableFrom( f.FieldType ) && depth < MAX_DEPTH ) {
						object instance;
						try {
							instance = Activator.CreateInstance( f.FieldType, true );
						} catch( MissingMethodException ) {
							instance = RuntimeHelpers.GetUninitializedObject( f.FieldType );
						}
						FillEmptyFields( instance, depth + 1 );
						f.SetValue( obj, instance );
					}
				}
			}
		}

		/// <summary>A field of the game's scripts that the engine keeps: public or [SerializeField], not [NonSerialized],
		/// of a type it can keep.</summary>
		private static bool IsKept( FieldInfo f )
		{
			if( f.IsDefined( typeof( NonSerializedAttribute ), false ) ) {
				return false;
			}
			if( !f.IsPublic && !f.IsDefined( typeof( SerializeField ), false ) ) {
				return false;
			}
			if( f.IsDefined( typeof( CompilerGeneratedAttribute ), false ) ) {
				return false;
			}
			return IsKeptType( f.FieldType );
		}

		private static bool IsKeptType( Type type )
		{
			if( type.IsPrimitive || type.IsEnum || type == typeof( string ) || typeof( Object ).IsAssignableFrom( type ) ) {
				return true;
			}
			if( type.IsArray ) {
				return type.GetArrayRank() == 1 && IsKeptElement( type.GetElementType() );
			}
			if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) ) {
				return IsKeptElement( type.GetGenericArguments()[0] );
			}
			if( typeof( Delegate ).IsAssignableFrom( type ) || type.IsAbstract || type.IsInterface ) {
				return false;
			}
			return type.IsDefined( typeof( SerializableAttribute ), false );
		}

		private static bool IsKeptElement( Type type )
		{
			return !type.IsArray && !( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) ) && IsKeptType( type );
		}

		/// <summary>The value for the copy: objects of the tree mapped to their copies, lists and arrays copied,
		/// serializable classes copied deep; false when the copy should keep its own value.</summary>
		private static bool CopyValue( object value, Type fieldType, Dictionary<Object, Object> map, int depth, bool standIn, out object copy )
		{
			copy = value;
			if( value == null ) {
				return true;
			}
			Object obj = value as Object;
			if( !ReferenceEquals( obj, null ) ) {
				Object mapped;
				if( map.TryGetValue( obj, out mapped ) ) {
					copy = mapped;
				}
				return true;
			}
			Type type = value.GetType();
			// A callback on an object of the tree (as a UI event's target and method are kept) calls its copy.
			Delegate call = value as Delegate;
			if( call != null && call.Target is Object && map.TryGetValue( (Object)call.Target, out obj ) ) {
				copy = Delegate.CreateDelegate( type, obj, call.Method );
				return true;
			}
			if( type.IsValueType || value is string || value is Delegate ) {
				return true;
			}
			if( depth >= MAX_DEPTH ) {
				return standIn;
			}
			Array array = value as Array;
			if( array != null ) {
				if( array.Rank != 1 ) {
					copy = array.Clone();
					return true;
				}
				Array newArray = Array.CreateInstance( type.GetElementType(), array.Length );
				for( int i = 0; i < array.Length; i++ ) {
					object element;
					CopyValue( array.GetValue( i ), type.GetElementType(), map, depth + 1, standIn, out element );
					newArray.SetValue( element, i );
				}
				copy = newArray;
				return true;
			}
			if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( List<> ) ) {
				IList list = (IList)Activator.CreateInstance( type );
				foreach( object item in (IList)value ) {
					object element;
					CopyValue( item, type.GetGenericArguments()[0], map, depth + 1, standIn, out element );
					list.Add( element );
				}
				copy = list;
				return true;
			}
			if( type.IsGenericType && type.GetGenericTypeDefinition() == typeof( Dictionary<,> ) ) {
				IDictionary dict = (IDictionary)Activator.CreateInstance( type );
				foreach( DictionaryEntry entry in (IDictionary)value ) {
					object element;
					CopyValue( entry.Value, type.GetGenericArguments()[1], map, depth + 1, standIn, out element );
					dict[entry.Key] = element;
				}
				copy = dict;
				return true;
			}
			if( type.IsDefined( typeof( SerializableAttribute ), false ) ) {
				object instance;
				try {
					instance = Activator.CreateInstance( type, true );
				} catch( MissingMethodException ) {
					instance = RuntimeHelpers.GetUninitializedObject( type );
				}
				CopyFields( value, instance, map, depth + 1 );
				copy = instance;
				return true;
			}
			return standIn;
		}
	}
}
