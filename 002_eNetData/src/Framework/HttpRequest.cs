using UnityEngine;

/// <summary>
/// The transport under HttpProcessor: sends one packed request and answers through the callback.
/// </summary>
public abstract class HttpRequest
{
	public abstract void Initialize(MonoBehaviour obj);

	/// <summary>
	/// Called every frame by the owner.
	/// </summary>
	public abstract void Update();

	public abstract void Request(eNetData.Common.eHttpRequestUrl url, eNetData.Common.REQ_DATA data, HttpResponseCallback cb);
}
