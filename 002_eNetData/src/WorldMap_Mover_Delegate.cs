/// <summary>
/// Parameterless callback, same shape as Object_Mover_Delegate yet a distinct type.
/// </summary>
public delegate void WorldMap_Mover_Delegate();
