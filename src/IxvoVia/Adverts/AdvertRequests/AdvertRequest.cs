using System;
using PriraRen.Skeleton.Adverts.Data;
using PriraRen.Skeleton.Adverts.Provider;

namespace IxvoVia.Adverts.AdvertRequests
{
	/// <summary>
	/// One ad zone's request; it receives what its ad does.
	/// </summary>
	public abstract class AbstractAdvertRequest
	{
		public AdvertZoneConfig CurrentAdvertZoneConfig;

		public AdvertTypeEnum AdvertType
		{
			get { return CurrentAdvertZoneConfig.m_advertType; }
		}

		public AdvertTagEnum AdvertTag
		{
			get { return CurrentAdvertZoneConfig.m_advertTag; }
		}

		public abstract bool ShouldRequestAd { get; }

		public abstract void OnAdvertEvent( AdvertEventEnum a_advertEvent );
	}

	/// <summary>
	/// Requests an ad only while none is pending for its zone, and passes the ad's events on.
	/// </summary>
	public class AdvertRequest : AbstractAdvertRequest
	{
		private readonly Action< AdvertEventEnum > m_onAdvertEvent;

		public AdvertRequest( AdvertZoneConfig a_zoneConfig, Action< AdvertEventEnum > a_onAdvertEvent )
		{
			CurrentAdvertZoneConfig = a_zoneConfig;
			m_onAdvertEvent = a_onAdvertEvent;
		}

		public override bool ShouldRequestAd
		{
			get { return !AdvertManager.Instance.AdHasBeenRequested( this ); }
		}

		public override void OnAdvertEvent( AdvertEventEnum a_advertEvent )
		{
			m_onAdvertEvent?.Invoke( a_advertEvent );
		}
	}
}
