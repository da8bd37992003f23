/// <summary>
/// Callback taking a title string and a message string, returning nothing.
/// </summary>
public delegate void MsgBoxProc(string title, string msg);
