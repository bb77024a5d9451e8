/*
 * Edits a colour through a saturation–value box, a hue strip and an optional alpha strip. The
 * working value lives in hsva, which holds hue, saturation, value and alpha in its r, g, b and a
 * channels. Each drag writes one or two of these, then UpdateColor rebuilds the RGBA result and
 * SetHandles moves the handles to match. Open loads a colour and clears done and canceled. Finish
 * or Cancel sets them and hides the panel after a 0.2 s animation, while callers poll the flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorPicker : MonoBehaviour
{
    public Image boxImage, final;
    public RectTransform box, hue, alpha;
    public RectTransform boxHandle, hueHandle, alphaHandle;
    public bool pressingBox, pressingHue, pressingAlpha;
    public Text titleText;

    public Color color;
    public Color hsva = new Color(1, 1, 1, 1);

    public Animator animator;
    /// <summary>
    /// The pending DisableDelay, kept so that a later Open or Finish can stop it.
    /// </summary>
    Coroutine closeRoutine;

    /// <summary>
    /// Both start true, so the picker reads as idle before its first Open.
    /// </summary>
    public bool done = true;
    public bool canceled = true;

    /// <summary>
    /// Each Down handler sets the press flag and applies the pointer at once, so a tap with no hold
    /// still changes the value.
    /// </summary>
    public void BoxDown()
    {
        pressingBox = true;
        BoxHold();
    }

    public void BoxUp()
    {
        pressingBox = false;
    }

    public void HueDown()
    {
        pressingHue = true;
        HueHold();
    }

    public void HueUp()
    {
        pressingHue = false;
    }

    public void AlphaDown()
    {
        pressingAlpha = true;
        AlphaHold();
    }

    public void AlphaUp()
    {
        pressingAlpha = false;
    }

    Vector2 RectCoords(RectTransform trans)
    {
        // The local point is divided by the rect size and clamped: with width 200, a local x of 50
        // gives 0.25, and anything past the edge pins to 0 or 1.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(trans, Input.mousePosition, null, out Vector2 coords);
        coords.x = Mathf.Clamp01(coords.x / trans.rect.width);
        coords.y = Mathf.Clamp01(coords.y / trans.rect.height);
        return coords;
    }

    void SetHandles()
    {
        boxHandle.anchoredPosition = new Vector2(hsva.g * box.rect.width, hsva.b * box.rect.height);
        hueHandle.anchoredPosition = new Vector2(hue.rect.width * 0.5f, hsva.r * hue.rect.height);
        alphaHandle.anchoredPosition = new Vector2(alpha.rect.width * 0.5f, hsva.a * alpha.rect.height);
    }

    void UpdateColor()
    {
        color = Color.HSVToRGB(hsva.r, hsva.g, hsva.b);
        color.a = hsva.a;
        final.color = color;
        boxImage.color = Color.HSVToRGB(hsva.r, 1, 1);
    }

    void BoxHold()
    {
        var pos = RectCoords(box);
        hsva.g = pos.x;
        hsva.b = pos.y;
        UpdateColor();
        SetHandles();
    }

    void HueHold()
    {
        var pos = RectCoords(hue);
        hsva.r = pos.y;
        UpdateColor();
        SetHandles();
    }

    void AlphaHold()
    {
        var pos = RectCoords(alpha);
        hsva.a = pos.y;
        UpdateColor();
        SetHandles();
    }


    public void Open(string title, Color color, bool allowAlpha = false)
    {
        gameObject.SetActive(true);
        if (allowAlpha)
        {
            alpha.gameObject.SetActive(true);
        }
        else
        {
            alpha.gameObject.SetActive(false);
        }
        done = false;
        canceled = false;
        titleText.text = title + " color";
        Color.RGBToHSV(color, out var h, out var s, out var v);
        hsva = new Color(h, s, v, color.a);
        UpdateColor();
        SetHandles();
        animator.Play("enable");
        // Stopping the pending close keeps a reopen within 0.2 s from being deactivated by the
        // previous Finish.
        if (closeRoutine != null)
        {
            StopCoroutine(closeRoutine);
            closeRoutine = null;
        }
    }

    IEnumerator DisableDelay()
    {
        yield return new WaitForSeconds(0.2f);
        gameObject.SetActive(false);
    }

    public void Finish()
    {
        done = true;
        animator.Play("disable");
        if (closeRoutine != null)
        {
            StopCoroutine(closeRoutine);
        }
        closeRoutine = StartCoroutine(DisableDelay());
    }

    public void Cancel()
    {
        Finish();
        // Set right after Finish in the same call, so a caller polling once per frame sees done
        // and canceled together.
        canceled = true;
    }

    private void Update()
    {
        if (pressingBox)
        {
            BoxHold();
        }
        if (pressingHue)
        {
            HueHold();
        }
        if (pressingAlpha)
        {
            AlphaHold();
        }
        // Keeps the box tinted with the current hue at full saturation and value every frame,
        // whether or not a press is held.
        boxImage.color = Color.HSVToRGB(hsva.r, 1, 1);
    }
}
