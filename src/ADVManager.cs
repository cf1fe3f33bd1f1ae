using System.Collections.Generic;
using AndroidSdk.Utils;
using UnityEngine;

/// <summary>
/// Reports the menu's actions to the analytics SDK through the Java bridge. No ad is shown and
/// nothing is bought here.
/// </summary>
public class ADVManager : XSingleton<ADVManager>
{
    private AndroidJavaClass _analytics;

    public void Init()
    {
        _analytics = new AndroidJavaClass(Utils.analytics_class);
        _analytics.CallStatic("init", Utils.GetUnityObject());
    }

    private void SendEvent(string eventName)
    {
        _analytics.CallStatic("sendEvent", eventName, Utils.dicToMap(new Dictionary<string, string>()));
    }

    public void Home_Show() { SendEvent("Home_Show"); }
    public void Start_Click() { SendEvent("Start_Click"); }
    public void Skin_Click() { SendEvent("Skin_Click"); }
    public void Setting_Click() { SendEvent("Setting_Click"); }
    public void No_ADS_Click() { SendEvent("No_ADS_Click"); }
    public void Name_Click() { SendEvent("Name_Click"); }
    public void Name_Success_Click() { SendEvent("Name_Success_Click"); }
    public void Skin_Select_Click() { SendEvent("Skin_Select_Click"); }
}
