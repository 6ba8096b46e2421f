// Stand-in for the Google Play Games plug-in: signing out ends the engine stand-in's local user.
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform s_instance;

		public static PlayGamesPlatform Instance
		{
			get { return s_instance ?? ( s_instance = new PlayGamesPlatform() ); }
		}

		public void SignOut()
		{
			Social.localUser.m_authenticated = false;
		}
	}
}
