/*
 * Loads every asset bundle listed in a bundle table and attaches each loaded bundle to its table
 * entry, so that BundleManager can serve assets from it. Init checks network reachability and
 * starts DownloadBundleTable. That coroutine takes the table from the local text asset (editor
 * without the server flag, or the Windows player) or from BundleTable.txt on the web server, and
 * stores it on BundleManager.Inst. It then starts StartLoadSingle, which loads bundles one at a
 * time through Unity's versioned cache, records new versions in LocalDB, reports progress through
 * the optional callbacks, and finally sets Initialized and _allBundleLoaded. Error cases open a
 * message box whose callback calls Application.Quit.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using ns;

public class BundleLoader : MonoBehaviour
{
	/// <summary>
	/// Reset to false by Init, and set to true only after the last bundle has been attached, either
	/// at the end of the sequential loop or when the parallel completion count reaches
	/// _parallelLoadCount.
	/// </summary>
	public bool _allBundleLoaded = false;
	/// <summary>
	/// Counts bundles attached so far; the sequential path resets it to 0 and shows it plus one as
	/// the current bundle number, and the parallel path divides it by _parallelLoadCount for the
	/// progress ratio.
	/// </summary>
	public int _downloadedBundleCount = 0;
	/// <summary>
	/// JSON for the bundle table, used only when IsLoadFromLocal is true, so it must be assigned
	/// for editor and Windows runs.
	/// </summary>
	public TextAsset _bundleTableLocal = null;

	/// <summary>
	/// Total entries for the parallel path, used as the completion target and the ratio
	/// denominator.
	/// </summary>
	int _parallelLoadCount = 0;

	/// <summary>
	/// Base address for BundleTable.txt and the remote bundle URLs; Init sets it to empty when
	/// given null or empty.
	/// </summary>
	public string _webServerAddress;
	
	/// <summary>
	/// The sequential path sets this one frame after the completion message; the parallel path sets
	/// it as soon as every request has been started, before any has finished.
	/// </summary>
	private bool _initialized = false;
	public bool Initialized
	{
		get { return _initialized; }
	}

	/// <summary>
	/// Optional listeners; both are nulled when loading completes, so they only see one load.
	/// </summary>
	private GameCallback_String ProgressMsgCallBack = null;
	private GameCallback_Float ProgressRatio = null;

	public void Init(string bundleURL)
	{
		_allBundleLoaded = false;
		if (!string.IsNullOrEmpty(bundleURL))
			_webServerAddress = bundleURL;
		else
			_webServerAddress = string.Empty;

		// Reachability is checked before local mode is decided, so without a network even local
		// loading does not start and only the quit message box appears.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Update", null, null, null, null), StringUtil.GetEmbedString("Bundle_NetworkDisconnect", null, null, null, null), () => { Application.Quit(); });
		}
		else
		{
			this.StartCoroutine(DownloadBundleTable());
		}

	}

	/// <summary>
	/// Pairs a request with its bundle name and a flag for whether the bundle needed an update,
	/// which defaults to false.
	/// </summary>
	public class WWWInfo
	{
		public WWW _www;
		public string _bundleName;
		public bool _newBundle;
		public WWWInfo()
		{
			_newBundle = false;
		}
	}

	/// <summary>
	/// The coroutines read these fields on every step, so callbacks set after loading starts still
	/// receive the later updates.
	/// </summary>
	public void SetProgressCallBack(GameCallback_String callback, GameCallback_Float ratio)
	{
		ProgressMsgCallBack = callback;
		ProgressRatio = ratio;
	}

	IEnumerator DownloadBundleTable()
	{
		if (ProgressMsgCallBack != null) ProgressMsgCallBack(StringUtil.GetEmbedString("Bundle_CheckGameData", null, null, null, null));

		bool islocal = IsLoadFromLocal();

		// 7 * 24 * 60 * 60 = 604800 seconds, after which unused cached bundles may be evicted.
		Caching.expirationDelay = 7 * 24 * 60 * 60; // One week
		if (islocal)
		{
			// Clearing the cache stops LoadFromCacheOrDownload from returning previously cached
			// copies that have the same version number, so local files are read again.
			Caching.CleanCache();
			// 에디터나 WIN 에서 가져가는 버전은 따로 번들 체크 하지 않음
			BundleManager.Inst._bundleTable = NSJson.Deserialize<BundleTable>(_bundleTableLocal.text);
		}

		//Wait until the cache system is ready
		while (!Caching.ready)
			yield return null;

		//Download the manifest first
		if (!islocal)
		{
			// Start time for the elapsed seconds shown while waiting, truncated to an integer; for
			// example, 3.7 seconds shows as 3.
			double stime = Time.realtimeSinceStartup;

			// For a server address of {server}, this requests {server}/BundleTable.txt.
			string bundle_text_url = string.Format("{0}/BundleTable.txt", _webServerAddress);
			WWW www = new WWW(bundle_text_url);
			while (!www.isDone)
			{
				if (ProgressMsgCallBack != null) ProgressMsgCallBack(StringUtil.GetEmbedString("Bundle_CheckVersion", ((int)(Time.realtimeSinceStartup - stime)).ToString(), null, null, null));
				yield return null;
			}
			if (!string.IsNullOrEmpty(www.error))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_NetworkError", www.error, null, null, null), () => { Application.Quit(); });
			}

			if (string.IsNullOrEmpty(www.text))
			{
				UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DataCheckErrorCode", null, null, null, null), () => { Application.Quit(); });
			}
			else
			{
				BundleTable table = NSJson.Deserialize<BundleTable>(www.text);

				if (table == null)
				{
					UIManager.Instance.OpenMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DataErrorCode", null, null, null, null), () => { Application.Quit(); });
				}

				// The deserialized table replaces whatever table BundleManager held before;
				// StartLoadSingle reads it from there.
				BundleManager.Inst._bundleTable = table;
			}

			//Release memory
			if (www != null)
			{
				// Frees the request's downloaded data once the table text has been read.
				www.Dispose();
				www = null;
			}
		}

		// Runs as a separate coroutine, so this coroutine ends here while the bundle loading
		// continues on later frames.
		StartCoroutine(StartLoadSingle(islocal));
	}
	IEnumerator StartLoadSingle(bool islocal)
	{
		_downloadedBundleCount = 0;
		string bundleURL = string.Empty;
		string subFolder = BundleManager.Inst._bundleTable._subFolder;
		List<BundleInfo> bundle_list = BundleManager.Inst._bundleTable._bundleInfoList;
		// An empty or missing list stops loading before anything is requested, and the flags stay
		// false.
		if (bundle_list == null || bundle_list.Count <= 0)
		{
			UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DataError", null, null, null, null), () => { Application.Quit(); });
			yield break;
		}

		int bundleCount = BundleManager.Inst._bundleTable._bundleInfoList.Count;
		bool[] new_array = new bool[bundleCount];
		// The first pass fixes each entry's update flag before any download starts, because the
		// second pass writes new versions to LocalDB while it runs; a null entry aborts before any
		// request.
		for (int idx = 0; idx < bundleCount; ++idx)
		{
			BundleInfo info = bundle_list[idx];
			if (info == null)
			{
				UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DownloadPathErrorCode", null, null, null, null), () => { Application.Quit(); });
				yield break;
			}
			if (ns.Single<LocalDB>.Instance.Bundle.IsRequireUpdate(info._bundleURL, info._version) == true)
			{
				new_array[idx] = true;
			}
		}

		float start_ratio = 0.0f;
		string msg = null;
		// The second pass loads bundles strictly in list order, with one request in flight at a
		// time.
		for (int idx = 0; idx < bundleCount; ++idx)
		{
			BundleInfo info = bundle_list[idx];
			bundleURL = GetDownloadUrl(islocal, info._bundleURL, subFolder);
			if (string.IsNullOrEmpty(bundleURL))
			{
				UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DownloadPathError", null, null, null, null), () => { Application.Quit(); });
				yield break;
			}

			bool is_new = new_array[idx];

			// A cached bundle shows the loading text with the ratio at 1, and a new one shows the
			// downloading text with the ratio starting at 0; both use two-digit numbers, so the
			// third of twelve shows as "03" and "12".
			if (ProgressMsgCallBack != null)
			{
				start_ratio = 1.0f;
				msg = StringUtil.GetEmbedString("Bundle_Loading", string.Format("{0:00}", _downloadedBundleCount + 1), string.Format("{0:00}", bundleCount), null, null);
				if (is_new == true)
				{
					start_ratio = 0.0f;
					msg = StringUtil.GetEmbedString("Bundle_Downloading", string.Format("{0:00}", _downloadedBundleCount + 1), string.Format("{0:00}", bundleCount), null, null);
				}

				ProgressMsgCallBack(msg);
				if (ProgressRatio != null) ProgressRatio(start_ratio);
			}

			// When Unity's cache holds this URL at this version, the bundle loads from the cache;
			// otherwise it is downloaded and cached under that version.
			WWW www = WWW.LoadFromCacheOrDownload(bundleURL, info._version);
			while (!www.isDone)
			{
				// Only new bundles report live progress, and cached ones stay at the ratio of 1
				// set above.
				if (is_new == true && ProgressRatio != null) ProgressRatio(www.progress);
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error))
			{
				UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_NetworkError", www.error, null, null, null), () => { Application.Quit(); });
				yield break;
			}
			if (www.assetBundle == null)
			{
				UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DataErrorCode2", null, null, null, null), () => { Application.Quit(); });
				yield break;
			}
			// BundleManager's lookups go through these entries, so assets become reachable as each
			// bundle is attached.
			info._bundle = www.assetBundle;
			_downloadedBundleCount++;
			if (is_new == true)
			{
				// The version is stored only after a successful load, so a failed or interrupted
				// download leaves the entry flagged for update on the next run.
				ns.Single<LocalDB>.Instance.Bundle.SetIntData(info._bundleURL, info._version);
			}

			if (www != null)
			{
				www.Dispose();
				www = null;
			}
		}

		if (ProgressMsgCallBack != null) ProgressMsgCallBack(StringUtil.GetEmbedString("Bundle_DataCheckComplete", null, null, null, null));

		// One frame passes after the completion message before the flags are set and the callbacks
		// are cleared.
		yield return null;
		_initialized = true;

		_allBundleLoaded = true;
		ProgressMsgCallBack = null;
		ProgressRatio = null;
	}

	/// <summary>
	/// Alternative loader that starts every request in the same frame. The update scan stops at the
	/// first entry that needs an update and then treats the whole set as new for the message. Each
	/// request finishes in its own DownloadCompleat coroutine.
	/// </summary>
	IEnumerator StartParallelsLoad(bool islocal)
	{
		string bundleURL = string.Empty;
		string subFolder = BundleManager.Inst._bundleTable._subFolder;
		List<BundleInfo> bundle_list = BundleManager.Inst._bundleTable._bundleInfoList;
		if (bundle_list == null || bundle_list.Count <= 0)
		{
			UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DataError", null, null, null, null), () => { Application.Quit(); });
			yield break;
		}

		string msg = StringUtil.GetEmbedString("Bundle_Loading2", null, null, null, null);
		bool is_new = false;
		_parallelLoadCount = BundleManager.Inst._bundleTable._bundleInfoList.Count;
		for (int idx = 0; idx < _parallelLoadCount; ++idx)
		{
			BundleInfo info = bundle_list[idx];
			if (info == null)
			{
				UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DownloadErrorCode", null, null, null, null), () => { Application.Quit(); });
				yield break;
			}
			if (ns.Single<LocalDB>.Instance.Bundle.IsRequireUpdate(info._bundleURL, info._version) == true)
			{
				msg = StringUtil.GetEmbedString("Bundle_Downloading2", null, null, null, null);
				is_new = true;
				break;
			}
		}

		if (ProgressMsgCallBack != null)
			ProgressMsgCallBack(msg);

		for (int idx = 0; idx < _parallelLoadCount; ++idx)
		{
			BundleInfo info = bundle_list[idx];
			bundleURL = GetDownloadUrl(islocal, info._bundleURL, subFolder);

			if (string.IsNullOrEmpty(bundleURL))
			{
				UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DownloadPathErrorCode2", null, null, null, null), () => { Application.Quit(); });
				yield break;
			}

			WWW www = WWW.LoadFromCacheOrDownload(bundleURL, info._version);

			StartCoroutine(DownloadCompleat(info, www, is_new));
		}

		_initialized = true;
	}

	/// <summary>
	/// Waits for one request, attaches its bundle, and always stores its version. It then updates
	/// the shared count; for example, the third of twelve completions reports 3 / 12 = 0.25, and
	/// the twelfth sets _allBundleLoaded and clears the callbacks.
	/// </summary>
	IEnumerator DownloadCompleat(BundleInfo info, WWW web, bool is_new)
	{
		while (!web.isDone)
			yield return null;

		if (!string.IsNullOrEmpty(web.error))
		{
			UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_NetworkError", web.error, null, null, null), () => { Application.Quit(); });
		}

		if (web.assetBundle == null)
		{
			UIManager.Instance.CreateMessageBox1(StringUtil.GetEmbedString("Error", null, null, null, null), StringUtil.GetEmbedString("Bundle_DataErrorCode2", null, null, null, null), () => { Application.Quit(); });
		}

		info._bundle = web.assetBundle;
		ns.Single<LocalDB>.Instance.Bundle.SetIntData(info._bundleURL, info._version);
		_downloadedBundleCount++;

		if (ProgressRatio != null)
		{
			float rate = ((float)_downloadedBundleCount / (float)_parallelLoadCount);
			ProgressRatio(rate);
		}

		if (_downloadedBundleCount >= _parallelLoadCount)
		{
			ProgressMsgCallBack = null;
			ProgressRatio = null;
			_allBundleLoaded = true;
		}
	}

	/// <summary>
	/// The result is true in the editor when the debug server flag is off and in the Windows
	/// standalone player; every other case returns false.
	/// </summary>
	bool IsLoadFromLocal()
	{
		bool islocal = false;
		if (Application.isEditor && !DebugSetting.Instance._loadBundleFromServer)
		{
			islocal = true;
		}

		if (!Application.isEditor)
		{
			if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				islocal = true;
			}
		}
		return islocal;
	}

	public string GetDownloadUrl(bool islocal, string url, string sub)
	{
		string downloadURL = null;
		if (islocal)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				downloadURL = string.Format("file://{0}//Bundle/ios/{1}", Application.dataPath, url);
			}
			else if (Application.platform == RuntimePlatform.WindowsPlayer)
			{
				downloadURL = string.Format("file://{0}//Bundle/win/{1}", Application.dataPath, url);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				downloadURL = string.Format("{0}/Bundle/{1}", Application.streamingAssetsPath, url);
			}
			else
			{
				downloadURL = string.Format("file://{0}//Bundle/{1}", Application.dataPath, url);
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(sub))
				downloadURL = string.Format("{0}/{1}/{2}", _webServerAddress, sub, url);
			else
				downloadURL = string.Format("{0}/{1}", _webServerAddress, url);
		}

		return downloadURL;
	}
}
