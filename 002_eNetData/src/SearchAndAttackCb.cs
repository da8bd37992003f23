/// <summary>
/// Parameterless callback signature; no result is passed to the handler.
/// </summary>
public delegate void SearchAndAttackCb();
