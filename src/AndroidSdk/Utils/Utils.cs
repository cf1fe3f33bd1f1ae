/*
 * Helpers for calling Android Java code from Unity. String constants name the Java classes of the
 * Unity player and of the analytics and ad SDKs. GetUnityObject builds the Unity player class and
 * reads its current Activity, and dicToMap copies a C# string dictionary into a new
 * java.util.HashMap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AndroidSdk.Utils
{
    public static class Utils
    {
        public const string unity_class = "com.unity3d.player.UnityPlayer";
        /** ua统计 **/
        public const string analytics_class = "mobi.anasutil.anay.lite.AnalyticsSdk";
        /// <summary>
        /// The "$" joins an outer class to its nested class, which is the binary-name form Java
        /// class lookup expects.
        /// </summary>
        public const string analytics_builder_class = "mobi.anasutil.anay.lite.AnalyticsBuilder$Builder";
        /** storm插屏统计 **/
        public const string stormH_class = "mobi.android.StormSdkH";
        /** storm激励视频统计 **/
        public const string storm_class = "mobi.android.StormSdk";
        public const string storm_builder_class = "mobi.android.base.StormAdOption$Builder";
        /** storm激励视频统计 **/
        public const string storm_holder = "mobi.android.base.ComponentHolder";
        public const string storm_reward_class = "mobi.android.RewardAd";
        public const string storm_reward_load_listener = "mobi.android.base.AdLoadListener";
        public const string storm_reward_show_listener = "mobi.android.base.AdShowListener";
        public const string storm_analytics_provide = "com.dotc.storm.DataReporter$DataReportProvider";
        /** storm插屏广告 **/
        public const string interstitial_class = "mobi.android.InterstitialAd";
        public const string inter_listener_class = "mobi.android.base.InterAdLoadListener";
        /** storm横幅广告 **/
        public const string banner_class = "mobi.android.BannerAdH";
        public const string banner_listener_class = "mobi.android.base.BannerAdListener";

        public static AndroidJavaClass GetUnityClass()
        {
            return new AndroidJavaClass(unity_class);
        }

        public static AndroidJavaObject GetUnityObject()
        {
            AndroidJavaClass unityClass = GetUnityClass();
            // A new AndroidJavaClass is created on every call, and the static field is read fresh
            // each time.
            return unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        }


        /// <summary>
        /// A null dictionary returns null, and an empty one returns an empty HashMap.
        /// </summary>
        public static AndroidJavaObject dicToMap(Dictionary<string, string> dictionary)
        {
            if (dictionary == null)
            {
                return null;
            }

            AndroidJavaObject jo = new AndroidJavaObject("java.util.HashMap");
            foreach (KeyValuePair<string, string> item in dictionary)
            {
                // put returns the key's previous value, which is read as a string and discarded.
                jo.Call<string>("put", item.Key, item.Value);
            } 
            return jo;
        }
    }
}
