/*
 * Component through which the game uses its ad provider. Awake publishes the instance, Start calls
 * the provider's Init, and every request method passes its arguments unchanged to the provider.
 * The three serialized flags are only exposed as read-only properties; nothing here applies them.
 */
using System;
using IxvoVia.Adverts.Abstract;
using IxvoVia.Adverts.AdvertRequests;
using UnityEngine;

namespace PriraRen.Skeleton.Adverts.Provider
{
	/// <summary>
	/// Starts the ad provider and passes the game's ad requests on to it.
	/// </summary>
	public class AdvertManager : MonoBehaviour
	{
		[SerializeField]
		private AbstractAdvertProvider m_advertProvider;
		[SerializeField]
		private bool m_isOfferWallAutoClosed;
		[SerializeField]
		private bool m_isUserNotifiedOnVideoComplete;
		[SerializeField]
		private bool m_isBannerPlacedAtBottom;

		/// <summary>
		/// Set in Awake, so it is null before any manager wakes, and each manager that wakes later
		/// replaces it.
		/// </summary>
		public static AdvertManager Instance { get; private set; }

		public bool IsOfferWallAutoClosed { get { return m_isOfferWallAutoClosed; } }
		public bool IsUserNotifiedOnVideoComplete { get { return m_isUserNotifiedOnVideoComplete; } }
		public bool IsBannerPlacedAtBottom { get { return m_isBannerPlacedAtBottom; } }

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			// Called from Start, which Unity runs after the Awake of objects activated together,
			// so Init runs after every such Awake.
			m_advertProvider.Init();
		}

		public bool AdAvailable( AbstractAdvertRequest a_request, TimeSpan? a_knownShowAdTimeOffset = null )
		{
			return m_advertProvider.AdAvailable( a_request, a_knownShowAdTimeOffset );
		}

		public void LoadAd( AbstractAdvertRequest a_request, bool a_forceLoadAd = false, TimeSpan? a_knownShowAdTimeOffset = null, Action a_successCallback = null, Action< AdvertEventEnum > a_failCallback = null )
		{
			m_advertProvider.LoadAd( a_request, a_forceLoadAd, a_knownShowAdTimeOffset, a_successCallback, a_failCallback );
		}

		public void ShowAd( AbstractAdvertRequest a_request )
		{
			m_advertProvider.ShowAd( a_request );
		}

		public void HideAd( AbstractAdvertRequest a_request )
		{
			m_advertProvider.HideAd( a_request );
		}

		public bool AdHasBeenRequested( AbstractAdvertRequest a_request )
		{
			return m_advertProvider.AdHasBeenRequested( a_request );
		}
	}
}
