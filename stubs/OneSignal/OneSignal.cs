// Stand-in for the OneSignal push SDK: the stand-in-only DeliverNotification raises a notification
// as the push service would, opened by the player or not. While consent is required and not given,
// the SDK handles no notification.
using System.Collections.Generic;

public class OSNotificationPayload
{
	public string body;
	public Dictionary< string, object > additionalData = new Dictionary< string, object >();
}

public class OSNotification
{
	public OSNotificationPayload payload = new OSNotificationPayload();
}

public class OSNotificationOpenedResult
{
	public OSNotification notification;
}

public class OneSignal
{
	public enum OSInFocusDisplayOption
	{
		None
	}

	public delegate void NotificationReceived( OSNotification a_notification );
	public delegate void NotificationOpened( OSNotificationOpenedResult a_result );

	public static OSInFocusDisplayOption inFocusDisplayType;
	private static NotificationReceived s_received;
	private static NotificationOpened s_opened;
	private static bool s_requiresConsent;

	/// <summary>
	/// Stand-in only: the consent last given.
	/// </summary>
	public static bool UserConsent;

	public class UnityBuilder
	{
		public UnityBuilder HandleNotificationOpened( NotificationOpened a_handler )
		{
			s_opened = a_handler;
			return this;
		}

		public UnityBuilder HandleNotificationReceived( NotificationReceived a_handler )
		{
			s_received = a_handler;
			return this;
		}

		public UnityBuilder SetRequiresUserPrivacyConsent( bool a_required )
		{
			s_requiresConsent = a_required;
			return this;
		}

		public void EndInit()
		{
		}
	}

	public static UnityBuilder StartInit( string a_appId )
	{
		return new UnityBuilder();
	}

	public static void UserDidProvideConsent( bool a_consent )
	{
		UserConsent = a_consent;
	}

	/// <summary>
	/// Stand-in only: a notification arrives, and the player may open it.
	/// </summary>
	public static void DeliverNotification( OSNotification a_notification, bool a_opened )
	{
		if( s_requiresConsent && !UserConsent )
		{
			return;
		}
		s_received?.Invoke( a_notification );
		if( a_opened )
		{
			s_opened?.Invoke( new OSNotificationOpenedResult { notification = a_notification } );
		}
	}
}
