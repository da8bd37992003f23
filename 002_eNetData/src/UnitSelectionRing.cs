/*
 * Selection-ring effect that follows a battle object. Init spawns the particle prefab as a child
 * at the prefab's height. Show either starts the particles and a coroutine that copies the owner's
 * position every frame, or stops them and clears the owner, which ends that coroutine at its next
 * check.
 */
using UnityEngine;
using System.Collections;

public class UnitSelectionRing : BattleObject
{
    public GameObject _prefab = null;

    ParticleSystem _ps;
    BattleObject _owner = null;

    public void Init()
    {
        GameObject newRingObj = Instantiate(_prefab) as GameObject;
        newRingObj.transform.parent = this.transform;
        Vector3 newPos = new Vector3(0f, _prefab.transform.position.y, 0f);
        newRingObj.transform.localPosition = newPos;
        _ps = newRingObj.GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// Init must run first, because this method uses the particle system that Init creates.
    /// </summary>
    public void Show(bool show, BattleObject owner = null)
    {
        if (show)
        {
            this.enabled = true;
            _owner = owner;
            _ps.Play();
            StartCoroutine(UpdatePosition());
        }
        else
        {
            _ps.Stop();
            this.enabled = false;
            _owner = null;
        }
    }

    private IEnumerator UpdatePosition()
    {
        while (this.enabled && _owner != null)
        {
            cachedTransform.position = _owner.cachedTransform.position;
            yield return null;
        }
    }
}
