// Stand-in for the Argo cloud-save SDK and its server: users are stored by id with the time they
// were saved, and the version check compares with the minimum and latest versions that a host or a
// test sets here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Endemol.SDK.Argo.Models
{
	[Serializable]
	public class UserData
	{
	}

	[Serializable]
	public class UserV3
	{
		public UserData userData;
		public GameData gameData;
	}
}

namespace Endemol.SDK.Argo
{
	using Endemol.SDK.Argo.Models;

	public enum ArgoVersionStatus
	{
		OK,
		UPDATE_AVAILABLE,
		FORCE_UPDATE,
		INVALID
	}

	public static class ArgoService
	{
		/// <summary>
		/// Stand-in only: versions below the minimum must update, below the latest may.
		/// </summary>
		public static string MinimumVersion;
		public static string LatestVersion;
		private static Dictionary< string, KeyValuePair< string, DateTime > > s_users;

		private static Dictionary< string, KeyValuePair< string, DateTime > > Users
		{
			get { return s_users ?? ( s_users = new Dictionary< string, KeyValuePair< string, DateTime > >() ); }
		}

		public static ArgoVersionStatus CheckVersion( string a_appVersion )
		{
			Version version;
			if( !Version.TryParse( a_appVersion, out version ) )
			{
				return ArgoVersionStatus.INVALID;
			}
			if( MinimumVersion != null && version < Version.Parse( MinimumVersion ) )
			{
				return ArgoVersionStatus.FORCE_UPDATE;
			}
			if( LatestVersion != null && version < Version.Parse( LatestVersion ) )
			{
				return ArgoVersionStatus.UPDATE_AVAILABLE;
			}
			return ArgoVersionStatus.OK;
		}

		/// <summary>
		/// Stores a copy of the user and gives the time it was saved.
		/// </summary>
		public static DateTime SaveUser( string a_userId, UserV3 a_user )
		{
			DateTime now = DateTime.UtcNow;
			Users[ a_userId ] = new KeyValuePair< string, DateTime >( JsonUtility.ToJson( a_user ), now );
			return now;
		}

		/// <summary>
		/// A copy of the stored user, or null when there is none.
		/// </summary>
		public static UserV3 LoadUser( string a_userId, out DateTime a_saveTime )
		{
			KeyValuePair< string, DateTime > stored;
			Users.TryGetValue( a_userId, out stored );
			a_saveTime = stored.Value;
			return JsonUtility.FromJson< UserV3 >( stored.Key );
		}
	}
}
