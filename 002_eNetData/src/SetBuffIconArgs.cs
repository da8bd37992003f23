/// <summary>
/// Element arguments that carry the SetBuffIcon panel they belong to.
/// </summary>
public class SetBuffIconArgs : BUIElementArgs { public SetBuffIcon _parentPanel; public SetBuffIconArgs(SetBuffIcon parentPanel){ _parentPanel = parentPanel; } }
