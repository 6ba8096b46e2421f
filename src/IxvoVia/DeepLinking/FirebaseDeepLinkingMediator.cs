/*
 * Routes Firebase push notifications and dynamic links into the base class's shared deep-link
 * parsing. InitListeners enables token registration, runs a dependency check whose result is only
 * logged, then subscribes three handlers. Opened notifications and dynamic links have their data
 * trimmed and are passed to DoParseUserData tagged with their source, while registration tokens
 * are only logged. DecodeQueryParameters turns a link's query string into the dictionary used on
 * the dynamic-link path.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Messaging;
using Firebase.DynamicLinks;
using System;
using System.Linq;

namespace IxvoVia.DeepLinking
{
	/// <summary>
	/// Handles the notification and deep linking code for firebase
	/// </summary>
	public class FirebaseDeepLinkingMediator : AbstractDeepLinkingListener
	{
		protected override void InitListeners()
		{

			FirebaseMessaging.TokenRegistrationOnInitEnabled = true;
			if (CheckDependencies())
			{
				Debug.Log("firebase active");
			} else
			{
				Debug.Log("firebase not active");
			}
			FirebaseMessaging.TokenReceived += OnTokenReceived;
			FirebaseMessaging.MessageReceived += OnMessageReceived;
			
			DynamicLinks.DynamicLinkReceived += OnDynamicLink;
		}

		public void OnTokenReceived(object a_sender, TokenReceivedEventArgs a_token)
		{
			Debug.Log("Received Registration Token: " + a_token.Token);
		}

		public void OnMessageReceived(object a_sender, MessageReceivedEventArgs a_eventArgs)
		{
			Debug.Log("Notification recieved - Firebase - " + a_eventArgs.Message);
			Debug.Log("Notification recieved - Firebase - " + a_eventArgs.Message.RawData);
			
			// Messages the user did not open are logged above and go no further.
			if (!a_eventArgs.Message.NotificationOpened)
				return;
				
			// Local notifications are also sent as push notifications but with an extra tag
			if(a_eventArgs.Message.Data.ContainsKey(DeepLinkType.LOCAL_NOTIFICATION.ToString()))
			{
				// We remove the tag as we would not know how to handle it later. The value of the tag does not matter.
				a_eventArgs.Message.Data.Remove(DeepLinkType.LOCAL_NOTIFICATION.ToString());
				// We remove the ID tag so we dont wrongly award the reward ID
                a_eventArgs.Message.Data.Remove("id");
                DoParseUserData(a_eventArgs.Message.Data, DeepLinkType.LOCAL_NOTIFICATION);
			}
			else
			{
				// When a push carries both "rdir" and "rwrd", "rwrd" is removed so only "rdir"
				// reaches the parser, the same precedence OnDynamicLink applies.
				if(a_eventArgs.Message.Data.ContainsKey("rdir") && a_eventArgs.Message.Data.ContainsKey("rwrd"))
				{
					a_eventArgs.Message.Data.Remove("rwrd");
				}
				DoParseUserData(a_eventArgs.Message.Data, DeepLinkType.PUSH_NOTIFICATION);
			}
		}

		static bool CheckDependencies()
		{
			
			DependencyStatus dependencyStatus = FirebaseApp.CheckDependencies();
			if (dependencyStatus != DependencyStatus.Available)
			{
				// Resolve missing dependencies.
				FirebaseApp.FixDependenciesAsync().ContinueWith(a_task =>
	            {
					dependencyStatus = FirebaseApp.CheckDependencies();
					return  dependencyStatus == DependencyStatus.Available;
				});
			}
			// This reads the status from the synchronous check; the fix started above is not
			// awaited, and the bool its continuation returns is discarded.
			return dependencyStatus == DependencyStatus.Available;
		}
		
		private void OnDynamicLink(object a_sender, EventArgs a_args)
		{
			// The cast assumes this event always supplies ReceivedDynamicLinkEventArgs; any other
			// EventArgs type would throw InvalidCastException.
			Firebase.DynamicLinks.ReceivedDynamicLinkEventArgs l_eventArgs = (Firebase.DynamicLinks.ReceivedDynamicLinkEventArgs)a_args;
			Dictionary<string, string> l_queryParams = DecodeQueryParameters(l_eventArgs.ReceivedDynamicLink.Url);
			Dictionary<string, string> l_processedData = new Dictionary<string, string>();

			UnityEngine.Debug.Log("Received Dynamic link data");
			foreach (KeyValuePair<string, string> kvp in l_queryParams)
			{
				Debug.Log("Key: " + kvp.Key + " Value: " + kvp.Value);
			}
			string rdir;
			if (l_queryParams.TryGetValue("rdir", out rdir))
			{
				l_processedData.Add("rdir", rdir);
			}
			string rwrd;
			// A zero count here means no "rdir" was found, so "rwrd" is forwarded only when there
			// is no redirect.
			if (l_processedData.Count == 0 && l_queryParams.TryGetValue("rwrd", out rwrd)) //only add these if no deep link
			{
				l_processedData.Add("rwrd", rwrd);
			}
			if (l_processedData.Count > 0)
				DoParseUserData(l_processedData, DeepLinkType.DYNAMIC_LINK);
		}

		public static Dictionary<string, string> DecodeQueryParameters(System.Uri a_uri)
		{
			// An empty dictionary rather than null lets the caller use TryGetValue without a null
			// check.
			if (a_uri == null)
				return new Dictionary<string, string>();
			if (a_uri.Query.Length == 0)
				return new Dictionary<string, string>();

			// Repeated keys are joined with commas, and extra '=' signs are kept in the value; for
			// example "?a=1&b=x=y&a=2;c" gives a="1,2", b="x=y", c="". Values are not
			// percent-decoded here.
			return a_uri.Query.TrimStart('?')
				.Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
				.GroupBy(parts => parts[0],
						parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1)
									: (parts.Length > 1 ? parts[1] : ""))
				.ToDictionary(grouping => grouping.Key,
							grouping => string.Join(",", grouping.ToArray()));
		}
	}
}
