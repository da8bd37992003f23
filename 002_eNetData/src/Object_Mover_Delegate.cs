/// <summary>
/// Parameterless callback, same shape as WorldMap_Mover_Delegate but a separate type.
/// </summary>
public delegate void Object_Mover_Delegate();
