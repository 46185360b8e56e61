using UnityEngine;
using UnityEngine.UI;

public class FrameRateCounter : MonoBehaviour
{
    Text frameRateText;
    float frameRateUpdateTime;

    // Start is called before the first frame update
    void Start()
    {
        frameRateText = GetComponent<Text>();
        frameRateUpdateTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Text refreshes at most every 0.1 s and shows only the last frame's rate, not an average.
        if (Time.time > frameRateUpdateTime)
        {
            frameRateText.text = (1f / Time.deltaTime).ToString("f0") + " FPS";
            frameRateUpdateTime = Time.time + 0.1f;
        }
    }
}
