/*
 * Tracks when a coupon was last sent, in seconds since startup, to enforce a five-second cooldown.
 */
using UnityEngine;

public class MiscData : GameInfoEntity
{
	private float _lastSendCouponTime = 0f;

	public void Reset()
	{
	}

    public float LastSendCouponTime
    {
        get { return _lastSendCouponTime; }
        set { _lastSendCouponTime = value; }
    }

    public bool IsSendCouponCooltime()
    {
        // A time of zero or less means nothing was sent yet. Otherwise, a send at 100.0 s still
        // blocks at 103.2 s and frees up at 105.0 s.
        if (_lastSendCouponTime <= 0f)
            return false;

        if (Time.realtimeSinceStartup - _lastSendCouponTime >= 5.0f)
            return false;

        return true;
    }

    public void SetLastSendCouponTime()
    {
        _lastSendCouponTime = Time.realtimeSinceStartup;
    }
}
