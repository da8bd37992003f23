/// <summary>
/// Parameterless callback; a distinct type from MessageBoxCancelCallback despite the same
/// signature.
/// </summary>
public delegate void MessageBoxOkCallback();
