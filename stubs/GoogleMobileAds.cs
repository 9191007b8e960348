// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): no ad network. A load answers on the next
// frame, failing while the host is offline; Show() on a loaded video is a watched ad (rewarded, then
// closed). Every step prints a line starting "[ads]".
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// Only prints the id; the real SDK starts its ad services here.
        /// </summary>
        public static void Initialize(string appId) { Debug.Log("[ads] initialized " + appId); }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class Reward : EventArgs { }

    public enum AdPosition { Center }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    static class Network
    {
        // Each handler is a script callback: one that throws is printed and the others still run.
        internal static void Raise<T>(EventHandler<T> handlers, object sender, T args)
        {
            if (handlers == null)
                return;
            foreach (EventHandler<T> handler in handlers.GetInvocationList())
                Engine.Guard(() => handler(sender, args), "ad event");
        }

        internal static void Load(string what, Func<bool> current, Action loaded, Action<string> failed)
        {
            Debug.Log("[ads] " + what + " requested");
            Engine.NextFrame(() =>
            {
                if (!current())
                    return;
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("[ads] " + what + " failed to load: no network");
                    failed("No network");
                }
                else
                {
                    Debug.Log("[ads] " + what + " loaded");
                    loaded();
                }
            });
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        bool loaded;
        int request;
        string unit;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            int mine = ++this.request;
            loaded = false;
            unit = adUnitId;
            Network.Load("video " + adUnitId, () => mine == this.request, () =>
            {
                loaded = true;
                Network.Raise(OnAdLoaded, this, EventArgs.Empty);
            }, message => Network.Raise(OnAdFailedToLoad, this, new AdFailedToLoadEventArgs { Message = message }));
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
            {
                Debug.Log("[ads] no video loaded to show");
                return;
            }
            loaded = false;
            Debug.Log("[ads] video " + unit + " watched");
            // Both events fire inside this call with no ad played, while the real plugin raises
            // them later, as the ad is watched and then closed.
            Network.Raise(OnAdRewarded, this, new Reward());
            Network.Raise(OnAdClosed, this, EventArgs.Empty);
        }
    }

    public class BannerView
    {
        string unit;
        int request;

        public event EventHandler<EventArgs> OnAdLoaded;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { unit = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            int mine = ++this.request;
            // A failed banner load is dropped: this stub has no OnAdFailedToLoad event, which the
            // real BannerView raises.
            Network.Load("banner " + unit, () => mine == this.request, () => Network.Raise(OnAdLoaded, this, EventArgs.Empty), message => { });
        }

        /// <summary>
        /// Only prints; the real banner is drawn on screen.
        /// </summary>
        public void Show() { Debug.Log("[ads] banner " + unit + " shown"); }
    }
}
