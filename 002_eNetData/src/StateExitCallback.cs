/// <summary>
/// Parameterless callback signature; it receives no information about the exiting state.
/// </summary>
public delegate void StateExitCallback();
