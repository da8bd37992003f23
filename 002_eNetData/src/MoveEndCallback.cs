/// <summary>
/// Parameterless callback signature; it carries no data about what finished moving.
/// </summary>
public delegate void MoveEndCallback();
