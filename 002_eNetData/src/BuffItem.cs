/*
 * A buff pickup on a map tile that spins in place and stays hidden until the turn phase reaches
 * the phase set in its info. Init loads the model named in the info from Resources, parents it
 * under this item and starts a per-frame coroutine. While the object is active, that coroutine
 * turns the item and shows the model once the phase is reached and no unit stands on its tile.
 */
using UnityEngine;
using System.Collections;

public class BuffItem : MapItem
{
    public BuffItemInfo _buffItemInfo;

    [HideInInspector]
    public GameObject _modelObj;

    public void Init(BuffItemInfo buffItemInfo)
    {
        _buffItemInfo = buffItemInfo;

        string path = string.Format("Prefabs/scBattle/BuffItem/{0}", buffItemInfo.modelPrefab);
        GameObject itemPrefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        _modelObj = (GameObject)Instantiate(itemPrefab);

        _modelObj.transform.parent = cachedTransform;

        // The child's local position is copied from the prefab's own world position, so the offset
        // authored in the prefab becomes the offset from this item.
        _modelObj.transform.localPosition = itemPrefab.transform.position;
        _modelObj.transform.localScale = itemPrefab.transform.localScale; ;
        _modelObj.SetActive(false);

        StartCoroutine(PlayUpdate());
    }

    private IEnumerator PlayUpdate()
    {
        Vector3 newRot = new Vector3(0f, 0f, 0f);
        int currPhase = TurnManager.Instance._phase;

        Tile tempTile = null;
        Unit tempUnit = null;

        while (gameObject.activeSelf)
        {
            currPhase = TurnManager.Instance._phase;

            // Rotation builds up at _rotationSpeed degrees per second; at the default of 10, one
            // full turn takes 36 seconds.
            newRot.y += (Time.deltaTime * _rotationSpeed);
            cachedTransform.localRotation = Quaternion.Euler(newRot);

            // The check is repeated every frame, so if a unit stands on the tile when the phase is
            // reached, the model appears on the first frame after the tile is free.
            if (currPhase >= _buffItemInfo.spawn_phase && _modelObj.activeSelf == false)
            {
                tempTile = GameManager.Instance.map[(int)_gridPosition.x][(int)_gridPosition.y];
                
                if (GameManager.Instance.IsUnitOnTile(tempTile, true, out tempUnit) == false)
                {
                    _modelObj.SetActive(true);
                }
            }
            
            yield return null;
        }
    }
}
