/*
 * Puts Fyber SDK ads behind the shared advert-provider interface: Init starts the SDK and sets
 * GDPR consent, LoadAd issues placement requests, and ShowAd, HideAd and the availability checks
 * work on the results. Requests and loaded ads are both kept in one FyberAdCache, keyed by advert
 * type and tag. Each request gets a FyberRequestCallback, which calls back into
 * ClearCachedAdRequest and CacheAd once the SDK answers. Init must run before LoadAd, because
 * LoadAd rejects requests until ten seconds after Init and every method uses the cache that Init
 * creates.
 */
using FyberPlugin;
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using IxvoVia.Adverts.Abstract;
using IxvoVia.Adverts.AdvertRequests;
using PriraRen.Skeleton;
using PriraRen.Skeleton.Analytics;
using PriraRen.Skeleton.Adverts.Data;
using PriraRen.Skeleton.Adverts.Provider;

namespace IxvoVia.Adverts.Provider
{
    public class FyberAdvertProvider : AbstractAdvertProvider
    {
        /// <summary>
        /// Holds both pending requests and loaded ads, keyed by advert type and tag; it is created
        /// in Init.
        /// </summary>
        private FyberAdCache m_adCache;
        /// <summary>
        /// The banner last shown by ShowAd; LoadAd destroys it before requesting a new banner, and
        /// HideAd hides it.
        /// </summary>
        private BannerAd m_activeBanner;
        /// <summary>
        /// Ten seconds: LoadAd fails any request made sooner than this after Init.
        /// </summary>
        private TimeSpan m_fyberInitialisationTime = new TimeSpan(0, 0, 10);
        /// <summary>
        /// Set at the end of Init; LoadAd measures the start-up delay from this time.
        /// </summary>
        private DateTime m_pluginInitTime;

        // To Start Fyber whilst Opting-Out of Fyber User Consent
        public static void SetOptOutFyberCompliance()
        {
            Debug.Log("Opting-Out of FYBER");
            User.SetGdprConsent(false);
        }

        public override void Init()
        {
            // Registered so that a later opt-out also withdraws consent from Fyber.
            GDPR_Manager.GDPRStateManager.AddOptOutAction(SetOptOutFyberCompliance);
          
            // The app id and token are read only from the Android fields of the global app
            // settings.
            string fyberAppId = AppConfigManager.GlobalAppSettingsInstance.fyber.m_androidFyberAppID;
            string fyberSecurityToken = AppConfigManager.GlobalAppSettingsInstance.fyber.m_androidFyberSecurityToken;

            Debug.Log("Starting Fyber");
            FyberPlugin.Fyber.With(fyberAppId).WithSecurityToken(fyberSecurityToken).Start();
            // Consent is set after Start from the recorded opt-out; an opt-out action registered
            // above sets it back to false.
            User.SetGdprConsent(!GDPR_Manager.GDPRStateManager.IsOptedOut);

            // The cache and segmentation data are created after Start, and the timestamp is taken
            // last, so the start-up wait counts from once the SDK has been started.
            m_adCache = new FyberAdCache();

            m_segmentationData = new FyberSegmentationData();

            m_pluginInitTime = DateTime.Now;



        }

        /// <summary>
        /// Unity calls this when the component is enabled; OnDisable removes the same handlers so
        /// they are not left attached to the static events.
        /// </summary>
        private void OnEnable()
        {
            FyberCallback.NativeError += FyberNativeExceptionEventHandler;
            FyberCallback.VideoCached += VideoCachedHandler;
        }

        private void OnDisable()
        {
            FyberCallback.NativeError -= FyberNativeExceptionEventHandler;
            FyberCallback.VideoCached -= VideoCachedHandler;
        }

        /// <summary>
        /// Only asks the cache for a stored ad; no request is made.
        /// </summary>
        internal override bool AdAvailable(AbstractAdvertRequest a_abstractAdvertRequest, TimeSpan? a_knownShowAdTimeOffset = null)
        {
            return m_adCache.HasAd(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag, a_knownShowAdTimeOffset);
        }

