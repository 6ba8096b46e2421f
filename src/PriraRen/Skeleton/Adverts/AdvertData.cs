using System;

namespace PriraRen.Skeleton.Adverts.Data
{
	public enum AdvertTypeEnum
	{
		BANNER,
		INTERSTITIAL,
		OFFER_WALL,
		REWARDED_VIDEO
	}

	/// <summary>
	/// The placements of the game's ads.
	/// </summary>
	public enum AdvertTagEnum
	{
		MAIN_MENU,
		LEVEL_COMPLETE,
		STORE,
		CONTINUE
	}

	/// <summary>
	/// The type of ad a zone shows and its placement.
	/// </summary>
	[Serializable]
	public class AdvertZoneConfig
	{
		public AdvertTypeEnum m_advertType;
		public AdvertTagEnum m_advertTag;
	}
}

namespace PriraRen.Skeleton.Adverts.Provider
{
	public enum AdvertEventEnum
	{
		REQUEST_FAILURE,
		NOT_AVAILABLE,
		AD_STARTED,
		AD_FINISHED,
		AD_FAILED,
		BANNER_SHOWN,
		BANNER_FAILED
	}
}
