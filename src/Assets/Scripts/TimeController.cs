using UnityEngine;
using System.Collections;

/// <summary>
/// Drives light colour, sky and fog colour, fog density and Y rotation from Hour, easing to a new
/// hour with a coroutine.
/// </summary>
public class TimeController : MonoBehaviour {

	private const int MIDNIGHT = 0;
	private const int MORNING = 6;
	private const int NOON = 12;
	private const int EVENING = 18;

	/// The color of the sunlight during the morning
	public Color MorningColor;
	/// The color of the sunlight around midday
	public Color MiddayColor;
	/// The color of the sunlight around sunset
	public Color SunsetColor;
	/// The color of the sunlight around midnight
	public Color MidnightColor;
	
	/// The color of the skybox (background color if no skybox is present) around morning
	public Color SkyboxMorning;
	/// The color of the skybox (background color if no skybox is present) around midday
	public Color SkyboxMidday;
	/// The color of the skybox (background color if no skybox is present) around sunset
	public Color SkyboxSunset;
	/// The color of the skybox (background color if no skybox is present) around midnight
	public Color SkyboxMidnight;
	
	/// The density of fog around morning
	public float FogMorning;
	/// The density of fog around midday
	public float FogMidday;
	/// The density of fog around sunset
	public float FogSunset;
	/// The density of fog around midnight
	public float FogMidnight;
	
	/// The offset to add to this object's rotation on the Y axis in order for it to reach a rotation value of 0 at MIDNIGHT
	public float YRotOffset = 180.0f;
	/// The sunlight's color and orientation will transition over this many hours
	public float TransitionSpeed = 0.5f;

	/// The current hour of the "time of day"
	public float Hour;

	/// An object to control the playback of the strings audio source
	public AudioSource StringsSource;
	/// An object to control the playback of the birds audio source
	public AudioSource BirdsSource;
	/// An object to control the playback of the bell tower audio source
	public AudioSource BellsSource;

	/// <summary>
	/// Lets SetHour stop a running transition before starting another.
	/// </summary>
	bool m_coroutineRunning = false;
	
	Color m_fromColor;
	Color m_currentColor;
	Color m_targetColor;
	
	Color m_fromSkybox;
	Color m_currentSkybox;
	Color m_targetSkybox;
	
	float m_fromFog;
	float m_currentFog;
	float m_targetFog;
	
	float m_fromRot;
	float m_currentRot;
	float m_targetRot;
	
	Camera m_camera;
	
	// Use this for initialization
	void Start () {
		m_camera = Camera.main;	
		if(!m_camera) {
			Debug.LogError("Could not find Camera.main!");
		}

		// The starting Hour is applied at once, without a transition.
		m_currentColor = getColor(Hour);
		GetComponent<Light>().color = m_currentColor;

		m_currentSkybox = getSkybox(Hour);
		m_camera.backgroundColor = m_currentSkybox;
		RenderSettings.fogColor = m_currentSkybox;
		
		m_currentFog = getFog(Hour);
		RenderSettings.fogDensity = m_currentFog;

		m_currentRot = getRotation(Hour);
		Vector3 rotation = GetComponent<Transform>().rotation.eulerAngles;
		rotation.y = m_currentRot;
		GetComponent<Transform>().rotation = Quaternion.Euler(rotation);
	}
	
	void Update() {
		// Only wraps Hour; the applied values are the m_current fields, which only the coroutine
		// changes.
		if(Hour >= 24.0f) {
			Hour -= 24.0f;
		}

		GetComponent<Light>().color = m_currentColor;

		m_camera.backgroundColor = m_currentSkybox;
		RenderSettings.fogColor = m_currentSkybox;
		
		RenderSettings.fogDensity = m_currentFog;

		Vector3 rotation = GetComponent<Transform>().rotation.eulerAngles;
		rotation.y = m_currentRot;
		GetComponent<Transform>().rotation = Quaternion.Euler(rotation);
	}

	public void SetHour(float hour) {
		// Only one 24 is subtracted, so the hour stays in range only for inputs below 48.
		if(hour >= 24.0f) {
			hour -= 24.0f;
		}

		if(m_coroutineRunning) {
			// The string form is used because the coroutine was started by name.
			StopCoroutine("LerpToTargets");
			Debug.Log ("Environment coroutine interrupted!");
			m_coroutineRunning = false;
		}

		m_targetColor = getColor(hour);
		// Starting from the current values lets an interrupted transition continue from where it
		// stopped instead of jumping.
		m_fromColor = m_currentColor;
		
		m_targetSkybox = getSkybox(hour);
		m_fromSkybox = m_currentSkybox;
		
		m_targetFog = getFog(hour);
		m_fromFog = m_currentFog;
		
		m_targetRot = getRotation(hour);
		m_fromRot = transform.eulerAngles.y;
		
		Hour = hour;
		
		StartCoroutine("LerpToTargets");

		// Bells mute after 18 and unmute from 6 to 18; birds mute from 18 and unmute from 12 to
		// 18. Other hours leave each source unchanged.
		if(Hour > EVENING && !BellsSource.mute) {
			BellsSource.mute = true;
		}
		else if (Hour >= MORNING && Hour < EVENING && BellsSource.mute) {
			BellsSource.mute = false;
		}

		if(Hour >= EVENING && !BirdsSource.mute) {
			BirdsSource.mute = true;
		}
		else if(Hour >= NOON && Hour < EVENING && BirdsSource.mute) {
			BirdsSource.mute = false;
		}
	}
	
