/*
 * On start, passes this object's transform and the tag name "TerritoryMainUI" to
 * UIUtils.ChangeTagRecursively.
 */
using UnityEngine;

public class TerritoryMainUI : MonoBehaviour
{
    public TerritoryMainUI()
    {
    }

    void Start()
    {
        UIUtils.ChangeTagRecursively(gameObject.transform, "TerritoryMainUI");
    }
}
