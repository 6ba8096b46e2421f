using System;
using System.Threading.Tasks;
using Firebase.RemoteConfig;
using UnityEngine;

namespace PriraRen.Skeleton.Analytics.Managers
{
	public static class RemoteConfigValueManager
	{
		/// <summary>
		/// A remote config key and the value used while remote config cannot be used.
		/// </summary>
		public class RemoteConfigValue
		{
			public readonly string Key;
			public readonly string DefaultValue;

			public RemoteConfigValue( string a_key, string a_defaultValue )
			{
				Key = a_key;
				DefaultValue = a_defaultValue;
			}
		}
	}

	/// <summary>
	/// Fetches remote config on Start and gives its values only while the versioning helper allows.
	/// </summary>
	public class RemoteConfigManager : MonoBehaviour
	{
		public static RemoteConfigManager Instance { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			Fetch();
		}

		private void Fetch()
		{
			FirebaseRemoteConfig.FetchAsync( TimeSpan.Zero ).ContinueWith( a_task =>
			{
				if( a_task.IsCompletedSuccessfully )
				{
					FirebaseRemoteConfig.ActivateFetched();
				}
			}, TaskContinuationOptions.ExecuteSynchronously );
		}

		/// <summary>
		/// A new app version starts a new fetch; without permission the default is given.
		/// </summary>
		public bool TryGetConfigValue( RemoteConfigValueManager.RemoteConfigValue a_value, ref string a_result )
		{
			if( RemoteConfigVersioningHelper.CanUseRemoteConfig( Fetch ) )
			{
				a_result = FirebaseRemoteConfig.GetValue( a_value.Key ).StringValue;
				return true;
			}
			a_result = a_value.DefaultValue;
			return false;
		}
	}
}
