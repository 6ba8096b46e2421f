using System;
using UnityEngine;

namespace PriraRen.Skeleton
{
	[Serializable]
	public class FyberAppSettings
	{
		public string m_androidFyberAppID;
		public string m_androidFyberSecurityToken;
	}

	/// <summary>
	/// The app's settings for its outside services.
	/// </summary>
	public class GlobalAppSettings : ScriptableObject
	{
		public FyberAppSettings fyber = new FyberAppSettings();
	}

	/// <summary>
	/// Makes the scene's app settings the global ones on Awake.
	/// </summary>
	public class AppConfigManager : MonoBehaviour
	{
		[SerializeField]
		private GlobalAppSettings m_globalAppSettings;

		public static GlobalAppSettings GlobalAppSettingsInstance { get; private set; }

		private void Awake()
		{
			GlobalAppSettingsInstance = m_globalAppSettings;
		}
	}
}
