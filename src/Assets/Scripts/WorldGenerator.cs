/*
 * Spawns Generations copies of Prefab near the Player-tagged object after random delays, placing
 * each outside the camera's view cone widened by FOVPadding. Spawns are parented to this object,
 * and the component removes itself once the count reaches zero.
 */
using UnityEngine;
using System.Collections;

public class WorldGenerator : MonoBehaviour {

	public float FOVPadding;
	public float MinGenDist;
	public float MaxGenDist;
	public float MinDelay;
	public float MaxDelay;
	public int Generations;
	public GameObject Prefab;
	public float YOffset;

	Transform m_player;

	// Use this for initialization
	void Start () {
		m_player = GameObject.FindGameObjectWithTag("Player").transform;
		if(!m_player) {
			Debug.LogError("Could not find player transform!");
		}

		if(Prefab) {
			StartCoroutine(MakeObjectLoop());
		}
		else {
			Debug.LogWarning ("No prefab attached!");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	IEnumerator MakeObjectLoop() {
		while (Generations > 0) {
			float delay = Random.Range(MinDelay, MaxDelay);
			yield return new WaitForSeconds(delay);

			float playerFov = Camera.main.fieldOfView + FOVPadding;

			// Angle left outside the padded view; for example, FOV 60 plus padding 20 leaves 280
			// degrees to spawn in.
			float genRange = 360.0f - playerFov;

			Vector3 leftBound = Quaternion.AngleAxis(-playerFov / 2.0f, Vector3.up) * m_player.forward;
			Vector3 rightBound = Quaternion.AngleAxis(playerFov/ 2.0f, Vector3.up) * m_player.forward;
			Debug.DrawRay(m_player.position, leftBound);
			Debug.DrawRay(m_player.position, rightBound);

			float angleFromRight = Random.Range(0.0f, genRange);
			float dist = Random.Range(MinGenDist, MaxGenDist);
			// Turning from the right edge by up to genRange ends at the left edge, so spawns land
			// outside the view cone.
			Vector3 cast = Quaternion.AngleAxis(angleFromRight, Vector3.up) * rightBound;
			Debug.DrawRay(m_player.position, cast * dist, Color.blue, 3.0f);

			GameObject obj = Instantiate(Prefab);
			
			Vector3 playerPos = m_player.position;
			playerPos.y = YOffset;
			obj.transform.position = playerPos + cast * dist;
			
			// Snaps yaw to a multiple of 60 from 0 to 300, since the integer Random.Range excludes
			// 6.
			obj.transform.rotation = Quaternion.Euler(obj.transform.eulerAngles.x, Random.Range(0, 6) * 60, obj.transform.eulerAngles.z);
			
			obj.transform.parent = transform;
			Generations--;
		}

		Destroy(this);
	}
}
