/*
 * Popup that removes ads, either after a rewarded ad or by buying product index 0. Being open
 * simply means its GameObject is active.
 */
using UnityEngine;

public class NoAdsMenu : MonoBehaviourSingleton<NoAdsMenu> {

    public void OnShow(bool open)
    {
        gameObject.SetActive(open);
    }
    public void OnCloseClick()
    {
        OnShow(false);
    }
    public void OnWatchAddClick()
    {
        AdsManager.Instance.Show(AdsManager.ADS_TYPE.AT_REWARD, "WatchAddNoAds");
        // The handler is attached after the ad is requested and detaches itself on the first
        // reward. AdsDisabled is set only when that reward event fires.
        AdsManager.Instance.OnAdWatchedReward += OnAdWatchedReward;
    }
    public void OnAdWatchedReward()
    {
        AdsManager.Instance.OnAdWatchedReward -= OnAdWatchedReward;
        
            Game_Resources.Instance.AdsDisabled = true;
            OnShow(false);
    }
    public void OnNoAdsClick()
    {
        IAPurchase.Instance.BuyProduct(0, "After Force Ad Popup");
        OnShow(false);
    }

}
