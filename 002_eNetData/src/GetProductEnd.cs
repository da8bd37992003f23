/// <summary>
/// Parameterless callback signature; it carries no result or error data.
/// </summary>
public delegate void GetProductEnd();
