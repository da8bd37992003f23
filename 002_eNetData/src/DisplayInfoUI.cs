/*
 * Shows a smoothed frame rate: each visible frame moves the stored frame time 10% toward the
 * latest delta and prints its reciprocal as FPS.
 */
using UnityEngine;

public class DisplayInfoUI : wUIDialog
{
    public UILabel _GameVersion;
    public UILabel _FramePer;
    private float deltaTime = 0.0f;

    public DisplayInfoUI() : base(eUI.DisplayInfo) {}

    public override void OnUpdate()
    {
    }

    void Update()
    {
        base.OnUpdate();
        if (!IsVisible)
            return;
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        _FramePer.text = string.Format("{1:0.0} FPS",msec, fps);
    }
}
