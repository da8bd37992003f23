using UnityEngine;

/// <summary>
/// Cell of the generic ScrollView; the view only keeps a reference to its template.
/// </summary>
public class CellItem : MonoBehaviour
{
}
