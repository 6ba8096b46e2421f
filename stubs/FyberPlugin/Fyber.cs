// Stand-in for the Fyber ads SDK. A request before Start is an error, and so is one while the
// internet is unreachable; after Start a request gives an ad of its format for its placement,
// unless the stand-in-only NoFillPlacements holds that placement. Ads and banners "show" by
// calling their callbacks; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FyberPlugin
{
	public enum AdFormat
	{
		BANNER,
		INTERSTITIAL,
		OFFER_WALL,
		REWARDED_VIDEO
	}

	public enum AdStatus
	{
		OK,
		ERROR
	}

	public class RequestError
	{
		public string Description;
	}

	public class AdResult
	{
		public AdStatus Status;
		public AdFormat AdFormat;
	}

	public interface RequestCallback
	{
		void OnAdAvailable( Ad ad );
		void OnAdNotAvailable( AdFormat adFormat );
		void OnRequestError( RequestError error );
	}

	public interface AdCallback
	{
		void OnAdStarted( Ad ad );
		void OnAdFinished( AdResult result );
	}

	public interface BannerAdCallback
	{
		void OnAdLoaded( BannerAd ad );
		void OnAdError( BannerAd ad, string error );
	}

	public class Fyber
	{
		/// <summary>
		/// Stand-in only: placements that have no ad to give.
		/// </summary>
		public static HashSet< string > NoFillPlacements;
		internal static bool s_started;
		private string m_appId;

		public static Fyber With( string a_appId )
		{
			return new Fyber { m_appId = a_appId };
		}

		public Fyber WithSecurityToken( string a_securityToken )
		{
			// The token is ignored here; the SDK keeps it for its requests after Start.
			return this;
		}

		public void Start()
		{
			Debug.Log( "Fyber started with app id " + m_appId );
			s_started = true;
		}
	}

	public static class User
	{
		/// <summary>
		/// Stand-in only: the consent last given.
		/// </summary>
		public static bool? GdprConsent;

		public static void SetGdprConsent( bool a_consent )
		{
			GdprConsent = a_consent;
		}
	}

	/// <summary>
	/// Nothing in this stub raises these events, whereas the SDK raises them from its native layer.
	/// </summary>
	public static class FyberCallback
	{
		public static event Action< string > NativeError;
		public static event Action< bool > VideoCached;
	}

	public class Ad
	{
		public AdFormat AdFormat;
		public string PlacementId;
		private AdCallback m_callback;

		public Ad WithCallback( AdCallback a_callback )
		{
			m_callback = a_callback;
			return this;
		}

		public virtual void Start()
		{
			m_callback?.OnAdStarted( this );
			m_callback?.OnAdFinished( new AdResult { Status = AdStatus.OK, AdFormat = AdFormat } );
		}
	}

	public class BannerAd : Ad
	{
		/// <summary>
		/// Stand-in only: where and whether the banner shows.
		/// </summary>
		public bool IsAtBottom;
		public bool IsShown;
		public bool IsDestroyed;
		private BannerAdCallback m_bannerCallback;

		public BannerAd DisplayAtBottom()
		{
			IsAtBottom = true;
			return this;
		}

		public BannerAd DisplayAtTop()
		{
			IsAtBottom = false;
			return this;
		}

		public BannerAd WithBannerAdCallback( BannerAdCallback a_callback )
		{
			m_bannerCallback = a_callback;
			return this;
		}

		public override void Start()
		{
			IsShown = !IsDestroyed;
			if( IsShown )
			{
				m_bannerCallback?.OnAdLoaded( this );
			}
			else
			{
				m_bannerCallback?.OnAdError( this, "banner destroyed" );
			}
		}

		public void Hide()
		{
			IsShown = false;
		}

		public void Destroy()
		{
			IsShown = false;
			IsDestroyed = true;
		}
	}

	public abstract class Requester< T > where T : Requester< T >
	{
		private string m_placementId;
		private RequestCallback m_callback;

		protected abstract AdFormat Format { get; }

		public T WithPlacementId( string a_placementId )
		{
			m_placementId = a_placementId;
			return ( T )this;
		}

		public T WithCallback( RequestCallback a_callback )
		{
			m_callback = a_callback;
			return ( T )this;
		}

		public void Request()
		{
			if( !Fyber.s_started || Application.internetReachability == NetworkReachability.NotReachable )
			{
				m_callback.OnRequestError( new RequestError { Description = Fyber.s_started ? "No internet connection" : "Fyber has not been started" } );
			}
			else if( NoFill() )
			{
				m_callback.OnAdNotAvailable( Format );
			}
			else
			{
				Ad ad = Format == AdFormat.BANNER ? new BannerAd() : new Ad();
				ad.AdFormat = Format;
				ad.PlacementId = m_placementId;
				m_callback.OnAdAvailable( ad );
			}
		}

		private bool NoFill()
		{
			return Fyber.NoFillPlacements != null && Fyber.NoFillPlacements.Contains( m_placementId );
		}
	}

	public class BannerRequester : Requester< BannerRequester >
	{
		protected override AdFormat Format { get { return AdFormat.BANNER; } }

		public static BannerRequester Create()
		{
			return new BannerRequester();
		}
	}

	public class InterstitialRequester : Requester< InterstitialRequester >
	{
		protected override AdFormat Format { get { return AdFormat.INTERSTITIAL; } }

		public static InterstitialRequester Create()
		{
			return new InterstitialRequester();
		}
	}

	public class OfferWallRequester : Requester< OfferWallRequester >
	{
		protected override AdFormat Format { get { return AdFormat.OFFER_WALL; } }

		public static OfferWallRequester Create()
		{
			return new OfferWallRequester();
		}

		public OfferWallRequester CloseOnRedirect( bool a_closeOnRedirect )
		{
			// The flag is ignored here; in the SDK it sets whether the offer wall closes when the
			// user is redirected out of the app.
			return this;
		}
	}

	public class RewardedVideoRequester : Requester< RewardedVideoRequester >
	{
		protected override AdFormat Format { get { return AdFormat.REWARDED_VIDEO; } }

		public static RewardedVideoRequester Create()
		{
			return new RewardedVideoRequester();
		}

		public RewardedVideoRequester NotifyUserOnCompletion( bool a_notifyUser )
		{
			// The flag is ignored here; in the SDK it sets whether the user is told by a message
			// when the video completes.
			return this;
		}
	}
}
