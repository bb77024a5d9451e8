/*
 * Twice a second, shows frames per second and stopwatch milliseconds per frame. The frame count is
 * scaled by updateRate, so 30 frames in 0.5 s show as 60.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;

public class Fps : MonoBehaviour
{
    public Text fpsText;
    float nextUpdate;
    int frames;
    int updateRate = 2;
    Stopwatch watch = new Stopwatch();

    void LateUpdate()
    {
        frames++;
        if (Time.time >= nextUpdate)
        {
            nextUpdate = Time.time + 1.0F / updateRate;
            fpsText.text = (frames * updateRate) + "\n" + ((float)watch.ElapsedMilliseconds / frames).ToString("F1");
            frames = 0;
            watch.Reset();
            watch.Start();
        }
    }
}
