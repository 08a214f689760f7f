// Stand-ins for the types of the analytics, attribution and ad SDKs that the helper SDK's callers
// pass (not those SDKs): an analytics parameter, the attribution event call, the banner's types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string text;

        public Parameter(string parameterName, string parameterValue)
        {
            text = parameterName + "=" + parameterValue;
        }

        public Parameter(string parameterName, long parameterValue) : this(parameterName, parameterValue.ToString())
        {
        }

        public Parameter(string parameterName, double parameterValue) : this(parameterName, parameterValue.ToString("0.###"))
        {
        }

        public override string ToString()
        {
            return text;
        }
    }
}

public static class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Console.WriteLine("AppsFlyer " + eventName + string.Concat(eventValues.Select(pair => " " + pair.Key + "=" + pair.Value)));
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class BannerView
    {
        public void Show()
        {
            Console.WriteLine("Ads: banner shown");
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public static class AppLovin
    {
        public static void Initialize()
        {
            Console.WriteLine("Ads: AppLovin mediation initialised");
        }
    }
}
