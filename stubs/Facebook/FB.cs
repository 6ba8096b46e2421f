// Stand-in for the Facebook SDK's login: a login succeeds unless the stand-in-only
// UserCancelsLogin is set, as when the player closes the login dialog.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate< T >( T a_result );

	public class LoginResult
	{
		public string RawResult;
		public string Error;
		public bool Cancelled;
	}

	public static class FB
	{
		/// <summary>
		/// Stand-in only: the player closes the login dialog.
		/// </summary>
		public static bool UserCancelsLogin;

		public static bool IsLoggedIn { get; private set; }

		public static void LogInWithReadPermissions( IEnumerable< string > a_permissions, FacebookDelegate< LoginResult > a_callback )
		{
			IsLoggedIn = !UserCancelsLogin;
			a_callback( new LoginResult { Cancelled = UserCancelsLogin, Error = UserCancelsLogin ? "Login cancelled" : null, RawResult = IsLoggedIn ? "granted: " + string.Join( ",", a_permissions ) : null } );
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
		}
	}
}
