/// <summary>
/// Parameterless callback signature; no initialization result reaches the handler.
/// </summary>
public delegate void ServerInitCallback();
