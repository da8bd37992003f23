/// <summary>
/// Reports a platform outcome as one eObsanorPlatformState code, where OK is 0.
/// </summary>
public delegate void ObsanorPlatformCallback(eObsanorPlatformState errCode);
