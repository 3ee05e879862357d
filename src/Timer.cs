using UnityEngine;

/// <summary>
/// Counts the seconds raced while started and shows them on its label.
/// </summary>
public class Timer : MonoBehaviour
{
    UILabel label;

    float time;
    bool running;

    void Start()
    {
        label = GetComponent<UILabel>();
    }

    public void StartTimer()
    {
        running = true;
    }

    public void StopTimer()
    {
        running = false;
    }

    public float GetTime()
    {
        return time;
    }

    void Update()
    {
        if (running == true)
        {
            time += Time.deltaTime;
        }

        label.text = string.Format("{0:F2}", time);
    }
}
