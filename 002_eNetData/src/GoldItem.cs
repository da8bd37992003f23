/*
 * A gold pickup that only spins: Init starts a coroutine that adds _rotationSpeed times the frame
 * time to its Y angle each frame while it is active.
 */
using UnityEngine;
using System.Collections;

public class GoldItem : MapItem
{
    public void Init()
    {   
        StartCoroutine(PlayUpdate());
    }

    private IEnumerator PlayUpdate()
    {
        Vector3 newRot = new Vector3(0f, 0f, 0f);
        while (gameObject.activeSelf)
        {
            newRot.y += (Time.deltaTime * _rotationSpeed);
            cachedTransform.localRotation = Quaternion.Euler(newRot);
            yield return null;
        }
    }
}
