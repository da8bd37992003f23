/*
 * Page index of one indicator dot, compared with the field count to show it.
 */
using UnityEngine;

public class SelectAdventureUIPoint : MonoBehaviour
{
    public int index;
}
