using System;

/// <summary>
/// An interstitial ad on the loading screen's object: preloaded, shown, and reporting its close or
/// failure once.
/// </summary>
public interface IShowAd
{
	event Action OnCloseCallBack;
	event Action OnFailCallBack;
	void Preload();
	void Show();
	void ClearCloseCallBack();
	void ClearFailCallBack();
}
