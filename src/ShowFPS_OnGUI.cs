/*
 * Counts frames over windows of fpsMeasuringDelta seconds and draws the average rate as a label.
 */
using UnityEngine;

public class ShowFPS_OnGUI : MonoBehaviour
{
    private float timePassed;
    private int m_FrameCount;
    private float m_FPS;
    public float fpsMeasuringDelta = 2.0f;

    void Start()
    {
        timePassed = 0.0f;
    }

    void Update()
    {
        m_FrameCount = m_FrameCount + 1;
        timePassed = timePassed + Time.deltaTime;

        if (timePassed > fpsMeasuringDelta)
        {
            // For example, 121 frames in 2.01 seconds gives about 60.2. The value holds until the
            // next window ends, and reads 0.0 before the first.
            m_FPS = m_FrameCount / timePassed;

            timePassed = 0.0f;
            m_FrameCount = 0;
        }
    }

    void OnGUI()
    {
        GUILayout.Label("FPS: " + m_FPS.ToString("F1"));
    }
}
