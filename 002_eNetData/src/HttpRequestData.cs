/*
 * Wraps one HTTP request to the game server and drives it as a Unity coroutine. Set or the
 * constructor stores the endpoint, payload and callback; Send posts the payload, polls each frame,
 * and retries with message boxes shown between attempts. Error responses are mapped by
 * GetErrorAction to an action and a message. ApplyResult then reports to the callback. Clear
 * empties the instance so HttpRequestDataPool can reuse it, and Send stops early at several points
 * once the instance is empty. The static header dictionary is shared by every instance.
 */
using eNetData;
using Common = eNetData.Common;
using ns;
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HttpRequestData
{
	/// <summary>
	/// Tells Send what to do after a response: show nothing, show a message, ask before retrying,
	/// retry after a notice, or quit the application.
	/// </summary>
	public enum eHttpRequestFailAction
	{
		SUCCESS,
		ERROR,
		RETRY,
		RETRY_UNCONDITIONAL,
		ABORT
	}

	private struct ErrorData
	{
		public HttpRequestData.eHttpRequestFailAction _action;

		public string _string;

		/// <summary>
		/// The message is resolved through StringUtil.GetString when the struct is built, so
		/// _string holds display text rather than the key.
		/// </summary>
		public ErrorData(HttpRequestData.eHttpRequestFailAction action, string stringKey)
		{
			this._action = action;
			this._string = StringUtil.GetString(stringKey);
		}
	}

	private Common.eHttpRequestUrl _url;

	private Common.REQ_DATA _data;

	private HttpResponseCallback _callback;

	/// <summary>
	/// Holds the realtimeSinceStartup value when the current attempt began. It is zero while no
	/// attempt is running, and IsTimeout treats zero as not started.
	/// </summary>
	private float _requestTime;

	/// <summary>
	/// True only while the WWW request of the current attempt is in flight.
	/// </summary>
	private bool _waitResponse;

	/// <summary>
	/// Shared by all instances and filled on the first Send, so the Content-Type header is set only
	/// once.
	/// </summary>
	private static Dictionary<string, string> _header = new Dictionary<string, string>();

	public HttpRequestData()
	{
		this.Clear();
	}

	public HttpRequestData(Common.eHttpRequestUrl url, Common.REQ_DATA data, HttpResponseCallback cb)
	{
		this.Set(url, data, cb);
	}

	/// <summary>
	/// The instance counts as empty when either the endpoint or the payload is missing, which is
	/// the state Clear leaves.
	/// </summary>
	public bool IsEmpty()
	{
		return this._url == Common.eHttpRequestUrl.None || this._data == null;
	}

	public bool IsWaitResponse()
	{
		return !this.IsEmpty() && this._waitResponse;
	}

	/// <summary>
	/// Uses the same 90-second limit as the polling loop in Send. For example, an attempt started
	/// at 10s reports a timeout from 100s on.
	/// </summary>
	public bool IsTimeout()
	{
		return !this.IsEmpty() && this._requestTime != 0f && Time.realtimeSinceStartup - this._requestTime >= 90f;
	}

	public void Clear()
	{
		this._url = Common.eHttpRequestUrl.None;
		this._data = null;
		this._callback = null;
		this._requestTime = 0f;
		this._waitResponse = false;
	}

	/// <summary>
	/// Clear runs first so the timer and wait flag from any earlier use are reset.
	/// </summary>
	public void Set(Common.eHttpRequestUrl url, Common.REQ_DATA data, HttpResponseCallback cb)
	{
		this.Clear();
		this._url = url;
		this._data = data;
		this._callback = cb;
	}

	/// <summary>
	/// Maps a non-success response to an action and a display message. An empty or null message
	/// with ERROR makes Send show no box. Codes not listed leave act as SUCCESS with an empty
	/// message.
	/// </summary>
	private void GetErrorAction(Common.RES_BASE resBase, out HttpRequestData.eHttpRequestFailAction act, out string err)
	{
		Common.eResType resType = resBase.ResType;
		err = string.Empty;
		act = HttpRequestData.eHttpRequestFailAction.SUCCESS;
		if (resType == Common.eResType.ERROR_SUCCESS)
		{
			return;
		}
		switch (resType)
		{
		case Common.eResType.ERROR_SERVICE_INSPECT:
			act = HttpRequestData.eHttpRequestFailAction.ABORT;
			err = StringUtil.GetEmbedString("Service_Inspect");
			return;
		case Common.eResType.ERROR_AUTH_DENY:
			act = HttpRequestData.eHttpRequestFailAction.ABORT;
			err = StringUtil.GetEmbedString("Account_AuthDeny");
			return;
		case Common.eResType.ERROR_APP_CLOSE:
			act = HttpRequestData.eHttpRequestFailAction.ABORT;
			err = StringUtil.GetEmbedString("Account_CloseApp");
			return;
		case Common.eResType.ERROR_IDPASS_WRONG:
			act = HttpRequestData.eHttpRequestFailAction.ERROR;
			err = StringUtil.GetEmbedString("Account_InvalidIDPassword");
			return;
		case Common.eResType.ERROR_DUPLICATE_NAME:
			act = HttpRequestData.eHttpRequestFailAction.ERROR;
			err = StringUtil.GetEmbedString("Account_DuplicatedName");
			return;
		case Common.eResType.ERROR_BUY_FAIL:
			act = HttpRequestData.eHttpRequestFailAction.ERROR;
			if (resBase.SubResType != Common.eSubResType.ERROR_NOT_ENOUGH_ACCOUNT_LEVEL)
			{
				err = StringUtil.GetEmbedString("BuyFail");
				return;
			}
			err = StringUtil.GetString("ItemUse_UnusableItem_LowUserLevel");
			return;
		case Common.eResType.ERROR_INTERNAL:
			act = HttpRequestData.eHttpRequestFailAction.ERROR;
			// For this endpoint the message is null, so the error reaches the callback without a
			// message box.
			if (this._url == Common.eHttpRequestUrl.WcShopVerify)
			{
				err = null;
				return;
			}
			err = StringUtil.GetEmbedString("Server_InternalError");
			return;
		case Common.eResType.ERROR_FAIL:
		{
			// The HttpErrorData table is checked first; the switch below runs only when it has no
			// entry for this sub code.
			if (HttpErrorData.getSubErrorData(resBase.SubResType, out act, out err))
			{
				return;
			}
			switch (resBase.SubResType)
			{
			// The server sends a current value for gold, cash, stamina or conquest tickets, and
			// that value is written into the local user. The message stays empty, so no box
			// appears.
			case Common.eSubResType.SUB_SYNC:
			{
				act = HttpRequestData.eHttpRequestFailAction.ERROR;
				string syncJson = HttpData.DecodingData(resBase.ResData);
				Common.RES_SYNC resSync = NSJson.Deserialize<Common.RES_SYNC>(syncJson);
				if (resSync != null)
				{
					Common.eDataSyncType syncType = (Common.eDataSyncType)resSync.SyncType;
					if (syncType == Common.eDataSyncType.S_GOLD)
					{
						Single<GameInfo>.Instance.User.Gold = StringUtil.ConvertToInt32(resSync.SyncData);
					}
					else if (syncType == Common.eDataSyncType.S_CASH)
					{
						Single<GameInfo>.Instance.User.Cash = StringUtil.ConvertToInt32(resSync.SyncData);
					}
					else if (syncType == Common.eDataSyncType.S_STAMINA)
					{
						Single<GameInfo>.Instance.User.Stamina = StringUtil.ConvertToInt32(resSync.SyncData);
					}
					else if (syncType == Common.eDataSyncType.S_CONQUEST_TICKET)
					{
						Single<GameInfo>.Instance.User.ConquestTicket = StringUtil.ConvertToInt32(resSync.SyncData);
					}
				}
				break;
			}
			case Common.eSubResType.SUB_POPUPMSG:
				act = HttpRequestData.eHttpRequestFailAction.ERROR;
				err = HttpData.DecodingData(resBase.ResData);
				break;
			case Common.eSubResType.SUB_POPUP_CLOSE:
				act = HttpRequestData.eHttpRequestFailAction.ABORT;
				err = HttpData.DecodingData(resBase.ResData);
				break;
			case Common.eSubResType.SUB_POPUP_LOGOUT:
				act = HttpRequestData.eHttpRequestFailAction.ABORT;
				err = StringUtil.GetEmbedString("Server_PopupLogout");
				break;
			case Common.eSubResType.SUB_POPUP_MARKET:
				act = HttpRequestData.eHttpRequestFailAction.ABORT;
				err = HttpData.DecodingData(resBase.ResData);
				break;
			case Common.eSubResType.SUB_POPUP_WITHDRAW:
				act = HttpRequestData.eHttpRequestFailAction.ABORT;
				err = HttpData.DecodingData(resBase.ResData);
				break;
			default:
				act = HttpRequestData.eHttpRequestFailAction.ABORT;
				err = StringUtil.GetEmbedString("Server_ErrorFail");
				break;
			}
			return;
		}
		case Common.eResType.ERROR_ANOTHER_JOB:
			act = HttpRequestData.eHttpRequestFailAction.RETRY_UNCONDITIONAL;
			err = StringUtil.GetEmbedString("Server_Busy");
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Background requests skip the network indicator and the retry prompts.
	/// </summary>
	private bool IsBackgroundMessage(Common.eHttpRequestUrl url)
	{
		Common.eHttpRequestUrl requestUrl = url;
		return requestUrl == Common.eHttpRequestUrl.ReqTcpServerInfo;
	}

	/// <summary>
	/// Runs the request until a response is handled. Transport failures and empty bodies each use
	/// one of three retries; after three, the user is asked to retry or close the app. cbFinished
	/// is not called when the instance is empty or the payload cannot be serialized.
	/// </summary>
	public IEnumerator Send(GameCallback_Void cbFinished)
	{
		if (this.IsEmpty())
		{
			yield break;
		}
		byte[] sendData = HttpData.ToArray(this._data);
		if (sendData == null)
		{
			yield break;
		}
		// The endpoint path is the enum member's name appended to the game server URL.
		string url = string.Format("{0}/{1}", Single<ClientData>.Instance.GameServerURL, this._url.ToString());
		if (HttpRequestData._header.Count <= 0)
		{
			HttpRequestData._header["Content-Type"] = "application/json; charset=utf-8";
		}
		Common.RES_BASE result = null;
		bool received = false;
		bool timeout = false;
		int retryCount = 3;
		// Stays 0 throughout, so ApplyResult is called from here with a response time of 0.
		float responseTime = 0f;
		while (true)
		{
			while (sendData != null && retryCount > 0)
			{
				// Per-attempt state is reset so a timeout or result from an earlier attempt does
				// not carry over.
				this._requestTime = 0f;
				timeout = false;
				responseTime = 0f;
				result = null;
				if (this.IsEmpty())
				{
					yield break;
				}
				this._requestTime = Time.realtimeSinceStartup;
				this._waitResponse = true;
				bool background = this.IsBackgroundMessage(this._url);
				if (!background)
				{
					UIManager.Instance.NetworkAccess_Open();
				}
				WWW www = new WWW(url, sendData, HttpRequestData._header);
				string errMsg = null;
				HttpRequestData.eHttpRequestFailAction action = HttpRequestData.eHttpRequestFailAction.ERROR;
				// Polls once per frame. After 2 seconds the indicator switches to its delay state.
				// After 90 seconds the request is disposed and treated as a RETRY with a latency
				// message.
				while (!www.isDone)
				{
					if (!background && Time.realtimeSinceStartup - this._requestTime > 2f && UIManager.Instance.NetworkAccess_IsOpened() && !UIManager.Instance.NetworkAccess_IsShowDelay())
					{
						UIManager.Instance.NetworkAccess_ShowDelay();
					}
					if (Time.realtimeSinceStartup - this._requestTime > 90f)
					{
						timeout = true;
						errMsg = StringUtil.GetEmbedString("Server_LowLatencyRetry");
						action = HttpRequestData.eHttpRequestFailAction.RETRY;
						www.Dispose();
						NSDebug.DebugLog(string.Format("URL : {0} TIMEOUT", url));
						break;
					}
					yield return null;
				}
				this._waitResponse = false;
				if (UIManager.Instance.NetworkAccess_IsOpened())
				{
					UIManager.Instance.NetworkAccess_Close();
				}
				// The instance may have been cleared or released while waiting; if so, the
				// coroutine ends without any callback.
				if (this.IsEmpty())
				{
					yield break;
				}
				// These endpoints finish without reading the response and without ApplyResult, so
				// their response callback never runs.
				if (this._url == Common.eHttpRequestUrl.HeartBeat || this._url == Common.eHttpRequestUrl.ClientCrossBannerClick)
				{
					if (cbFinished != null)
					{
						cbFinished();
					}
					yield break;
				}
				if (!timeout)
				{
					// A transport error or an empty body costs one retry and skips setting
					// received. Three such failures in a row lead to the retry-or-close prompt.
					if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text))
					{
						retryCount--;
						continue;
					}
					Common.RES_BASE response = HttpData.GetResult(www.text);
					if (response != null)
					{
						result = response;
						if (response.ResType != Common.eResType.ERROR_SUCCESS)
						{
							// When the server issues a new token, it is stored on the user and
							// patched into the payload, and the request is resent. That resend
							// costs one retry. If the payload has no token field, the request
							// aborts.
							if (response.ResType == Common.eResType.ERROR_CHANGE_TOKEN)
							{
								string newToken = HttpData.DecodingData(response.ResData);
								Single<GameInfo>.Instance.User.GameToken = newToken;
								sendData = this.ChangeGameToken(newToken);
								if (sendData != null && sendData.Length > 0)
								{
									retryCount--;
									continue;
								}
								action = HttpRequestData.eHttpRequestFailAction.ABORT;
								errMsg = StringUtil.GetEmbedString("Server_ChangeToken");
							}
							else
							{
								this.GetErrorAction(response, out action, out errMsg);
								NSDebug.Log(string.Format("[NETWORK] SEND ERROR: {0}", this._url.ToString()), LogCat.NETWORK);
							}
						}
						else
						{
							NSDebug.Log(string.Format("[NETWORK] SEND SUCCESS: {0}", this._url.ToString()), LogCat.NETWORK);
						}
					}
				}
				// Reached for a parsed response, an unparseable one, or a timeout. Any of these
				// keeps the outer loop from showing the retry-or-close prompt.
				received = true;
				if (action == HttpRequestData.eHttpRequestFailAction.ABORT)
				{
					string abortMsg = !string.IsNullOrEmpty(errMsg) ? errMsg : StringUtil.GetEmbedString("Server_UnknownError");
					UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Ok"), abortMsg, 30f, new MessageBoxOkCallback(() => Application.Quit()));
					// Never resumes. Confirming the box quits the application, so neither the
					// callback nor cbFinished runs.
					while (true)
					{
						yield return null;
					}
				}
				else if (action == HttpRequestData.eHttpRequestFailAction.RETRY_UNCONDITIONAL)
				{
					if (!background)
					{
						bool waitRetry = true;
						string retryMsg = !string.IsNullOrEmpty(errMsg) ? errMsg : StringUtil.GetEmbedString("Server_ErrorRetry");
						UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Ok"), retryMsg, new MessageBoxOkCallback(() => { waitRetry = false; }));
						while (waitRetry)
						{
							yield return null;
						}
						// A dismissed notice restores the full three retries before resending.
						// Background requests skip this block and finish with the current result.
						retryCount = 3;
						continue;
					}
				}
				else if (action == HttpRequestData.eHttpRequestFailAction.RETRY)
				{
					if (!background)
					{
						bool retryAccepted = false;
						bool waitAsk = true;
						string askMsg = !string.IsNullOrEmpty(errMsg) ? errMsg : StringUtil.GetEmbedString("Server_ErrorRetryAsk");
						UIManager.Instance.OpenMessageBox2(StringUtil.GetEmbedString("Ok"), askMsg, new MessageBoxOkCallback(() => { retryAccepted = true; waitAsk = false; }), new MessageBoxCancelCallback(() => { retryAccepted = false; waitAsk = false; }));
						while (waitAsk)
						{
							yield return null;
						}
						// If the retry is declined after a timeout, result stays null, and
						// ApplyResult reports ERROR_REQUEST_TIMEOUT.
						if (retryAccepted)
						{
							retryCount = 3;
							continue;
						}
					}
				}
				else if (action == HttpRequestData.eHttpRequestFailAction.ERROR && !string.IsNullOrEmpty(errMsg))
				{
					bool waitError = true;
					UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Ok"), errMsg, new MessageBoxOkCallback(() => { waitError = false; }));
					while (waitError)
					{
						yield return null;
					}
				}
				break;
			}
			if (received)
			{
				break;
			}
			// Reached only when every attempt failed at the transport level. Cancel quits the
			// application, and Ok starts three fresh attempts.
			bool retryAfterFail = false;
			bool waitClose = true;
			UIManager.Instance.OpenMessageBox2(StringUtil.GetEmbedString("Ok"), StringUtil.GetEmbedString("Server_ErrorRetryOrCloseApp"), new MessageBoxOkCallback(() => { retryAfterFail = true; waitClose = false; }), new MessageBoxCancelCallback(() => { retryAfterFail = false; waitClose = false; }));
			NSDebug.DebugLog(string.Format("URL : {0} TIMEOUT", url));
			while (waitClose)
			{
				yield return null;
			}
			if (!retryAfterFail)
			{
				Application.Quit();
				break;
			}
			retryCount = 3;
		}
		this.ApplyResult(result, timeout, responseTime);
		if (cbFinished != null)
		{
			cbFinished();
		}
	}

	/// <summary>
	/// Rewrites the "KeyValue2" field in the stored payload and re-serializes it. Because _data is
	/// updated, later resends also carry the new token. Returns null if the field is missing or
	/// empty, or if any exception occurs while parsing.
	/// </summary>
	private byte[] ChangeGameToken(string newtoken)
	{
		try
		{
			string json = HttpData.DecodingData(this._data.Data);
			JSONNode node = JSONNode.Parse(json, true);
			string token = SimpleJsonUtil.GetString(node, "KeyValue2");
			if (string.IsNullOrEmpty(token))
			{
				return null;
			}
			node["KeyValue2"] = newtoken;
			this._data.Data = HttpData.Pack(node.ToString());
			return HttpData.ToArray(this._data);
		}
		catch (Exception ex)
		{
			NSDebug.Log(ex.StackTrace, LogCat.DEFAULT);
			NSDebug.Log(ex.Message, LogCat.DEFAULT);
		}
		return null;
	}

	/// <summary>
	/// The callback gets the response object only on success. Otherwise it gets null plus a code:
	/// the response's own code, ERROR_REQUEST_TIMEOUT for a timeout with no response, or else
	/// ERROR_FAIL.
	/// </summary>
	public void ApplyResult(Common.RES_BASE data, bool timeout, float responseTime)
	{
		if (this.IsEmpty())
		{
			return;
		}
		Common.RES_BASE successData = null;
		if (data != null && data.ResType == Common.eResType.ERROR_SUCCESS)
		{
			successData = data;
		}
		Common.eResType resType = Common.eResType.ERROR_FAIL;
		if (data != null)
		{
			resType = data.ResType;
		}
		else if (timeout)
		{
			resType = Common.eResType.ERROR_REQUEST_TIMEOUT;
		}
		if (this._callback != null)
		{
			this._callback(successData, resType, responseTime);
		}
	}

	/// <summary>
	/// Reports a timeout without a response, using the 90-second limit as the response time.
	/// </summary>
	public void ApplyTimeout()
	{
		if (this.IsEmpty())
		{
			return;
		}
		this.ApplyResult(null, true, 90f);
	}
}
