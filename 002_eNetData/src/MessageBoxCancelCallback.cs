/// <summary>
/// Parameterless callback; a distinct type from MessageBoxOkCallback despite the same signature.
/// </summary>
public delegate void MessageBoxCancelCallback();