	IEnumerator LerpToTargets() {
		m_coroutineRunning = true;

		Debug.Log ("Environment coroutine started!");
		Debug.Log ("Hour is: " + Hour);
				   
		float step = 0.0f;
		do {
			// step reaches 1 after 1 / TransitionSpeed seconds, 2 at the default 0.5; Lerp clamps
			// t, so the last pass lands on the targets.
			step += TransitionSpeed * Time.deltaTime;

			m_currentColor = Color.Lerp(m_fromColor, m_targetColor, step);
			
			m_currentSkybox = Color.Lerp(m_fromSkybox, m_targetSkybox, step);
			
			m_currentFog = Mathf.Lerp(m_fromFog, m_targetFog, step);
			
			// LerpAngle takes the short way round, so 350 to 10 passes through 0.
			m_currentRot = Mathf.LerpAngle(m_fromRot, m_targetRot, step);
			
			// One step per frame.
			yield return new WaitForEndOfFrame();
		} while (step <= 1.0f);

		Debug.Log ("Environment coroutine stopping now!");
		m_coroutineRunning = false;
	}

	/// <summary>
	/// Four 6-hour segments, each blending two key colours, e.g. 9 gives (9 - 6) / 6 = 0.5, halfway
	/// from morning to midday. 24 gives the midnight colour; times outside 0..24 return the light's
	/// current colour.
	/// </summary>
	Color getColor(float time) {

		float interp = time;

		Color returnValue = GetComponent<Light>().color;

		if(time >= MIDNIGHT && time < MORNING) {
			interp /= 6.0f;
			returnValue = Color.Lerp(MidnightColor, MorningColor, interp);
		}
		else if(time >= MORNING && time < NOON) {
			interp -= MORNING;
			interp /= 6.0f;
			returnValue = Color.Lerp(MorningColor, MiddayColor, interp);
		}
		else if(time >= NOON && time < EVENING) {
			interp -= NOON;
			interp /= 6.0f;
			returnValue = Color.Lerp(MiddayColor, SunsetColor, interp);
		}
		else if(time >= EVENING && time <= MIDNIGHT + 24.0f) {
			interp -= EVENING;
			interp /= 6.0f;
			returnValue = Color.Lerp(SunsetColor, MidnightColor, interp);
		}
		return returnValue;
	}
	
	Color getSkybox(float time) {
		
		float interp = time;		
		Color returnValue = GetComponent<Light>().color;
		
		if(time >= MIDNIGHT && time < MORNING) {
			interp /= 6.0f;
			returnValue = Color.Lerp(SkyboxMidnight, SkyboxMorning, interp);
		}
		else if(time >= MORNING && time < NOON) {
			interp -= MORNING;
			interp /= 6.0f;
			returnValue = Color.Lerp(SkyboxMorning, SkyboxMidday, interp);
		}
		else if(time >= NOON && time < EVENING) {
			interp -= NOON;
			interp /= 6.0f;
			returnValue = Color.Lerp(SkyboxMidday, SkyboxSunset, interp);
		}
		else if(time >= EVENING && time <= MIDNIGHT + 24.0f) {
			interp -= EVENING;
			interp /= 6.0f;
			returnValue = Color.Lerp(SkyboxSunset, SkyboxMidnight, interp);
		}
		return returnValue;
	}
	
	/// <summary>
	/// Same segments as getColor; times outside 0..24 give 0.
	/// </summary>
	float getFog(float time) {
		float interp = time;
		float returnValue = 0.0f;
		
		if(time >= MIDNIGHT && time < MORNING) {
			interp /= 6.0f;
			returnValue = Mathf.Lerp(FogMidnight, FogMorning, interp);
		}
		else if(time >= MORNING && time < NOON) {
			interp -= MORNING;
			interp /= 6.0f;
			returnValue = Mathf.Lerp(FogMorning, FogMidday, interp);
		}
		else if(time >= NOON && time < EVENING) {
			interp -= NOON;
			interp /= 6.0f;
			returnValue = Mathf.Lerp(FogMidday, FogSunset, interp);
		}
		else if(time >= EVENING && time <= MIDNIGHT + 24.0f) {
			interp -= EVENING;
			interp /= 6.0f;
			returnValue = Mathf.Lerp(FogSunset, FogMidnight, interp);
		}
		return returnValue;
	}

	float getRotation(float time) {
		// 15 degrees per hour, e.g. 6 gives 90.
		return (360.0f * (time / 24.0f));
	}
}
