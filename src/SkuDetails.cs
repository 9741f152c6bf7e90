using System.Collections.Generic;

/// <summary>
/// One product's details as the store answers them: {"cId": "1", "productId": ..., "price": "$0.99", "title": ...}.
/// </summary>
public class SkuDetails
{
    public int mChargeIndex;
    public string mProductId;
    public string mPrice;
    public string mTitle;

    public SkuDetails(Dictionary<string, object> info)
    {
        int.TryParse(string.Concat(info["cId"]), out mChargeIndex);
        mProductId = string.Concat(info["productId"]);
        mPrice = string.Concat(info["price"]);
        mTitle = string.Concat(info["title"]);
    }
}
