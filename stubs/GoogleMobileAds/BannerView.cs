// Stand-in for the Mobile Ads plug-in (not the plug-in itself): a banner that prints what it shows
// and where, with no network.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public readonly int Width, Height;

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        private readonly string mAdUnitId;
        private readonly AdSize mAdSize;
        private readonly AdPosition mPosition;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            mAdUnitId = adUnitId;
            mAdSize = adSize;
            mPosition = position;
        }

        public void LoadAd(AdRequest request)
        {
            // The request is ignored and nothing is fetched; the plug-in's LoadAd asks the ad
            // network for a banner.
            Debug.Log("ads: banner " + mAdUnitId + " requested");
        }

        public void Show()
        {
            Debug.Log("ads: banner " + mAdUnitId + " " + mAdSize.Width + "x" + mAdSize.Height + " shown at the " + mPosition);
        }
    }
}
