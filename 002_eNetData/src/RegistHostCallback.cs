/// <summary>
/// Parameterless callback signature; it passes no host data back to the handler.
/// </summary>
public delegate void RegistHostCallback();
