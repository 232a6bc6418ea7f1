/// <summary>
/// An in-app purchase entry that pairs a SKU with a resource reward amount.
/// </summary>
class InappProduct
{
    public string Sku;
    public ResType Reward;
    public int Value;
}
