// Stand-in for the Pangle ad SDK (ByteDance.Union): there is no ad network here. Init succeeds, a
// requested rewarded ad loads at once, and showing it plays through: shown, played to the end,
// reward verified, closed, each reported to the listener the game set.
using System;

namespace ByteDance.Union
{
    public static class Pangle
    {
        public static void InitializeSDK(Action<bool, string> callback)
        {
            // Always reports success, and does so before it returns; the real SDK can report a
            // failed init.
            callback(true, "init success");
        }
    }

    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }

        /// <summary>No device here, so no permission to ask for.</summary>
        public static void RequestPermissionIfNecessary()
        {
        }
    }

    public enum AdOrientation
    {
        Vertical,
        Horizontal,
    }

    public class AdSlot
    {
        public string codeId;
        public string userId;
        public AdOrientation orientation;

        public class Builder
        {
            readonly AdSlot slot = new AdSlot();

            public Builder SetCodeId(string codeId)
            {
                slot.codeId = codeId;
                return this;
            }

            public Builder SetUserID(string userId)
            {
                slot.userId = userId;
                return this;
            }

            public Builder SetOrientation(AdOrientation orientation)
            {
                slot.orientation = orientation;
                return this;
            }

            public AdSlot Build()
            {
                return slot;
            }
        }
    }

    public class AdNative
    {
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            // Both callbacks fire before this returns, and loading never fails; the real SDK
            // fetches the ad over the network.
            listener.OnRewardVideoAdLoad(new RewardVideoAd(adSlot));
            listener.OnRewardVideoCached();
        }
    }

    public interface IRewardVideoAdListener
    {
        void OnRewardVideoAdLoad(RewardVideoAd ad);
        void OnRewardVideoCached();
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();
        void OnVideoComplete();
        void OnVideoError();
        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
        void OnAdClose();
    }

    public class ExpressRewardVideoAd
    {
    }

    public class RewardVideoAd
    {
        readonly AdSlot slot;
        IRewardAdInteractionListener listener;
        bool disposed;

        public RewardVideoAd(AdSlot slot)
        {
            this.slot = slot;
        }

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            this.listener = listener;
        }

        public void ShowRewardVideoAd()
        {
            if (disposed)
            {
                listener?.OnVideoError();
                return;
            }
            // The whole sequence runs before this returns, with a reward amount fixed at 1 and
            // named by the code id. A real ad reports these as the user watches and closes it.
            listener?.OnAdShow();
            listener?.OnVideoComplete();
            listener?.OnRewardVerify(true, 1, slot.codeId);
            listener?.OnAdClose();
        }

        public void Dispose()
        {
            disposed = true;
        }
    }
}
