/*
 * Drives the colour settings screen. Each Pick method opens the shared ColorPicker with the
 * current value and hides the swatch frame. A coroutine then waits for the picker to close and
 * calls the matching Set method unless the pick was cancelled. Getters read the ball, point and
 * paddle colours from the prefabs held by GameLogic, the shadow and trail from material colours,
 * and the background from GameLogic. Setters write to the same places and also tint the swatch
 * buttons and preview images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorsScreen : MonoBehaviour
{
    public Animator swatchFrameAnim;
    public ColorPicker colorPicker;
    public Slider trailLengthSlider;
    public Image ballButton, bgButton, shadowButton, trailButton, pointButton, padButton;
    public Image ballFake, padFake0, padFake1, padFake2, gemFake;

    void OpenColorPicker(string title, Color color, System.Action<Color> action, bool allowAlpha = false)
    {
        colorPicker.Open(title, color, allowAlpha);
        swatchFrameAnim.Play("disable");
        StartCoroutine(ColorPickerRoutine(action));
    }

    /// <summary>
    /// Uses the same values, in the same order, as the defaults ConfigFile writes for a new file,
    /// so a reset matches a first run.
    /// </summary>
    public void SetDefault()
    {
        SetTrailLength(1f);
        SetColorBall(Color.cyan);
        SetColorBG(new Color(0f, 0.251f, 0.300f, 1f));
        SetColorPaddle(Color.green);
        SetColorPoint(Color.magenta);
        SetColorShadow(Color.black);
        SetColorTrail(Color.cyan);
    }

    public float GetTrailLength()
    {
        // The slider value is the trail time divided by 0.3: a time of 0.15 s reads as 0.5, and
        // SetTrailLength multiplies it back.
        return GameLogic.i.ballPrefab.GetComponent<TrailRenderer>().time / 0.3f;
    }

    public Color GetColorBall()
    {
        return GameLogic.i.ballPrefab.GetComponent<Ball>().visual.color;
    }

    public Color GetColorBG()
    {
        return GameLogic.i.bgcolorActive;
    }

    public Color GetColorShadow()
    {
        return GameLogic.i.shadowMat.GetColor("_Color");
    }

    public Color GetColorTrail()
    {
        return GameLogic.i.trailMat.GetColor("_Color");
    }

    public Color GetColorPoint()
    {
        return GameLogic.i.pointPrefab.GetComponent<Point>().visual.color;
    }

    public Color GetColorPaddle()
    {
        return GameLogic.i.padPrefab.GetComponent<Pad>().line.GetComponent<SpriteRenderer>().color;
    }

    public void PickColorBall()
    {
        OpenColorPicker("Ball", GetColorBall(), SetColorBall);
    }

    public void PickColorBG()
    {
        OpenColorPicker("Background", GetColorBG(), SetColorBG);
    }

    /// <summary>
    /// Shadow and trail allow alpha editing; the other targets open the picker with the alpha strip
    /// hidden.
    /// </summary>
    public void PickColorShadow()
    {
        OpenColorPicker("Shadow", GetColorShadow(), SetColorShadow, true);
    }

    public void PickColorTrail()
    {
        OpenColorPicker("Trail", GetColorTrail(), SetColorTrail, true);
    }

    public void PickColorPoint()
    {
        OpenColorPicker("Point", GetColorPoint(), SetColorPoint);
    }

    public void PickColorPaddle()
    {
        OpenColorPicker("Paddle", GetColorPaddle(), SetColorPaddle);
    }


    public void SetTrailLength(float val)
    {
        GameLogic.i.ballPrefab.GetComponent<TrailRenderer>().time = val * 0.3f;
        // Updates the slider too, so loaded or default values show on screen.
        trailLengthSlider.value = val;
    }

    public void SetColorBall(Color color)
    {
        GameLogic.i.ballPrefab.GetComponent<Ball>().visual.color = color;
        ballButton.color = color;
        ballFake.color = color;
    }

    public void SetColorBG(Color color)
    {
        GameLogic.i.SetBGColor(color);
        bgButton.color = color;
    }

    public void SetColorShadow(Color color)
    {
        GameLogic.i.shadowMat.SetColor("_Color", color);
        shadowButton.color = color;
    }

    public void SetColorTrail(Color color)
    {
        GameLogic.i.trailMat.SetColor("_Color", color);
        trailButton.color = color;
    }

    public void SetColorPoint(Color color)
    {
        GameLogic.i.pointPrefab.GetComponent<Point>().visual.color = color;
        pointButton.color = color;
        gemFake.color = color;
    }

    public void SetColorPaddle(Color color)
    {
        // The paddle prefab's line, start and end sprites all take the colour, as do the three
        // paddle previews.
        GameLogic.i.padPrefab.GetComponent<Pad>().line.GetComponent<SpriteRenderer>().color = color;
        GameLogic.i.padPrefab.GetComponent<Pad>().start.GetComponent<SpriteRenderer>().color = color;
        GameLogic.i.padPrefab.GetComponent<Pad>().end.GetComponent<SpriteRenderer>().color = color;
        padButton.color = color;
        padFake0.color = color;
        padFake1.color = color;
        padFake2.color = color;
    }

    IEnumerator ColorPickerRoutine(System.Action<Color> action)
    {
        // Polls once per frame, at the end of the frame, until Finish or Cancel sets done.
        while (!colorPicker.done)
        {
            yield return new WaitForEndOfFrame();
        }
        // The swatch frame comes back on cancel as well; only the setter call is skipped.
        swatchFrameAnim.Play("enable");
        if (colorPicker.canceled)
        {
            yield break;
        }
        action(colorPicker.color);
    }
}
