/*
 * Turns an absolute yaw/pitch pair from the aim input into a facing direction. Start stores the
 * starting forward vector and registers setRotation as the callback, so each rotation is rebuilt
 * from that stored vector.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class FPSAimInputReceiver : MonoBehaviour {

    public FPSAimInput aimInput;

    private Vector3 initFwd;

    public void setRotation(Vector2 absoluteRotation)
    {
        Vector3 fwdAx = Quaternion.AngleAxis(absoluteRotation.x, Vector3.up) * initFwd;

        // Horizontal axis perpendicular to the yawed forward and world up. Pitching about it keeps
        // the view from rolling.
        Vector3 yRotAxis = Vector3.Cross(fwdAx, Vector3.up); //IMPORTANTE exclude z axis.

        fwdAx = Quaternion.AngleAxis(absoluteRotation.y, yRotAxis) * fwdAx;

        transform.LookAt(fwdAx + transform.position);
    }

	// Use this for initialization
	void Start () {
        initFwd = transform.forward;
        aimInput.init(setRotation);
	}
}
