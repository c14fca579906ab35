using UnityEngine;

/// <summary>
/// deltaRotationAngle is degrees per frame, so speed follows the frame rate: 1° at 90 fps is 90°/s.
/// </summary>
public class ConstantRotation : MonoBehaviour{

	private Quaternion initialRotation;
	public Vector3 axis = Vector3.one.normalized;
	public float deltaRotationAngle = 1.0f;
	private float angleRot;

	// Use this for initialization
	void Start () {
		// this make sure the axis vector is normalized
		axis = axis.normalized;
		initialRotation = transform.localRotation; // save initial rotation
	}
	
	// Update is called once per frame
	void Update () {
		// calculate the actual rotation angle
		angleRot += deltaRotationAngle;
		if(angleRot >= 360) 
			angleRot = 0;
		transform.localRotation = initialRotation * Quaternion.AngleAxis(angleRot, axis);
	}
}
