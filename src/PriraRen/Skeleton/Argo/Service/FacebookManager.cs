using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace PriraRen.Skeleton.Argo.Service
{
	/// <summary>
	/// Logs the player in and out of Facebook and tells how it went.
	/// </summary>
	public class FacebookManager : MonoBehaviour
	{
		public static event Action< string > OnLoginSuccess;
		public static event Action< string > OnLoginFail;
		public static event Action OnLogoutRequested;
		public static event Action< string > OnLogoutSuccess;
		public static event Action OnNoInternetAvailable;

		public bool IsLoggedIn
		{
			get { return FB.IsLoggedIn; }
		}

		public void LogIn()
		{
			if( Application.internetReachability == NetworkReachability.NotReachable )
			{
				OnNoInternetAvailable?.Invoke();
				return;
			}
			FB.LogInWithReadPermissions( new List< string > { "public_profile" }, OnLoginResult );
		}

		private void OnLoginResult( LoginResult a_result )
		{
			if( FB.IsLoggedIn )
			{
				OnLoginSuccess?.Invoke( a_result.RawResult );
			}
			else
			{
				OnLoginFail?.Invoke( a_result.Error );
			}
		}

		/// <summary>
		/// Asks the player first; LogOut is what a confirmation calls.
		/// </summary>
		public void RequestLogOut()
		{
			OnLogoutRequested?.Invoke();
		}

		public void LogOut()
		{
			FB.LogOut();
			OnLogoutSuccess?.Invoke( "logged out" );
		}
	}
}
