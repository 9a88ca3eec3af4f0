/*
 * Fades a renderer's material alpha. MaskOn enables the renderer and fades in at 0.5 per second up
 * to opaque. MaskOff fades out at 2 per second and disables the renderer once the alpha drops
 * below zero. The mask starts opaque and visible, and Update moves the alpha each frame toward the
 * state set by the last call.
 */
using System;
using UnityEngine;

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
        itsMaskAlpha = 1;
        isMaskOn = true;
    }

    public void Update()
    {
        var aColor = default(Color);

        if (isMaskOn)
        {
            if (itsMaskAlpha < 1.0F)
            {
                // A fade-in from fully transparent takes 2 seconds, while the fade-out below takes
                // 0.5 seconds.
                itsMaskAlpha += 0.5F * Time.deltaTime;

                if (1.0F < itsMaskAlpha)
                {
                    // Only the colour is clamped to 1. itsMaskAlpha stays above 1, which stops
                    // further updates until the next fade-out.
                    aColor = itsRenderer.material.color;
                    aColor.a = 1;
                    itsRenderer.material.color = aColor;
                }
                else
                {
                    aColor = itsRenderer.material.color;
                    aColor.a = itsMaskAlpha;
                    itsRenderer.material.color = aColor;
                }
            }
        }
        else
        {
            if (0 < itsMaskAlpha)
            {
                itsMaskAlpha -= 2 * Time.deltaTime;

                if (itsMaskAlpha < 0)
                {
                    aColor = itsRenderer.material.color;
                    aColor.a = 0;
                    itsRenderer.material.color = aColor;
                    // Disabling the renderer here is why MaskOn re-enables it before fading back
                    // in.
                    itsRenderer.enabled = false;
                }
                else
                {
                    aColor = itsRenderer.material.color;
                    aColor.a = itsMaskAlpha;
                    itsRenderer.material.color = aColor;
                }
            }
        }
    }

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
