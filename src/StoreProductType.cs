/// <summary>
/// Store product categories. IAP is 0 and therefore the default.
/// </summary>
public enum StoreProductType{IAP,SuperCharge,Spin}
