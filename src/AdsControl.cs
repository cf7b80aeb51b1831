/// <summary>
/// No ad service exists in this program; only the time of the last free-mode ad is kept.
/// </summary>
public class AdsControl
{
    private static AdsControl instance;

    public static AdsControl Instance
    {
        get
        {
            return instance ?? (instance = new AdsControl());
        }
    }

    public float lastFreeModeAds;
}
