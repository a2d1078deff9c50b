/*
 * Makes the camera trail the Player-tagged object, taking its rotation from the player's rotation
 * plus RotationOffset and easing its position toward a point offset in the player's local space.
 */
using UnityEngine;

public class CameraFollowPlayer : MonoBehaviour {
	
	public Vector3 FollowOffset;
	public Vector3 RotationOffset;
	public float SmoothTime;
	public float RotateSpeed;
	public float ZRotScale;

	public float RotHorizOffset;
	
	Transform m_player;
	Vector3 m_velocity;
	
	// Use this for initialization
	void Start () {
		m_player = GameObject.FindGameObjectWithTag("Player").transform;
		transform.position = m_player.position + FollowOffset;
		transform.rotation = Quaternion.Euler(RotationOffset);
	}
	
	void LateUpdate() {
		Vector3 dest = m_player.rotation.eulerAngles + RotationOffset;
		// Converts roll to a signed angle (for example 350 becomes -10), so banking either way
		// shifts the camera sideways in opposite directions.
		if(dest.z > 180) {
			dest.z = -(360.0f - dest.z);
		}

		Vector3 finalOffset = FollowOffset;
		finalOffset.x += RotHorizOffset * dest.z;

		dest.z *= ZRotScale;
		transform.rotation = Quaternion.Euler(dest);

		Vector3 target = m_player.TransformPoint(finalOffset);
		transform.position = Vector3.SmoothDamp(transform.position, target, ref m_velocity, SmoothTime);
	}
}
