using System;
using UnityEngine;

/// <summary>
/// Fades a screen mask: in at 0.5 alpha per second, out at 2 per second, so fade-in takes 2 s and
/// fade-out 0.5 s from full.
/// </summary>
[Serializable]
public class MaskPlaneController : MonoBehaviour
{
    private Renderer itsRenderer;
    private float itsMaskAlpha;
    private bool isMaskOn;

    public void Awake()
    {
        itsRenderer = GetComponent<Renderer>();
        itsRenderer.enabled = true;
        // Starts fully opaque and visible.
        itsMaskAlpha = 1;
        isMaskOn = true;
    }

    public void Update()
    {
        var aMaxAlpha = default(int);
        var aMinAlpha = default(int);
        var s = default(Color);
        var t = default(Color);

        if (isMaskOn)
        {
            if (itsMaskAlpha < 1.0F)
            {
                itsMaskAlpha += 0.5F * Time.deltaTime;

                // Clamps alpha to 1 on overshoot; alpha is then no longer below 1, so fading
                // stops.
                if (1.0F < itsMaskAlpha)
                {
                    aMaxAlpha = 1;
                    s = itsRenderer.material.color;
                    s.a = aMaxAlpha;
                    itsRenderer.material.color = s;
                }
                else
                {
                    t = itsRenderer.material.color;
                    t.a = itsMaskAlpha;
                    itsRenderer.material.color = t;
                }
            }
        }
        else
        {
            if (0 < itsMaskAlpha)
            {
                itsMaskAlpha -= 2 * Time.deltaTime;

                // Once alpha reaches zero the renderer is hidden until MaskOn shows it again.
                if (itsMaskAlpha < 0)
                {
                    aMinAlpha = 0;
                    s = itsRenderer.material.color;
                    s.a = aMinAlpha;
                    itsRenderer.material.color = s;
                    itsRenderer.enabled = false;
                }
                else
                {
                    t = itsRenderer.material.color;
                    t.a = itsMaskAlpha;
                    itsRenderer.material.color = t;
                }
            }
        }
    }

    /// <summary>
    /// Re-enables the renderer so the fade-in is visible, since fade-out hid it.
    /// </summary>
    public void MaskOn()
    {
        isMaskOn = true;
        itsRenderer.enabled = true;
    }

    public void MaskOff()
    {
        isMaskOn = false;
    }
}
