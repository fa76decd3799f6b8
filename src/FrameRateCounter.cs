/*
 * Shows the frame rate, averaged over about half a second, in a UI text while ShowFrameCount is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FrameRateCounter : MonoBehaviour
{
    int m_frameCounter = 0;
    float m_timeCounter = 0.0f;
    float m_lastFramerate = 0.0f;
    float m_refreshTime = 0.5f;

    public Text FrameRateText;
    public bool ShowFrameCount = false;

    void Update()
    {
        if(ShowFrameCount == true)
        {
            // Frames are counted until the elapsed time reaches m_refreshTime, so 30 frames over
            // 0.5 seconds gives 60. The frame that computes the rate is not itself counted.
            if (m_timeCounter < m_refreshTime)
            {
                m_timeCounter += Time.deltaTime;
                m_frameCounter++;
            }
            else
            {
                //This code will break if you set your m_refreshTime to 0, which makes no sense.
                m_lastFramerate = m_frameCounter / m_timeCounter;
                m_frameCounter = 0;
                m_timeCounter = 0.0f;

                FrameRateText.text = m_lastFramerate.ToString("f0");
            }
        }
    }
}
