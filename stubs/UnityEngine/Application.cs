// Stand-in for the game engine's Application, PlayerPrefs and JsonUtility. The paths sit beside
// the program unless a host sets them; PlayerPrefs are kept in a file under persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static string dataPath = Path.Combine( AppContext.BaseDirectory, "Data" );
		public static string persistentDataPath = Path.Combine( AppContext.BaseDirectory, "PersistentData" );
		public static string streamingAssetsPath = Path.Combine( AppContext.BaseDirectory, "StreamingAssets" );
		public static string identifier = "com.studio.game";
		public static string version = "1.0.0";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// Stand-in only: the last address opened, for the host to read.
		/// </summary>
		public static string LastOpenedURL;

		/// <summary>
		/// Opens nothing, unlike Unity, which hands the address to the system; it only logs the
		/// address and keeps it in LastOpenedURL.
		/// </summary>
		public static void OpenURL( string a_url )
		{
			Debug.Log( "OpenURL: " + a_url );
			LastOpenedURL = a_url;
		}
	}

	public static class PlayerPrefs
	{
		private const string c_fileName = "PlayerPrefs.json";
		private static Dictionary< string, string > s_values;
		private static string s_loadedFrom;

		private static Dictionary< string, string > Values
		{
			get
			{
				string path = Path.Combine( Application.persistentDataPath, c_fileName );
				if( s_loadedFrom != path )
				{
					s_loadedFrom = path;
					s_values = File.Exists( path ) ? JsonConvert.DeserializeObject< Dictionary< string, string > >( File.ReadAllText( path ) ) : new Dictionary< string, string >();
				}
				return s_values;
			}
		}

		public static bool HasKey( string a_key )
		{
			return Values.ContainsKey( a_key );
		}

		public static string GetString( string a_key, string a_defaultValue = "" )
		{
			return Values.TryGetValue( a_key, out string value ) ? value : a_defaultValue;
		}

		public static void SetString( string a_key, string a_value )
		{
			Values[ a_key ] = a_value;
			// Writes the whole file on every set, unlike Unity, which writes PlayerPrefs to disk
			// only on Save or on quit.
			Save();
		}

		public static int GetInt( string a_key, int a_defaultValue = 0 )
		{
			// Parses whatever string is stored, so a value set with SetString("k", "5") reads back
			// as 5; Unity keeps ints and strings apart and would give the default.
			return int.TryParse( GetString( a_key ), out int value ) ? value : a_defaultValue;
		}

		public static void SetInt( string a_key, int a_value )
		{
			SetString( a_key, a_value.ToString() );
		}

		public static void Save()
		{
			Directory.CreateDirectory( Application.persistentDataPath );
			File.WriteAllText( Path.Combine( Application.persistentDataPath, c_fileName ), JsonConvert.SerializeObject( Values ) );
		}
	}

	/// <summary>
	/// Public fields and private [SerializeField] ones, no properties, as the engine serializes.
	/// </summary>
	public static class JsonUtility
	{
		private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

		public static string ToJson( object a_obj, bool a_prettyPrint = false )
		{
			return JsonConvert.SerializeObject( a_obj, a_prettyPrint ? Formatting.Indented : Formatting.None, s_settings );
		}

		public static T FromJson< T >( string a_json )
		{
			return string.IsNullOrWhiteSpace( a_json ) ? default( T ) : JsonConvert.DeserializeObject< T >( a_json, s_settings );
		}

		private class FieldResolver : DefaultContractResolver
		{
			protected override List< MemberInfo > GetSerializableMembers( Type a_type )
			{
				List< MemberInfo > fields = new List< MemberInfo >();
				for( Type type = a_type; type != null && type != typeof( object ); type = type.BaseType )
				{
					fields.AddRange( type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly )
						.Where( field => ( field.IsPublic || field.IsDefined( typeof( SerializeField ) ) ) && !field.IsDefined( typeof( NonSerializedAttribute ) ) && !field.IsInitOnly ) );
				}
				return fields;
			}

			protected override JsonProperty CreateProperty( MemberInfo a_member, MemberSerialization a_memberSerialization )
			{
				JsonProperty property = base.CreateProperty( a_member, a_memberSerialization );
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}
	}
}

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			// Gives the machine name, unlike Unity, which gives an identifier for the device.
			get { return System.Environment.MachineName; }
		}
	}
}
