/*
 * Requests authentication from a native platform layer and stores the returned account data as a
 * ZalvanorInfo on the GameInfo user. create attaches the iOS component on iPhone players and the
 * Android component on every other platform. The platform components keep the callback from
 * reqAuth and expect a later resAuth call carrying a '|'-separated reply. resAuth parses that
 * reply, saves the data and invokes the callback only on its success code. The base class instead
 * answers reqAuth at once with fixed values.
 */
using UnityEngine;
using System;

public class ZalvanorAndroidPlugin : ZalvanorPlugin
{
    /// <summary>
    /// Unity's current Android activity, fetched once in Awake; reqAuth calls into it.
    /// </summary>
    private AndroidJavaObject _curActivity;
    /// <summary>
    /// Kept from reqAuth; resAuth invokes it only on the success code.
    /// </summary>
    private Action _resCallBack;
    /// <summary>
    /// True between a native request and its reply; reqAuth returns early while it is set.
    /// </summary>
    private bool isBusy = false;

    //-------------------------------------
    void Awake()
    {
        // Assigning name renames the host GameObject to a fixed value.
        name = "zalvanorAndroidPlugin";
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    //-------------------------------------
    public override void reqAuth(Action resCallBack)
    {
        if (isBusy == true)
        {
            NSDebug.DebugLog("isBusy = true");
            return;
        }

        NSDebug.Assert(null != resCallBack, "Failed ZalvanorAndroidPlugin.reqAuth(), callback is null");

        Debug.Log("[zalvanor unity], reqZalvanorAuth()");
        _resCallBack = resCallBack;
        // The fixed string arguments are passed through unchanged.
        _curActivity.Call("reqZalvanorAuth", "20170403", "1", "2", "2");

        // Busy is set after the call, so another request is accepted only after resAuth runs.
        isBusy = true;
    }
    //-------------------------------------
    public override void resAuth(string msg)
    {
        isBusy = false;
        // The reply is split on every '|', keeping empty fields; for example, "99|a|b|c|d|e" gives
        // six parts.
        string[] result = msg.Split(new string[] { "|" }, StringSplitOptions.None);

        if (null == result)
        {
            Debug.Log("[zalvanor unity], response zalvanor auth msgs is null");
            return;
        }

        // At least two fields are required before the exception and error branches read field 1.
        if (null == result || 2 > result.Length)
        {
            Debug.Log("[zalvanor unity], invalid response zalvanor auth msgs.Length, length is " + result.Length);
            return;
        }

        // A first field of exactly "exception" is logged with its second field, and the callback
        // is not called.
        bool bExcept = string.Equals("exception", result[0]);
        if (true == bExcept)
        {
            Debug.Log("[zalvanor unity], exception response zalvanor auth : " + result[1]);
            return;
        }

        int responseCode = 0;
        // Otherwise the first field must parse as an integer code.
        var isParse = Int32.TryParse(result[0], out responseCode);
        if (false == isParse)
        {
            Debug.Log("[zalvanor unity], Failed response zalvanor auth request code parse, msgs[0] = " + result[0]);
            return;
        }

        // Code 99 is the success path: fields 1 to 5 become the ZalvanorInfo, so "99|a|b|c|d|e"
        // passes a through e.
        if (responseCode == 99)
        {
            Debug.Log("[zalvanor unity] Success");
            ZalvanorInfo zalvanor = new ZalvanorInfo(result[1], result[2], result[3], result[4], result[5]);
            ns.Single<GameInfo>.Instance.User.zalvanorInfo = zalvanor;

            NSDebug.Assert(null != _resCallBack, "Failed ZalvanorAndroidPlugin.resAuth(), callback is null");
            _resCallBack();
        }
        else
        {
            int errCode = 0;
            // Any other code expects field 1 to be numeric; either way the failure is only logged
            // and the callback is not called.
            isParse = Int32.TryParse(result[1], out errCode);
            if (false == isParse)
            {
                Debug.Log("[zalvanor unity], Failed response zalvanor auth request code parse, msgs[1] = " + result[1]);
                return;
            }

            Debug.Log("[zalvanor unity], Failed response zalvanor auth, request code is " + responseCode);
            return;
        }
    }
}

/// <summary>
/// iOS counterpart with the same reply parsing, but with 1 as its success code.
/// </summary>
public class ZalvanorIOSPlugin : ZalvanorPlugin
{
    private Action _resCallBack;
    private bool isBusy = false;

