using UnityEngine;

/// <summary>
/// Base for the review sub views; the parent calls initialize once, refresh on every update and
/// finalize on close.
/// </summary>
public class ConquestReviewUISubBase : MonoBehaviour
{
    public virtual void initialize() { /* 실행시 1회 */ }

    public virtual void finalize() { /* 파괴시 1회 */ }

    public virtual void refresh() { /* 갱신 */ }

}
