/// <summary>
/// Purchase outcomes. Waiting is 0 and therefore the default.
/// </summary>
public enum PurchaseStatus{Waiting,Suceess,Fail}
