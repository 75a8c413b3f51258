// Stand-in for the ad SDK: every call prints one line and shows nothing. The prize ad never
// rewards here; in the real SDK a watched ad's reward arrives as the message addCoin on the
// object holding GoldTo.
public class AdunionIns {
	static AdunionIns mInstance;
	public static AdunionIns Instance { get { return mInstance ?? (mInstance = new AdunionIns()); } }

	public void InitAdunionInsCs() { System.Console.WriteLine("Ads InitAdunionInsCs"); }
	public void ShowBannerAdCs(int place) { System.Console.WriteLine("Ads ShowBannerAdCs " + place); }
	public void CloseBannerAdCs() { System.Console.WriteLine("Ads CloseBannerAdCs"); }
	public void ShowFullScreenAdCs(string place) { System.Console.WriteLine("Ads ShowFullScreenAdCs " + place); }
	public void ShowPrizeCs(int kind, int count) { System.Console.WriteLine("Ads ShowPrizeCs " + kind + " " + count); }
	public void DestroyAdsCs() { System.Console.WriteLine("Ads DestroyAdsCs"); }
}
