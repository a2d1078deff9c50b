/*
 * Flies the object forward at constant Speed, turning it about Y with the horizontal axis and
 * easing its roll toward a bank proportional to that input.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

	public float Speed;
	public float RotateSpeed;
	public float Tilt;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Transform trans = GetComponent<Transform>();

		Vector3 angles = new Vector3();
		angles.y = Input.GetAxis("Horizontal") * RotateSpeed * Time.deltaTime;
		trans.Rotate(angles);

		angles = trans.rotation.eulerAngles;
		if(trans.localRotation.eulerAngles.z != Input.GetAxis("Horizontal") * -Tilt) {
			angles.z = Mathf.LerpAngle(trans.localRotation.eulerAngles.z, Input.GetAxis("Horizontal") * -Tilt, Time.deltaTime);
		}
		// Pitch is cleared every frame so forward motion stays level.
		angles.x = 0;
		trans.rotation = Quaternion.Euler(angles);

		trans.position += trans.forward * Speed * Time.deltaTime;
	}
}
