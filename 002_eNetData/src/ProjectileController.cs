/*
 * Moves a projectile's transform on behalf of its states. SetFirePos puts it on the owner, and
 * MoveToDirection steps it straight at a point each frame. calculateHighAngle2 is a coroutine that
 * flies an arc from the init data's fire position to a destination over several frames.
 * calculateHighAngle instead adds a Rigidbody and gives it a launch velocity, so physics carries
 * the arc. Init must run first, because every method reads the stored Projectile.
 */
using UnityEngine;
using System.Collections;

public class ProjectileController : MonoBehaviour
{
    protected	Projectile		_projectile;
	const float ACCEL = 25f;
	const float	MOVING = 0.08f;
	const float   OFFSET = 5f;
	
    public void Init(Projectile projectile)
    {
        _projectile = projectile;
	}
	
	public void SetFirePos(BattleObject prjOwner)
    {
        _projectile.cachedTransform.position = prjOwner.cachedTransform.position;      
    }
	 
 	public void MoveToDirection(Vector3 dest)
    {
		_projectile.cachedTransform.LookAt(dest);
        float realSpeed = _projectile._speed;
        // Translate works in the object's own space by default, so after LookAt this moves speed ×
        // deltaTime units straight toward dest.
        _projectile.cachedTransform.Translate(Vector3.forward * realSpeed * Time.deltaTime);
    }
	
	public void ResetMoveLerpValue()
    {
        
    }
    
    public IEnumerator calculateHighAngle2(Vector3 dest)
    {
        float lerp = 0;
        float speed = _projectile._prjInitData._highAnglePrj_speed;
        float angle = _projectile._prjInitData._highAnglePrj_angle;
        Vector3 firePos = _projectile._prjInitData._firePos;
        Vector2 firePosXZ = new Vector2(firePos.x, firePos.z);
        Vector2 destPosXZ = new Vector2(dest.x, dest.z);

        Vector2 direction = destPosXZ - firePosXZ;
        float distance = direction.magnitude;
        // A zero horizontal distance is treated as 1 so that the division below cannot divide by
        // zero.
        if (distance == 0) distance = 1;
        float d1 = 1f / distance;

        Vector3 CurPos = new Vector3();
        Vector2 CurPosXZ = new Vector2();
        float CurPosY = firePos.y;

        while (lerp <= 1)
        {
            // lerp grows by speed/distance per second, so horizontal motion runs at speed units
            // per second and the flight lasts distance/speed seconds. The last step passes 1, and
            // Lerp clamps it onto dest.
            lerp += Time.deltaTime * speed * d1;

            CurPosXZ = Vector2.Lerp(firePosXZ, destPosXZ, lerp);
            CurPos.x = CurPosXZ.x;
            CurPos.z = CurPosXZ.y;

            // Vertical speed falls linearly from angle·distance/2 to its negative and is
            // integrated per frame, so the arc rises and returns to about the fire height, not to
            // dest.y. Example: distance 10, speed 5 and angle 1 give a 2 s flight that starts at 5
            // units/s upward and peaks about 2.5 units up.
            CurPosY += Mathf.Lerp(angle * (distance / 2), -angle * (distance / 2), lerp) * Time.deltaTime;
            CurPos.y = CurPosY;

            // Aiming before moving turns the projectile from its old position toward the new one,
            // so it faces along its path.
            _projectile.cachedTransform.LookAt(CurPos);
            _projectile.transform.position = CurPos;

            yield return null;
        }
        
    }

    public void calculateHighAngle(Vector3 dest, float angle)
    {
        _projectile.gameObject.AddComponent<Rigidbody>();

        Vector3 firePos = _projectile._prjInitData._firePos;

        // calculate distance to target
        Vector3 vecNew = dest - firePos;
        float targetY = vecNew.y;

        vecNew.y = 0;
        float targetDistance = vecNew.magnitude;

        // convert the angle to radians
        float angleToRadians = angle * 0.0174532924f;
        // Raising the flat direction by tan(angle) makes vecNew point up at the launch angle. The
        // next line lengthens the range by targetY/tan, so a raised target gets a faster launch.
        vecNew.y += targetDistance * Mathf.Tan(angleToRadians);
        targetDistance += targetY / Mathf.Tan(angleToRadians);

        // This is the range formula v = sqrt(R·g / sin 2θ), applied along the tilted direction.
        // For example, a level target 10 units away at 45° with gravity 9.81 needs about 9.9
        // units/s.
        float initialVelocity = Mathf.Sqrt(targetDistance * Physics.gravity.magnitude / (Mathf.Sin(2 * angleToRadians)));
        _projectile.gameObject.GetComponent<Rigidbody>().velocity = initialVelocity * vecNew.normalized;
    }
}
