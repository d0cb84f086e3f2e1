// Stand-in for the AppsFlyer Unity plugin, a service that can't be had here: each call prints what
// the service would receive.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    static void Send(string method, params string[] arguments)
    {
        Console.WriteLine(string.Join(" ", new[] { "[AppsFlyer]", method }.Concat(arguments)));
    }

    public static void init(string devKey)
    {
        Send("init", devKey);
    }

    public static void setAppID(string appID)
    {
        Send("setAppID", appID);
    }

    public static void loadConversionData(string callbackObject)
    {
        Send("loadConversionData", callbackObject);
    }

    public static void getConversionData()
    {
        Send("getConversionData");
    }

    public static void trackEvent(string eventName, string eventValue)
    {
        Send("trackEvent", eventName, eventValue);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Send("trackRichEvent", new[] { eventName }.Concat(eventValues.Select(x => x.Key + "=" + x.Value)).ToArray());
    }

    public static void updateServerUninstallToken(string token)
    {
        Send("updateServerUninstallToken", token);
    }
}
