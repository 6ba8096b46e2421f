// Stand-in for the Firebase App, Cloud Messaging and Dynamic Links SDKs: the dependencies are
// always available, and the stand-in-only Deliver calls raise a message or a link as the push
// service would.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus
	{
		Available
	}

	public static class FirebaseApp
	{
		public static DependencyStatus CheckDependencies()
		{
			return DependencyStatus.Available;
		}

		public static Task< DependencyStatus > FixDependenciesAsync()
		{
			return Task.FromResult( DependencyStatus.Available );
		}
	}
}

namespace Firebase.Messaging
{
	public class FirebaseMessage
	{
		public bool NotificationOpened;
		public IDictionary< string, string > Data = new Dictionary< string, string >();

		public string RawData
		{
			get { return string.Join( "&", Data ); }
		}
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token;
	}

	public class MessageReceivedEventArgs : EventArgs
	{
		public FirebaseMessage Message;
	}

	public static class FirebaseMessaging
	{
		public static bool TokenRegistrationOnInitEnabled { get; set; }
		public static event EventHandler< TokenReceivedEventArgs > TokenReceived;
		public static event EventHandler< MessageReceivedEventArgs > MessageReceived;

		/// <summary>
		/// Stand-in only: a message arrives, opened by the player or not.
		/// </summary>
		public static void DeliverMessage( FirebaseMessage a_message )
		{
			MessageReceived?.Invoke( null, new MessageReceivedEventArgs { Message = a_message } );
		}
	}
}

namespace Firebase.DynamicLinks
{
	public class DynamicLink
	{
		public Uri Url;
	}

	public class ReceivedDynamicLinkEventArgs : EventArgs
	{
		public DynamicLink ReceivedDynamicLink;
	}

	public static class DynamicLinks
	{
		public static event EventHandler< EventArgs > DynamicLinkReceived;

		/// <summary>
		/// Stand-in only: the app is opened from a link.
		/// </summary>
		public static void DeliverLink( Uri a_url )
		{
			DynamicLinkReceived?.Invoke( null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new DynamicLink { Url = a_url } } );
		}
	}
}
