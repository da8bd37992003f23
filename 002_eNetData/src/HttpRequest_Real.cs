/*
 * Sends queued HTTP requests one at a time through coroutines on a Unity MonoBehaviour. Request
 * puts pooled request objects on a queue. Update starts the next one only when nothing is in
 * flight, and that request's completion callback returns it to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using eNetData.Common;
using UnityEngine;

public class HttpRequest_Real : HttpRequest
{
	private MonoBehaviour _object;

	private HttpRequestData _task;

	private Queue<HttpRequestData> _queue = new Queue<HttpRequestData>();

	private HttpRequestDataPool _pool = new HttpRequestDataPool();

	public bool IsBusy()
	{
		return _task != null;
	}

	public override void Initialize(MonoBehaviour obj)
	{
		_object = obj;
		_task = null;
		_queue.Clear();
		_pool.Clear();
	}

	public override void Update()
	{
		if (_queue.Count > 0 && !IsBusy())
		{
			SendTry(_queue.Dequeue());
		}
	}

	public override void Request(eHttpRequestUrl url, REQ_DATA data, HttpResponseCallback cb)
	{
		// Unity's null check also treats a destroyed MonoBehaviour as null. Requests are therefore
		// dropped before Initialize sets one or after it is destroyed, and a url of 0 is rejected
		// as well.
		if (data != null && !(_object == null) && url != 0)
		{
			Request(_pool.Create(url, data, cb));
		}
	}

	private void SendTry(HttpRequestData data)
	{
		_task = data;
		// Until the callback passed to Send runs, _task stays set and Update starts nothing else,
		// so requests never overlap.
		_object.StartCoroutine(data.Send(delegate
		{
			_pool.Release(data);
			_task = null;
		}));
	}

	private void Request(HttpRequestData data)
	{
		if (data != null && !data.IsEmpty())
		{
			_queue.Enqueue(data);
		}
	}
}
