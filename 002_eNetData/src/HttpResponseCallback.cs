/// <summary>
/// Callback receiving a typed RES_BASE response, its eResType state and response time.
/// </summary>
public delegate void HttpResponseCallback(eNetData.Common.RES_BASE data, eNetData.Common.eResType state, float responseTime);
