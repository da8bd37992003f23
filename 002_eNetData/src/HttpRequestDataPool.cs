/*
 * Keeps up to 30 cleared HttpRequestData instances in a queue for reuse. Create dequeues one or
 * allocates a new one, and Release clears and returns it; instances released while the queue is
 * full are not kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class HttpRequestDataPool
{
	private const int MAX_POOL = 30;

	private Queue<HttpRequestData> _pool = new Queue<HttpRequestData>();

	public HttpRequestDataPool()
	{
	}

	public void Clear()
	{
		this._pool.Clear();
	}

	public HttpRequestData Create()
	{
		HttpRequestData httpRequestData = null;
		if (this._pool.Count > 0)
		{
			httpRequestData = this._pool.Dequeue();
		}
		else
		{
			httpRequestData = new HttpRequestData();
		}
		if (httpRequestData != null)
		{
			// Clearing again here covers instances left in a queue by earlier use.
			httpRequestData.Clear();
		}
		return httpRequestData;
	}

	public HttpRequestData Create(eNetData.Common.eHttpRequestUrl url, eNetData.Common.REQ_DATA data, HttpResponseCallback cb)
	{
		HttpRequestData httpRequestData = this.Create();
		if (httpRequestData != null)
		{
			httpRequestData.Set(url, data, cb);
		}
		return httpRequestData;
	}

	public void Release(HttpRequestData data)
	{
		if (data == null)
		{
			return;
		}
		data.Clear();
		// When the queue already holds 30 instances, the released instance is not added.
		if (this._pool.Count < MAX_POOL)
		{
			this._pool.Enqueue(data);
		}
	}
}
