/*
 * Holds a persuade error type with its message; the message is reported only while the type is not
 * ePersuadeError.None.
 */
using UnityEngine;

public class PersuadeError
{
    private ePersuadeError _errType;
    private string _errMsg;

    public PersuadeError(ePersuadeError errType, string errMsg)
    {
        _errType = errType;
        _errMsg = errMsg;
    }

    public ePersuadeError ErrorType
    {
        get { return _errType; }
    }

    public string ErrorMessage
    {
        // Returns null for None even if a message was stored.
        get { return HasError() ? _errMsg : null; }
    }

    public bool HasError()
    {
        return (_errType != ePersuadeError.None);
    }

    public bool HasErrorMessage()
    {
        // True only with an error type and a non-empty message.
        return (HasError() && !string.IsNullOrEmpty(_errMsg));
    }
}