        internal override void LoadAd(AbstractAdvertRequest a_abstractAdvertRequest, bool a_forceLoadAd = false, TimeSpan? a_knownShowAdTimeOffset = null, Action a_successCallback = null, Action<AdvertEventEnum> a_failCallback = null)
        {
            // TO PREVENT ISSUE OF LOADING THE AD TOO EARLY, WAIT AT LEAST A COUPLE OF SECONDS BEFORE REQUESTING THE FIRST AD
            TimeSpan currentFyberInitialisationTimeDifference = DateTime.Now - m_pluginInitTime;
            // For example, a LoadAd call 4 seconds after Init gives a difference of 4s, which is
            // under 10s, so the fail callback gets REQUEST_FAILURE and nothing is requested.
            if (currentFyberInitialisationTimeDifference < m_fyberInitialisationTime)
			{
                if (a_failCallback != null)
                {
                    a_failCallback(AdvertEventEnum.REQUEST_FAILURE);
                }

                return;
            }

            // An ad already in the cache counts as success unless the caller forces a new load.
            if (!a_forceLoadAd && m_adCache.HasAd(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag, a_knownShowAdTimeOffset))
            {
                if (a_successCallback != null)
                {
                    a_successCallback();
                }
                return;
            }

            // When the request says not to ask for an ad, the method returns without calling
            // either callback.
            if (!a_abstractAdvertRequest.ShouldRequestAd)
			{
                return;
			}

            Debug.Log("[FYBER] - Requesting a '" + a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType.ToString() + "' Ad with placement: " + a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertTag);
            FyberRequestCallback requestCallback = new FyberRequestCallback(this, a_abstractAdvertRequest, a_successCallback, a_failCallback);
            // The pending request is recorded before the SDK call, so AdHasBeenRequested reports
            // it while the SDK is still answering.
            m_adCache.CacheAdRequest(requestCallback, a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType, a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertTag);


            // The advert tag's enum name is used as the Fyber placement id.
            string placementIdString = a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertTag.ToString();

            switch (a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType)
            {
                case AdvertTypeEnum.BANNER:

                    // Only one banner is kept: the old one is destroyed and the field cleared
                    // before the new request.
                    if (m_activeBanner != null)
					{
                        m_activeBanner.Destroy();
                        m_activeBanner = null;
                    }

                    BannerRequester
                    .Create()
                    .WithPlacementId(placementIdString)
                    .WithCallback(requestCallback)
                    .Request();
                    break;
                case AdvertTypeEnum.INTERSTITIAL:
                    InterstitialRequester
                    .Create()
                    .WithPlacementId(placementIdString)
                    .WithCallback(requestCallback)
                    .Request();
                    break;
                case AdvertTypeEnum.OFFER_WALL:
                    // Whether the offer wall closes on redirect comes from the AdvertManager
                    // setting at request time.
                    OfferWallRequester
                    .Create()
                    .WithPlacementId(placementIdString)
                    .WithCallback(requestCallback)
                    .CloseOnRedirect(AdvertManager.Instance.IsOfferWallAutoClosed)
                    .Request();
                    break;
                case AdvertTypeEnum.REWARDED_VIDEO:
                    RewardedVideoRequester
                    .Create()
                    .NotifyUserOnCompletion(AdvertManager.Instance.IsUserNotifiedOnVideoComplete)
                    .WithPlacementId(placementIdString)
                    .WithCallback(requestCallback)
                    .Request();
                    break;
                // Other advert types send no SDK request.
                default:
                    break;
            }
        }

        internal override void ShowAd(AbstractAdvertRequest a_abstractAdvertRequest)
        {
            // SHOW CACHED AD
            Ad cachedAd = m_adCache.GetAd(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag, true, null);
            // With nothing cached, the method only logs; no callback of the request is called.
            if (cachedAd == null)
            {
                Debug.Log("[FYBER] - '" + a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType.ToString() + "' has no cached Ad for placement '" + a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertTag.ToString() + "'");
                return;
            }



            // BANNERS REQUIRE THE DISPLAY METHOD BEING CALLED
            switch (a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType)
            {
                case AdvertTypeEnum.BANNER:
                    FyberBannerCallback bannerCallback = new FyberBannerCallback(a_abstractAdvertRequest);

                    // The cached ad is cast to a banner so that it can be placed at the top or
                    // bottom of the screen, as AdvertManager's setting chooses.
                    BannerAd cachedBannerAd = cachedAd as BannerAd;

                    if (AdvertManager.Instance.IsBannerPlacedAtBottom)
                    {
                        cachedBannerAd.DisplayAtBottom().WithBannerAdCallback(bannerCallback).Start();
                    }
                    else
                    {
                        cachedBannerAd.DisplayAtTop().WithBannerAdCallback(bannerCallback).Start();
                    }

                    // Kept so that HideAd and the next banner LoadAd can reach the banner that is
                    // on screen.
                    m_activeBanner = cachedBannerAd;

                    break;
                default:
                    // Non-banner formats are started directly, with a callback tied to the
                    // request.
                    FyberAdvertCallback fyberCallback = new FyberAdvertCallback(a_abstractAdvertRequest);
                    cachedAd.WithCallback(fyberCallback).Start();
                    break;
            }
            
        }

        internal override void HideAd(AbstractAdvertRequest a_abstractAdvertRequest)
		{
            // Only banners can be hidden; for other types this does nothing.
            if (a_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertType != AdvertTypeEnum.BANNER)
			{
                return;
			}

            if (m_activeBanner != null)
			{
                // The banner is hidden but not destroyed, and the field still refers to it.
                m_activeBanner.Hide();
            }
		}

        internal override bool AdHasBeenRequested(AbstractAdvertRequest a_abstractAdvertRequest)
        {
            // True while a request for this type and tag is pending in the cache.
            return m_adCache.HasAdRequest(a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag);
        }

        /// <summary>
        /// Called by FyberRequestCallback once the SDK has answered a request.
        /// </summary>
        public void ClearCachedAdRequest(AdvertTypeEnum a_type, AdvertTagEnum a_tag)
        {
            m_adCache.ClearCachedAdRequest(a_type, a_tag);
        }

        /// <summary>
        /// Called by FyberRequestCallback to store the ad it received under the request's type and
        /// tag.
        /// </summary>
        internal void CacheAd(Ad ad, AbstractAdvertRequest a_abstractAdvertRequest)
        {
            m_adCache.CacheAd(ad, a_abstractAdvertRequest.AdvertType, a_abstractAdvertRequest.AdvertTag);
        }

        /// <summary>
        /// Just a hook to identify type of Native Exception we might run into. This is mostly for diagnostics to improve Robustness and
        /// logging of your mobile game when implementing Fyber's SDK
        /// </summary>
        /// <param name="a_message">a_message.</param>
        private void FyberNativeExceptionEventHandler(string a_message)
        {
            Debug.Log("[FYBER] [Native Exception] - " + a_message);
        }

        private void VideoCachedHandler(bool hasVideos)
        {
            // Only logs whether the SDK reports cached videos; no cache state changes.
            Debug.Log("[FYBER] - Any video(s) cached? " + hasVideos.ToString());
        }


    }

    
}
