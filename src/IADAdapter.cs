/// <summary>
/// Base ad adapter: nothing is available or shown until a subclass overrides it.
/// </summary>
public abstract class IADAdapter {
	public eAdNetwork adNetwork;

	/// <summary>
	/// The virtual Init runs here, before any subclass constructor body.
	/// </summary>
	public IADAdapter() {
		Init();
	}

	public virtual void Init() {
	}

	public virtual bool IsVideoAdAvailable() {
		return false;
	}

	public virtual bool IsImpressionVisible() {
		return false;
	}

	public virtual void ShowVideoAd() {
	}

	public virtual void CacheVideoAd() {
	}

	public virtual bool IsOfferwallAvailable() {
		return false;
	}

	public virtual void ShowOfferwall() {
	}

	public virtual bool CacheFullscreenAd() {
		return false;
	}

	/// <summary>
	/// Networks without placements cache their one interstitial.
	/// </summary>
	public virtual bool CacheFullscreenAd(string placement) {
		return CacheFullscreenAd();
	}

	public virtual bool CacheMoregames() {
		return false;
	}

	public virtual bool ShowFullscreenAd() {
		return false;
	}

	public virtual bool ShowFullscreenAd(string placement) {
		return false;
	}

	public virtual bool ShowMoregames() {
		return false;
	}
}
