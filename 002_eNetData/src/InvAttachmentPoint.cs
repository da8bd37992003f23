using UnityEngine;

/// <summary>
/// If your game features equippable items, you'll want to attach them to the appropriate slots on your character.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Returns the current model; the same prefab keeps the existing instance, and null removes it.
	/// </summary>
	public GameObject Attach (GameObject prefab)
	{
		// Don't do anything if the item is already attached
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Clear the previous child
			if (mChild != null) Destroy(mChild);

			// Instantiate the new child if we have a prefab
			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;
				// Setting the parent keeps the world transform, so the local values are reset
				// afterwards to seat the model exactly on the point.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
