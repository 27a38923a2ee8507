/// <summary>
/// Gives the billing loader exactly the first five GemStore.Data ids, in table order; it fails if
/// the table has fewer than five entries.
/// </summary>
public class GemStoreLoader : BillingLoader
{
#region Virtual Properties

    override public string[] productIdentifiers
    {
        get
        {
            return new string[]{
                GemStore.Data[0].Id,
                GemStore.Data[1].Id,
                GemStore.Data[2].Id,
                GemStore.Data[3].Id,
                GemStore.Data[4].Id
            };
        }
    }

#endregion
}
