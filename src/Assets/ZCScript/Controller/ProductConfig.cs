/*
 * One product as IAP.init hands it to the ConfigurationBuilder: its abstract id, type and
 * per-store ids.
 */
using UnityEngine.Purchasing;

public class ProductConfig
{
    public string abstractProductID;
    public ProductType type;
    public IDs storeIDs;

    public ProductConfig(string abstractProductID, ProductType type, IDs storeIDs)
    {
        this.abstractProductID = abstractProductID;
        this.type = type;
        this.storeIDs = storeIDs;
    }
}
