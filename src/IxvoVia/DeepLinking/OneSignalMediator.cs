using System.Collections.Generic;
using UnityEngine;

namespace IxvoVia.DeepLinking
{
	/// <summary>
	/// Handles the notification and deep linking code for one signal
	/// </summary>
	public class OneSignalMediator : AbstractDeepLinkingListener
	{
		[SerializeField]
		private string m_appIdDev;
		[SerializeField]
		private string m_appIdProd;

		protected override void InitListeners()
		{
			string l_appId = string.Empty;
			#if UNITY_EDITOR || DEV
                l_appId = m_appIdDev;
			#else
                l_appId = m_appIdProd;
            #endif

			Debug.Log("OneSignal app id: " + l_appId);
			OneSignal.StartInit(l_appId)
			.HandleNotificationOpened(HandleNotificationOpened)
			.HandleNotificationReceived(HandleNotificationReceived)
			.SetRequiresUserPrivacyConsent(true)
			.EndInit();

			OneSignal.UserDidProvideConsent(!GDPR_Manager.GDPRStateManager.IsOptedOut);

			OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.None;

			GDPR_Manager.GDPRStateManager.AddOptOutAction(SetOptOutOneSignalCompliance);

		}

		private void SetOptOutOneSignalCompliance()
		{
			OneSignal.UserDidProvideConsent(false);
		}

		private void HandleNotificationReceived(OSNotification a_notification)
		{
			Debug.Log("Notification recieved - OneSignal - " + a_notification.payload.body);
		}

		private void HandleNotificationOpened(OSNotificationOpenedResult result)
		{
			Dictionary<string, string> l_userData =  new Dictionary<string, string>();
			// A push without custom data has no additional data, and its values may be numbers or
			// booleans.
			foreach (KeyValuePair<string, object> p in result.notification.payload.additionalData ?? new Dictionary<string, object>())
			{
				l_userData[p.Key] = System.Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			
			DoParseUserData(l_userData, DeepLinkType.PUSH_NOTIFICATION);

			Debug.Log("Notification opened - OneSignal - " + result.notification.payload.body);
		}
	}
}
