/// <summary>
/// What an in-app purchase bought, as reported to Flurry.
/// </summary>
public enum BuyInAppType {
	NoAds
}
