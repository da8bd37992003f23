/// <summary>
/// Parameterless callback signature; no target or buff data reaches the handler.
/// </summary>
public delegate void TargetInstantBuffCallback();
