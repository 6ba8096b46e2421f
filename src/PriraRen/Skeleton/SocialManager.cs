/*
 * Signs the player in to the game service through Social.localUser and out through
 * PlayGamesPlatform. The outcomes reach whoever registered through the static callback lists,
 * which outlive any instance. Start signs in by itself only when the stored preference equals 1.
 * This class reads that preference but never writes it.
 */
using System;
using GooglePlayGames;
using UnityEngine;

namespace PriraRen.Skeleton
{
	/// <summary>
	/// Signs in to and out of the game service; on Start it signs in by itself when the player
	/// asked for it last time.
	/// </summary>
	public class SocialManager : MonoBehaviour
	{
		public const string AUTO_LOGIN_PLAYER_PREFS_KEY = "SocialManager_AutoLogin";

		private static Action s_onAuthenticate;
		private static Action s_onLoggedOut;
		private static Action s_onNoInternetAvailable;

		public static void AddOnAuthenticateCallback( Action a_callback )
		{
			// A handler added twice runs twice, and removing it with the same delegate undoes one
			// addition.
			s_onAuthenticate += a_callback;
		}

		public static void AddOnLoggedOutCallback( Action a_callback )
		{
			s_onLoggedOut += a_callback;
		}

		public static void AddOnNoInternetAvailableCallback( Action a_callback )
		{
			s_onNoInternetAvailable += a_callback;
		}

		public static void RemoveOnAuthenticateCallback( Action a_callback )
		{
			s_onAuthenticate -= a_callback;
		}

		public static void RemoveOnLoggedOutCallback( Action a_callback )
		{
			s_onLoggedOut -= a_callback;
		}

		public static void RemoveOnNoInternetAvailableCallback( Action a_callback )
		{
			s_onNoInternetAvailable -= a_callback;
		}

		private void Start()
		{
			// GetInt returns 0 when the key is absent, so there is no automatic sign-in by
			// default.
			if( PlayerPrefs.GetInt( AUTO_LOGIN_PLAYER_PREFS_KEY ) == 1 )
			{
				TryToAuthenticate();
			}
		}

		public static void TryToAuthenticate()
		{
			// With no connection, only the no-internet callbacks run and no sign-in is attempted.
			if( Application.internetReachability == NetworkReachability.NotReachable )
			{
				s_onNoInternetAvailable?.Invoke();
				return;
			}
			Social.localUser.Authenticate( a_success =>
			{
				// A failed sign-in raises no callback.
				if( a_success )
				{
					s_onAuthenticate?.Invoke();
				}
			} );
		}

		public static void SignOut()
		{
			PlayGamesPlatform.Instance.SignOut();
			// The logged-out callbacks run straight after SignOut, without checking its outcome.
			s_onLoggedOut?.Invoke();
		}
	}
}