    //-------------------------------------
    void Awake()
    {
        // Renames the host GameObject, as the Android component does.
        name = "zalvanorIOSPlugin";
    }
    //-------------------------------------
    public override void reqAuth(Action resCallBack)
    {
        if (isBusy == true)
        {
            NSDebug.DebugLog("isBusy = true");
            return;
        }

        NSDebug.Assert(null != resCallBack, "Failed ZalvanorIOSPlugin.reqAuth(), callback is null");

        // Keeps the callback for resAuth to call.
        _resCallBack = resCallBack;
    }
    //-------------------------------------
    public override void resAuth(string msg)
    {
        // Busy is cleared first, so a reply re-enables requests even when it fails to parse.
        isBusy = false;
        string[] result = msg.Split(new string[] { "|" }, StringSplitOptions.None);

        if (null == result)
        {
            Debug.Log("[zalvanor unity], response zalvanor auth msgs is null");
            return;
        }

        if (null == result || 2 > result.Length)
        {
            Debug.Log("[zalvanor unity], invalid response zalvanor auth msgs.Length, length is " + result.Length);
            return;
        }

        bool bExcept = string.Equals("exception", result[0]);
        if (true == bExcept)
        {
            Debug.Log("[zalvanor unity], exception response zalvanor auth : " + result[1]);
            return;
        }

        int responseCode = 0;
        var isParse = Int32.TryParse(result[0], out responseCode);
        if (false == isParse)
        {
            Debug.Log("[zalvanor unity], Failed response zalvanor auth request code parse, msgs[0] = " + result[0]);
            return;
        }

        // Success here is code 1; fields 1 to 5 fill the ZalvanorInfo as on Android.
        if (responseCode == 1)
        {
            ZalvanorInfo zalvanor = new ZalvanorInfo(result[1], result[2], result[3], result[4], result[5]);
            ns.Single<GameInfo>.Instance.User.zalvanorInfo = zalvanor;

            NSDebug.Assert(null != _resCallBack, "Failed ZalvanorAndroidPlugin.resAuth(), callback is null");
            _resCallBack();
        }
        else
        {
            // Failures are only logged; the stored callback is not invoked.
            Debug.Log("[zalvanor unity], Failed response zalvanor auth, result code is " + responseCode);
            return;
        }
    }
}
public class ZalvanorPlugin : MonoBehaviour
{
    /// <summary>
    /// This adds the iOS implementation on iOS and the Android implementation elsewhere.
    /// </summary>
    public static ZalvanorPlugin create(GameObject parent)
    {
        // A new child GameObject at the parent's local origin hosts the chosen component.
        GameObject go = new GameObject();
        go.transform.parent = parent.transform;
        go.transform.localPosition = Vector3.zero;
        ZalvanorPlugin plugin = null;
        // Only iPhone players get the iOS component; the editor and every other platform get the
        // Android one.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            plugin = go.AddComponent<ZalvanorIOSPlugin>();
        else
            plugin = go.AddComponent<ZalvanorAndroidPlugin>();
        
        return plugin;
    }
    //-------------------------------------
    void Awake()
    {
        name = "ZalvanorPlugin";
    }

    /// <summary>
    /// The base class finishes auth at once with fixed ZalvanorInfo values and calls the callback
    /// synchronously, without going through resAuth.
    /// </summary>
    public virtual void reqAuth(Action resCallBack)
    {
        NSDebug.Assert(null != resCallBack, "Failed ZalvanorPlugin.reqAuth(), callback is null");

        ZalvanorInfo zalvanor = new ZalvanorInfo("test2", "1", "idtest2", string.Empty, string.Empty);
        ns.Single<GameInfo>.Instance.User.zalvanorInfo = zalvanor;
        resCallBack();
    }

    /// <summary>
    /// The base reqAuth finishes synchronously, so the base ignores replies.
    /// </summary>
    public virtual void resAuth(string msg)
    {
    }

}
