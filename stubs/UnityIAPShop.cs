// Stand-in of the Unity IAP shop the game's template uses: billing answers unpaid.
public class UnityIAPShop
{
    private static readonly UnityIAPShop _instance = new UnityIAPShop();

    public static UnityIAPShop instance
    {
        get { return _instance; }
    }

    /// <summary>Nothing is ever bought here.</summary>
    public bool IsNonConsumablePurchased(int index)
    {
        return false;
    }
}
