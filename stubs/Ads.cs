// Stand-in for the ad service (not rebuilt here): it shows no ads, so hiding the banner does nothing.
public class Ads
{
    public static Ads Instance = new Ads();

    public void hideBanner()
    {
    }
}
