// Stand-in for the Firebase Remote Config SDK. The "server" is ServerValues, a stand-in-only
// dictionary that a host or a test fills; a fetch copies it while the internet is reachable.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus
	{
		Pending,
		Success,
		Failure
	}

	public class ConfigInfo
	{
		public LastFetchStatus LastFetchStatus { get; internal set; }
		public DateTime FetchTime { get; internal set; }
	}

	public struct ConfigValue
	{
		public string StringValue { get; internal set; }
	}

	public static class FirebaseRemoteConfig
	{
		/// <summary>
		/// Stand-in only: the values the server holds.
		/// </summary>
		public static Dictionary< string, string > ServerValues;
		private static Dictionary< string, string > s_fetched;
		private static Dictionary< string, string > s_active;
		private static ConfigInfo s_info;

		public static ConfigInfo Info { get { return s_info ?? ( s_info = new ConfigInfo() ); } }

		public static Task FetchAsync( TimeSpan a_cacheExpiration )
		{
			if( Application.internetReachability == NetworkReachability.NotReachable )
			{
				Info.LastFetchStatus = LastFetchStatus.Failure;
				return Task.FromException( new InvalidOperationException( "Remote config fetch failed: no network" ) );
			}
			s_fetched = new Dictionary< string, string >( ServerValues ?? new Dictionary< string, string >() );
			Info.LastFetchStatus = LastFetchStatus.Success;
			Info.FetchTime = DateTime.UtcNow;
			return Task.CompletedTask;
		}

		public static bool ActivateFetched()
		{
			if( s_fetched == null )
			{
				return false;
			}
			s_active = s_fetched;
			s_fetched = null;
			return true;
		}

		public static ConfigValue GetValue( string a_key )
		{
			string value = null;
			s_active?.TryGetValue( a_key, out value );
			return new ConfigValue { StringValue = value ?? string.Empty };
		}
	}
}
