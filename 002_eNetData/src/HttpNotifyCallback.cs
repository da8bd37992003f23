/// <summary>
/// Callback passing an untyped object payload; handlers must cast data themselves.
/// </summary>
public delegate void HttpNotifyCallback(object data, eNetData.Common.eResType state);
