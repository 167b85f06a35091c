// Stand-in for the ad service's AdsManager: it keeps whether the banner and the icon ad are to be
// shown, and shows no ads.
public class AdsManager {
	public static AdsManager instance = new AdsManager ();
	public bool bShowBanner;
	public bool bShowIcon;

	public void ctrlShowBanner (int iNo, bool bShow) {
		bShowBanner = bShow;
	}

	public void ctrlShowIcon (int iNo, bool bShow) {
		bShowIcon = bShow;
	}
}
