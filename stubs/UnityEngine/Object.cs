// Stand-in for the game engine's object model: objects, game objects, components, behaviours,
// scriptable objects and the serialization attributes. No rendering; see Engine.cs for the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}

	public class GameObject : Object
	{
		private readonly List< Component > m_components = new List< Component >();
		private bool m_activeSelf = true;

		public GameObject( string a_name )
		{
			name = a_name;
		}

		public bool activeSelf { get { return m_activeSelf; } }

		public T AddComponent< T >() where T : Component
		{
			return ( T )AddComponent( typeof( T ) );
		}

		public Component AddComponent( Type a_type )
		{
			foreach( RequireComponent require in a_type.GetCustomAttributes( typeof( RequireComponent ), true ) )
			{
				if( GetComponent( require.m_Type ) == null )
				{
					AddComponent( require.m_Type );
				}
			}

			Component component = ( Component )Activator.CreateInstance( a_type );
			component.gameObject = this;
			component.name = name;
			m_components.Add( component );
			if( component is MonoBehaviour behaviour )
			{
				Engine.Register( behaviour );
			}
			return component;
		}

		public T GetComponent< T >()
		{
			return ( T )( object )GetComponent( typeof( T ) );
		}

		public Component GetComponent( Type a_type )
		{
			return m_components.Find( a_type.IsInstanceOfType );
		}

		/// <summary>
		/// Activation wakes behaviours that have not woken yet, then enables them; deactivation
		/// disables them.
		/// </summary>
		public void SetActive( bool a_value )
		{
			if( m_activeSelf == a_value )
			{
				return;
			}
			m_activeSelf = a_value;
			foreach( Component component in m_components.ToArray() )
			{
				if( component is MonoBehaviour behaviour )
				{
					Engine.SetEnabled( behaviour, a_value );
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public T GetComponent< T >()
		{
			return gameObject.GetComponent< T >();
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool m_awoken;
		internal bool m_started;

		public Coroutine StartCoroutine( IEnumerator a_routine )
		{
			// Starts the routine whether or not the object is active, unlike Unity, which refuses
			// a coroutine on an inactive game object.
			return Engine.StartCoroutine( a_routine );
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance< T >() where T : ScriptableObject, new()
		{
			T instance = new T();
			// Names the instance after its type, unlike Unity, where a new ScriptableObject has an
			// empty name.
			instance.name = typeof( T ).Name;
			return instance;
		}
	}

	[AttributeUsage( AttributeTargets.Field )]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage( AttributeTargets.Field, AllowMultiple = true )]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute( string a_header )
		{
		}
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName;
		public string menuName;
		public int order;
	}

	[AttributeUsage( AttributeTargets.Class )]
	public class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = true )]
	public class RequireComponent : Attribute
	{
		public readonly Type m_Type;

		public RequireComponent( Type a_type )
		{
			m_Type = a_type;
		}
	}
}
