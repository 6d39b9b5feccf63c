/// <summary>Other shop items: no ads, 24 h unlimited energy, fast energy recovery, celebrations.</summary>
public class OtherItemVO : ItemVO
{
    public string desc;
    public bool noAds;
    public bool noEnergyLimit;
    public bool energyRecoverFast;
    public bool cele1;
}
