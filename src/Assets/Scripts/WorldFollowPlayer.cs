/*
 * Each frame copies the Player-tagged object's x and z onto this object, leaving its own height
 * unchanged.
 */
using UnityEngine;

public class WorldFollowPlayer : MonoBehaviour {

	Transform player;
	
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}
	
	void Update () {
		Vector3 currentPosition = transform.position;
		currentPosition.x = player.position.x;
		currentPosition.z = player.position.z;
		transform.position = currentPosition;
	}
}
