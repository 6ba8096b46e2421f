using UnityEngine;

/// <summary>
/// The project's store settings.
/// </summary>
public class ProjectConfig : ScriptableObject
{
	public string IOSAppID;
}

public static class AppStoreInteractions
{
	/// <summary>
	/// Opens the store page of the app for the running platform.
	/// </summary>
	public static void OpenAppStorePage( string a_iosAppId, string a_bundleId )
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer )
		{
			Application.OpenURL( "itms-apps://itunes.apple.com/app/id" + a_iosAppId );
		}
		else
		{
			Application.OpenURL( "market://details?id=" + a_bundleId );
		}
	}
}
