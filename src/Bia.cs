/*
 * Shooting-range target that rises, waits and sinks, or flies off when shot. SetShow tweens it up
 * to y 0 and schedules ShowDown after stayTime. Start subscribes to GunHit; a hit on this object's
 * own collider, while not already hit or sinking, fires OnBiaGetHit and starts FlyingAround. Both
 * ending paths fire OnBiaShowedDown with this target as data.
 */
using UnityEngine;

public class Bia : MonoBehaviour {

	Transform nub;
	bool isHited = false;
	bool showingDown = false;
	float downPointY = -6.64f;
	Rigidbody objRid;
	bool isCivilian = true;

	// Use this for initialization
	void Start () {
		Collider objCollider = GetComponent<Collider> ();
		objRid = GetComponent<Rigidbody> ();
		EventManager.registerIfNotRegister (Constants.ZCEvent.GunHit.ToString (), (object data) => {
			if (isHited)
				return;
			if (showingDown)
				return;
			
			HitInfo hitInfo = data as HitInfo;
			// Every target receives every GunHit, so the collider check picks out the one actually
			// struck.
			if (objCollider != hitInfo.rayCastInfo.collider)
				return;
			isHited = true;
			EventManager.fire(Constants.ZCEvent.OnBiaGetHit.ToString(), this, false);
			FlyingAround(hitInfo);
			return;
		});
	}

	void FlyingAround (HitInfo hitInfo)
	{
		// Stops the pending drop so a knocked-off target is not also tweened down.
		CancelInvoke("ShowDown");

		objRid.isKinematic = false;
		// An impulse against the surface normal pushes the target away from the shooter's side.
		objRid.AddForce(hitInfo.rayCastInfo.normal * -1, ForceMode.Impulse);
		// Invoker counts unscaled time, so this one second delay ignores slow motion.
		Invoker.invoke (() => {
			EventManager.fire(Constants.ZCEvent.OnBiaShowedDown.ToString(), this, false);
			return;
		}, 1);
	}

	void ShowDown () {
		CancelInvoke("ShowDown");

		if (isCivilian && isHited)
			return;
		showingDown = true;

		LeanTween.move (gameObject, new Vector3 (transform.position.x, downPointY, transform.position.z), 0.5f)
			.setOnComplete (() => {
				EventManager.fire(Constants.ZCEvent.OnBiaShowedDown.ToString(), this, false);
			});
	}

	public void SetShow (float animateTime, float stayTime, bool isCivilian) {
		Vector3 pos = transform.position;
		pos.y = 0;
		LeanTween.move (gameObject, pos, animateTime);
		this.isCivilian = isCivilian;
		// MonoBehaviour.Invoke uses scaled time, unlike the Invoker delay above.
		Invoke ("ShowDown", stayTime);
	}

	public void SetParentNub (Transform nub) {
		this.nub = nub;
	}

	public Transform GetNub () {
		return nub;
	}

	public bool IsHitted () {
		return isHited;
	}

	public bool IsCivilian () {
		return isCivilian;
	}
}
