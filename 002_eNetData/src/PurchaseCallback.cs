/// <summary>
/// Purchase result callback with a success flag, a long value and an error code.
/// </summary>
public delegate void PurchaseCallback(bool success, long value, string errorCode);
