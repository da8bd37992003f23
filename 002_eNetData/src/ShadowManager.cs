/*
 * Gives a unit a shadow object. MakeShadow instantiates _shadowPrefab, parents it to the unit's
 * transform at zero local offset so it moves with the unit, and stores it in unit.shadowObject.
 * Instance is resolved lazily from BattleFacade.
 */
using UnityEngine;

public class ShadowManager : MonoBehaviour
{
    [HideInInspector]
    public static ShadowManager _instance;
    public GameObject _shadowPrefab;

    public static ShadowManager Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = BattleFacade.Inst._ShadowManager;
                if (null == _instance) NSDebug.DebugLog("Fail to get ShadowManager Instance");
            }
            return _instance;
        }
    }

    public void MakeShadow(Unit unit)
    {
        GameObject instantiatedObj = UnityEngine.Object.Instantiate(_shadowPrefab) as GameObject;

        instantiatedObj.transform.parent = unit.cachedTransform;
        instantiatedObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        unit.shadowObject = instantiatedObj;
    }
}
