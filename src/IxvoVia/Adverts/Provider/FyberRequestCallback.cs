/*
 * Receives the SDK's answer to one ad request made by FyberAdvertProvider.LoadAd and passes it on
 * to the caller. Whether the ad is available, not available, or the request failed, the pending
 * request entry is removed from the provider's cache. On success the ad is also cached, and this
 * happens before the success callback runs. Extra listeners can be combined into the stored
 * delegates, so every listener added to this request hears the outcome.
 */
using FyberPlugin;
using UnityEngine;
using System;
using PriraRen.Skeleton.Adverts.Provider;
using IxvoVia.Adverts.AdvertRequests;

namespace IxvoVia.Adverts.Provider
{
    public class FyberRequestCallback : RequestCallback
    {

        private FyberAdvertProvider m_provider;
        private AbstractAdvertRequest m_abstractAdvertRequest;

        private Action m_successCallback;
        private Action<AdvertEventEnum> m_failCallback;


        /// <summary>
        /// Either callback may be null; every call site checks before invoking.
        /// </summary>
        public FyberRequestCallback(FyberAdvertProvider a_provider, AbstractAdvertRequest a_abstractAdvertRequest, Action a_successCallback, Action<AdvertEventEnum> a_failCallback)
        {
            m_provider = a_provider;
            m_abstractAdvertRequest = a_abstractAdvertRequest;
            m_successCallback = a_successCallback;
            m_failCallback = a_failCallback;
        }

        public void OnAdAvailable(Ad ad)
        {
            Debug.Log("[FYBER] - '" + ad.AdFormat.ToString() + "' IS available for placement '" + m_abstractAdvertRequest.CurrentAdvertZoneConfig.m_advertTag.ToString() + "'");
            // The pending entry is cleared first and the ad is cached next, so by the time the
            // success callback runs the request is finished and the ad is stored.
            m_provider.ClearCachedAdRequest(m_abstractAdvertRequest.AdvertType, m_abstractAdvertRequest.AdvertTag);
            m_provider.CacheAd(ad, m_abstractAdvertRequest);

            if (m_successCallback != null)
            {
                m_successCallback();
            }
        }

        public void AddCallbackListeners(Action a_successCallback, Action<AdvertEventEnum> a_failCallback)
		{
            // Delegate combination with += works even when the stored delegate is null, and each
            // added listener is called in turn.
            m_successCallback += a_successCallback;
            m_failCallback += a_failCallback;
        }

        public void OnAdNotAvailable(AdFormat adFormat)
        {
            Debug.Log("[FYBER] - '" + adFormat.ToString() + "' is NOT available for placement '" + m_abstractAdvertRequest.AdvertTag.ToString() + "'");
            m_provider.ClearCachedAdRequest(m_abstractAdvertRequest.AdvertType, m_abstractAdvertRequest.AdvertTag);

            if (m_failCallback != null)
            {
                // A missing ad is reported as NOT_AVAILABLE, which keeps it apart from
                // REQUEST_FAILURE in OnRequestError.
                m_failCallback(AdvertEventEnum.NOT_AVAILABLE);
            }
        }

        /// <summary>
        /// As in the not-available case, the pending request entry is cleared, since the request
        /// has ended.
        /// </summary>
        public void OnRequestError(RequestError error)
        {
            Debug.Log("[FYBER] [Request Failure] - " + error.Description);
            m_provider.ClearCachedAdRequest(m_abstractAdvertRequest.AdvertType, m_abstractAdvertRequest.AdvertTag);

            if (m_failCallback != null)
            {
                m_failCallback(AdvertEventEnum.REQUEST_FAILURE);
            }
        }

    }
}
