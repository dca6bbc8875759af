using UnityEngine;

public class DORRITORSplashAnimator : MonoBehaviour {
	const string TEXTURE_PATH = "Textures/DORRITOR Sequence/dorritor";
	const int ANIMATION_FRAMES = 64;

	public bool loop;

	int m_currentFrame = 0;
	float m_timeStamp;
	int FRAMES_PER_SECOND = 24;
	
	Texture[] m_animationFrames = new Texture[ANIMATION_FRAMES];
	
	void Start() {
		for (int i = 0; i < ANIMATION_FRAMES; ++i) {
			// Frame files are numbered from 10001, so frame 0 loads "dorritor10001" and frame 63
			// loads "dorritor10064"; a missing or non-texture asset leaves a null entry.
			m_animationFrames[i] = Resources.Load(TEXTURE_PATH + (10001 + i)) as Texture;
		}
		
		renderer.material.mainTexture = m_animationFrames[m_currentFrame];
		m_timeStamp = Time.time;
	}
	
	void Update() {
		// Advances at most one frame per Update, so a slow frame rate plays the sequence slower
		// rather than skipping frames.
		if (Time.time - m_timeStamp > 1.0f/FRAMES_PER_SECOND) {
			Debug.Log(m_timeStamp);
			m_timeStamp = Time.time;
			
			m_currentFrame++;
			
			if (m_currentFrame >= ANIMATION_FRAMES) {
				if (loop) {
					m_currentFrame = 0;
				} else {
					// Without loop, the last frame keeps being reassigned on every later tick.
					m_currentFrame = ANIMATION_FRAMES - 1;
				}
			}
			
			renderer.material.mainTexture = m_animationFrames[m_currentFrame];
		}
	}
}
