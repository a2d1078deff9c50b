using UnityEngine;

public class ScoreManager : MonoBehaviour {

	/// The amount of currency the player has
	public int Score;
	/// The threshold required for the sun to change its position in accordance with the time step
	public int Threshold;
	/// The amount of hours the sun will rise or set for each increment
	public int TimeStep;
	/// Audio clips to play while collecting currency in the game
	public AudioClip[] Clips;

	Camera m_camera;
	TimeController m_timeController;
	
	void Start () {
		m_timeController = GameObject.FindGameObjectWithTag("Sun").GetComponent<TimeController>();
		m_camera = Camera.main;
	}
	
	void Update () {
		if(Score >= Threshold) {
			// Only one Threshold is spent per frame; a larger Score drains over the following
			// frames.
			Score -= Threshold;
			m_timeController.SetHour(m_timeController.Hour + TimeStep);

			// Clip index is Hour over TimeStep, rounded, e.g. Hour 18 and TimeStep 6 give 3; an
			// index equal to Clips.Length falls back to the last clip.
			int index = (int)Mathf.Round(m_timeController.Hour / TimeStep);
			if(index == Clips.Length) {
				index -= 1;
			}

			m_camera.GetComponent<AudioSource>().PlayOneShot(Clips[index]);
		}
	}
}
