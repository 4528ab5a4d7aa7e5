/*
 * Sends add-in usage events and exception reports to Google Analytics as HTTP POST requests.
 * Callers use logEvent or logException, or the TrackEvent and TrackException methods directly;
 * exceptions are turned into an event with a fixed category and action. Every path ends in the
 * four-argument TrackEvent, which builds the collect URL and passes it to PostAnalytics. One
 * client id is created on the first event and shared by every later event in the process.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Net;

namespace FormItConversionAnalytics {
    public class FormItAddInAnalytics {

        /// <summary>
        /// Stays empty until the first TrackEvent call stores a new GUID string here, so all events
        /// from this process report the same client id.
        /// </summary>
        private static string globalClientId = "";

        /// <summary>
        /// Member names are sent as text through ToString, so renaming a member changes what is
        /// reported.
        /// </summary>
        public enum EventCategoryTypes { ConvertFileCancelled, ConvertFileFailed, ConvertFileSuccessful, ConvertFileException, UITracking };
        public enum EventActionTypes { AboutFormItAddIn, AXMToRVT, SetSiteLocationFailed, SetSunSettingsFailed, ReloadFamilies, RFAToAXM, NoSiteLocation, Exception, AXMToATFXML };

        public static void logEvent(EventCategoryTypes eventCategory, EventActionTypes eventAction, string eventLabel = null, string eventValue = null) {
            TrackEvent(eventCategory, eventAction, eventLabel, eventValue);
        }

        public static void logException(Exception ex) {
            TrackException(ex);
        }

        public static void TrackException(Exception ex) {
            string exMessage = ex.Message.ToString();
            // Passing true asks for file and line details; GetFileLineNumber gives 0 when that
            // information is unavailable. Frame 0 is the frame nearest the throw point.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
            System.Diagnostics.StackFrame sf = st.GetFrame(0);
            // Get the Line Number.
            int lineNumber = sf.GetFileLineNumber();

            TrackEvent(EventCategoryTypes.ConvertFileException, EventActionTypes.Exception, String.Format("{0} :: {1} :: Line - {2}", exMessage, sf.ToString(), lineNumber), st.FrameCount.ToString());
        }

        public static void TrackEvent(EventCategoryTypes category, EventActionTypes action) {
            TrackEvent(category, action, null, null);
        }

        public static void TrackEvent(EventCategoryTypes eventCategory, EventActionTypes eventAction, string eventLabel, string eventValue) {
            globalClientId = string.IsNullOrEmpty(globalClientId) ? System.Guid.NewGuid().ToString() : globalClientId;

            string trackingId = "";
            trackingId = "YOUR_TRACKING_ID";

            if (trackingId != "") { //only log if there is a trackingID
                string V = "1";
                string T = "event";
                string Ec = eventCategory.ToString();
                string Ea = eventAction.ToString();

                // Category and action are enum names, so they are added unescaped; only label and
                // value go through EscapeDataString below.
                string url = "http://www.google-analytics.com/collect?v=" + V// Version Number
                        + String.Format("&tid={0}", trackingId)              // Tracking ID
                        + String.Format("&cid={0}", globalClientId)          // Client ID 
                        + "&an=RCE&av=15.0"                                  // App Name and App Version
                        + "&t=" + T                                          // Type
                        + String.Format("&ec={0}", Ec)                       // Event category
                        + String.Format("&ea={0}", Ea);                      // Event action

                // A null or empty label or value leaves its parameter out of the URL entirely.
                if (!string.IsNullOrEmpty(eventLabel)) {
                    url = url + String.Format("&el={0}", Uri.EscapeDataString(eventLabel));        // Event label
                }
                if (!string.IsNullOrEmpty(eventValue)) {
                    url = url + String.Format("&ev={0}", Uri.EscapeDataString(eventValue));        // Event value
                }
                PostAnalytics(url);
            }
        }

        public static void PostAnalytics(string url) {
            using (var client = new WebClient()) {
                // All data travels in the query string, so the form body is an empty collection;
                // the async upload returns without waiting for a reply.
                client.UploadValuesAsync(new Uri(url), "POST", new NameValueCollection());
            }
        }
    }
}
