/*
 * Post-process glow applied to each rendered frame through glowMaterial. Pass 2 draws the source
 * into a small square buffer, and pass 1 runs back and forth between two such buffers to blur it.
 * Pass 0 then draws the source to the destination with the blurred result bound as _Glow. OnEnable
 * pushes the current settings into the material, and Update pushes them again only when blurSpread
 * or glowStrength changes.
 */
using UnityEngine;

public class AlphaGlowScreenFx : MonoBehaviour
{
    public Material glowMaterial;
    /// <summary>
    /// Width and height of both blur buffers; they stay square whatever the screen aspect.
    /// </summary>
    public int downsampleSize = 256;
    public int blurIterations = 4;

    //Animated properties
    float prevBlurSpread = 1.0f;
    /// <summary>
    /// Values last sent to the material; Update compares against these so SetFloat runs only on
    /// change. glowColorMultiplier is not tracked here, so a colour edit after OnEnable reaches the
    /// material only when a tracked value also changes.
    /// </summary>
    float prevGlowStrength = 1.2f;
    public float blurSpread = 1.0f;
    public float glowStrength = 1.2f;

    public Color glowColorMultiplier = Color.white;

    private void OnEnable()
    {
        UpdateGlowValue();
    }

    void UpdateGlowValue()
    {
        glowMaterial.SetFloat("_BlurSpread", blurSpread);
        glowMaterial.SetFloat("_GlowStrength", glowStrength);
        glowMaterial.SetColor("_GlowColorMultiplier", glowColorMultiplier);
    }

    public void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        RenderTexture buffer = RenderTexture.GetTemporary(downsampleSize, downsampleSize, 0, RenderTextureFormat.ARGB32);
        RenderTexture buffer2 = RenderTexture.GetTemporary(downsampleSize, downsampleSize, 0, RenderTextureFormat.ARGB32);

        // The ping-pong ends in buffer when blurIterations is even and in buffer2 when odd, so
        // _Glow is bound to whichever holds the last pass. For example, with 4 iterations, pass 2
        // writes buffer2, then i=1 writes buffer, i=2 writes buffer2 and i=3 writes buffer.
        if (blurIterations % 2 == 0)
        {
            glowMaterial.SetTexture("_Glow", buffer);
        }
        else
        {
            glowMaterial.SetTexture("_Glow", buffer2);
        }

        Graphics.Blit(source, buffer2, glowMaterial, 2);

        for (int i = 1; i < blurIterations; i++)
        {
            if (i % 2 == 0)
            {
                // The target is about to be fully overwritten, so its old pixels need not be kept.
                buffer2.DiscardContents();
                Graphics.Blit(buffer, buffer2, glowMaterial, 1);
            }
            else
            {
                buffer.DiscardContents();
                Graphics.Blit(buffer2, buffer, glowMaterial, 1);
            }

        }

        Graphics.Blit(source, destination, glowMaterial, 0);
        RenderTexture.ReleaseTemporary(buffer);
        RenderTexture.ReleaseTemporary(buffer2);

    }

    void Update()
    {
        bool needUpdate = false;
        if (prevBlurSpread != blurSpread)
        {
            prevBlurSpread = blurSpread;
            needUpdate = true;
        }
        if (prevGlowStrength != glowStrength)
        {
            prevGlowStrength = glowStrength;
            needUpdate = true;
        }
        if (needUpdate)
        {
            UpdateGlowValue();
        }
    }
}
