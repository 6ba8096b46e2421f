// Stand-in for the game engine's UI, events, text, audio and scene loading. No rendering: a
// button is pressed by invoking its onClick, and text is a string to read.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List< UnityAction > m_listeners = new List< UnityAction >();

		public void AddListener( UnityAction a_call )
		{
			m_listeners.Add( a_call );
		}

		public void RemoveAllListeners()
		{
			m_listeners.Clear();
		}

		public void Invoke()
		{
			foreach( UnityAction listener in m_listeners.ToArray() )
			{
				listener();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : MonoBehaviour
	{
		public void PlayOneShot( AudioClip a_clip )
		{
			Debug.Log( "Playing sound " + a_clip?.name );
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Stand-in only: the name of the last scene loaded; there is no scene data.
		/// </summary>
		public static string LoadedSceneName;

		public static void LoadScene( string a_sceneName )
		{
			Debug.Log( "LoadScene: " + a_sceneName );
			LoadedSceneName = a_sceneName;
		}
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.MonoBehaviour
	{
		public string text = string.Empty;
		public float outlineWidth;
	}
}

namespace UnityEngine
{
	/// <summary>
	/// The game service's player: a sign-in succeeds while the internet is reachable.
	/// </summary>
	public class LocalUser
	{
		internal bool m_authenticated;

		public bool authenticated
		{
			get { return m_authenticated; }
		}

		public void Authenticate( System.Action< bool > a_callback )
		{
			m_authenticated = Application.internetReachability != NetworkReachability.NotReachable;
			a_callback( m_authenticated );
		}
	}

	public static class Social
	{
		private static LocalUser s_localUser;

		public static LocalUser localUser
		{
			get { return s_localUser ?? ( s_localUser = new LocalUser() ); }
		}
	}
}
