/*
 * Defines the base Unity component that each analytics provider extends. It has Init, three ways
 * to log an event, user properties and screen tracking.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PriraRen.Skeleton.Analytics.Abstract

{
    public abstract class AbstractAnalyticsProvider : MonoBehaviour
    {
        public abstract void Init();

        public abstract void LogEvent(string a_eventName);
        public abstract void LogEvent(string a_eventName, Dictionary<string, object> a_parameters);
        public abstract void LogEvent(PredefinedEvent a_eventType, Dictionary<string, object> a_parameters);
        public abstract void SetUserProperty(string a_userPropertyName, string a_userPropertyValue);
        /// <summary>
        /// a_logChange defaults to false, so callers that leave it out ask for no change to be
        /// logged.
        /// </summary>
        public abstract void UpdateScreen(string a_screenName, string a_screenArea, bool a_logChange = false);
    }
}
