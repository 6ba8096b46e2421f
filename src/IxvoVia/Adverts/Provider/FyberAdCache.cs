using System;
using System.Collections.Generic;
using FyberPlugin;
using IxvoVia.Adverts.AdvertRequests;
using PriraRen.Skeleton.Adverts.Data;
using PriraRen.Skeleton.Adverts.Provider;

namespace IxvoVia.Adverts.Provider
{
	/// <summary>
	/// The pending requests and the ready ads by type and placement. An ad is there until shown or
	/// until it is older than its lifetime, counted at now plus the offset given.
	/// </summary>
	public class FyberAdCache
	{
		private static readonly TimeSpan s_adLifetime = TimeSpan.FromMinutes( 30 );
		private readonly Dictionary< ( AdvertTypeEnum, AdvertTagEnum ), FyberRequestCallback > m_requests = new Dictionary< ( AdvertTypeEnum, AdvertTagEnum ), FyberRequestCallback >();
		private readonly Dictionary< ( AdvertTypeEnum, AdvertTagEnum ), KeyValuePair< Ad, DateTime > > m_ads = new Dictionary< ( AdvertTypeEnum, AdvertTagEnum ), KeyValuePair< Ad, DateTime > >();

		public void CacheAdRequest( FyberRequestCallback a_request, AdvertTypeEnum a_type, AdvertTagEnum a_tag )
		{
			m_requests[ ( a_type, a_tag ) ] = a_request;
		}

		public bool HasAdRequest( AdvertTypeEnum a_type, AdvertTagEnum a_tag )
		{
			return m_requests.ContainsKey( ( a_type, a_tag ) );
		}

		public void ClearCachedAdRequest( AdvertTypeEnum a_type, AdvertTagEnum a_tag )
		{
			m_requests.Remove( ( a_type, a_tag ) );
		}

		public void CacheAd( Ad a_ad, AdvertTypeEnum a_type, AdvertTagEnum a_tag )
		{
			m_ads[ ( a_type, a_tag ) ] = new KeyValuePair< Ad, DateTime >( a_ad, DateTime.Now );
		}

		public bool HasAd( AdvertTypeEnum a_type, AdvertTagEnum a_tag, TimeSpan? a_knownShowAdTimeOffset )
		{
			KeyValuePair< Ad, DateTime > cached;
			return m_ads.TryGetValue( ( a_type, a_tag ), out cached ) && DateTime.Now + ( a_knownShowAdTimeOffset ?? TimeSpan.Zero ) - cached.Value <= s_adLifetime;
		}

		public Ad GetAd( AdvertTypeEnum a_type, AdvertTagEnum a_tag, bool a_removeFromCache, TimeSpan? a_knownShowAdTimeOffset )
		{
			if( !HasAd( a_type, a_tag, a_knownShowAdTimeOffset ) )
			{
				return null;
			}
			Ad ad = m_ads[ ( a_type, a_tag ) ].Key;
			if( a_removeFromCache )
			{
				m_ads.Remove( ( a_type, a_tag ) );
			}
			return ad;
		}
	}

	/// <summary>
	/// Targeting data for the ad network; the game sets none.
	/// </summary>
	public class FyberSegmentationData
	{
	}

	/// <summary>
	/// Tells the request what its full-screen ad did.
	/// </summary>
	public class FyberAdvertCallback : AdCallback
	{
		private readonly AbstractAdvertRequest m_request;

		public FyberAdvertCallback( AbstractAdvertRequest a_request )
		{
			m_request = a_request;
		}

		public void OnAdStarted( Ad a_ad )
		{
			m_request.OnAdvertEvent( AdvertEventEnum.AD_STARTED );
		}

		public void OnAdFinished( AdResult a_result )
		{
			m_request.OnAdvertEvent( a_result.Status == AdStatus.OK ? AdvertEventEnum.AD_FINISHED : AdvertEventEnum.AD_FAILED );
		}
	}

	/// <summary>
	/// Tells the request whether its banner is showing.
	/// </summary>
	public class FyberBannerCallback : BannerAdCallback
	{
		private readonly AbstractAdvertRequest m_request;

		public FyberBannerCallback( AbstractAdvertRequest a_request )
		{
			m_request = a_request;
		}

		public void OnAdLoaded( BannerAd a_ad )
		{
			m_request.OnAdvertEvent( AdvertEventEnum.BANNER_SHOWN );
		}

		public void OnAdError( BannerAd a_ad, string a_error )
		{
			m_request.OnAdvertEvent( AdvertEventEnum.BANNER_FAILED );
		}
	}
}
