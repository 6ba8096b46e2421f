/*
 * Base for ad network components. AdvertManager holds one, calls Init from its own Start and
 * forwards each request to these members. Because the request members are internal abstract, only
 * subclasses in the same assembly can implement them, and other code reaches them through
 * AdvertManager.
 */
using System;
using IxvoVia.Adverts.AdvertRequests;
using PriraRen.Skeleton.Adverts.Provider;
using UnityEngine;

namespace IxvoVia.Adverts.Abstract
{
	/// <summary>
	/// An ad network: loads, shows and hides the ads that requests ask for.
	/// </summary>
	public abstract class AbstractAdvertProvider : MonoBehaviour
	{
		protected object m_segmentationData;

		public abstract void Init();

		internal abstract bool AdAvailable( AbstractAdvertRequest a_abstractAdvertRequest, TimeSpan? a_knownShowAdTimeOffset = null );
		internal abstract void LoadAd( AbstractAdvertRequest a_abstractAdvertRequest, bool a_forceLoadAd = false, TimeSpan? a_knownShowAdTimeOffset = null, Action a_successCallback = null, Action< AdvertEventEnum > a_failCallback = null );
		internal abstract void ShowAd( AbstractAdvertRequest a_abstractAdvertRequest );
		internal abstract void HideAd( AbstractAdvertRequest a_abstractAdvertRequest );
		internal abstract bool AdHasBeenRequested( AbstractAdvertRequest a_abstractAdvertRequest );
	}
}
