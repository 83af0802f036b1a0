using UnityEngine;

/// <summary>
/// The dance scene's stages, each lasting its StateSeconds, from DanceBegin to DanceEnd; DanceGirl
/// is told the stage at each change.
/// </summary>
public class DanceControl : MonoBehaviour {

    public enum DanceState
    {
        DanceBegin,
        DanceReady,
        Dance,
        DanceEndReady,
        DanceEnd
    }

    /// <summary>
    /// Seconds of each stage, in DanceState order; DanceEnd's is not used, as the dance stays there.
    /// </summary>
    public float[] StateSeconds = { 2f, 3f, 30f, 3f, 0f };

    DanceState m_state = DanceState.DanceBegin;
    float m_stateEndTime;
    DanceGirl m_girl;

	void Start () {
        m_girl = FindObjectOfType<DanceGirl>();
        ChangeState(DanceState.DanceBegin);
	}
	
	void Update () {
        if (m_state == DanceState.DanceEnd || Time.time < m_stateEndTime) {
            return;
        }
        ChangeState(m_state + 1);
	}

    void ChangeState(DanceState state) {
        m_state = state;
        m_stateEndTime = Time.time + StateSeconds[(int)state];
        m_girl.SetGirlDanceAnimation(state);
    }

    public DanceState GetCurrentState() {
        return m_state;
    }
}
