/// <summary>
/// Callbacks a banner ad handler implements for load, click, receive, failure and dismissal.
/// </summary>
public interface NendAdBannerCallback {
	void OnFinishLoadBanner ();

	void OnClickBannerAd ();

	void OnReceiveBannerAd ();

	void OnFailToReceiveBannerAd (NendErrorCode errorCode, string message);
	void OnDismissScreen();

}
