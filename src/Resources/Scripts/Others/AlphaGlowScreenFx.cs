/*
 * Adds a glow post-effect to each rendered frame. The frame is downsampled into a square temporary
 * texture, blurred back and forth between two such textures, and combined with the source by the
 * glow material. The material's spread, strength and color are pushed on enable; after that, only
 * a change to spread or strength, noticed in Update, pushes them again.
 */
using UnityEngine;

public class AlphaGlowScreenFx : MonoBehaviour {
    public Material glowMaterial;
    public int downsampleSize = 256;
    public int blurIterations = 4;

    private float prevBlurSpread = 1;
    private float prevGlowStrength = 1.2f;
    private Color prevGlowColorMul = Color.white;

    public float blurSpread = 1;
    public float glowStrength = 1.2f;
    public Color glowColorMultiplier = Color.white;

    void OnEnable() {
        UpdateGlowValue();
    }

    void UpdateGlowValue() {
        glowMaterial.SetFloat("_BlurSpread", blurSpread);
        glowMaterial.SetFloat("_GlowStrength", glowStrength);
        glowMaterial.SetColor("_GlowColorMultiplier", glowColorMultiplier);
    }

    public void OnRenderImage(RenderTexture source, RenderTexture destination) {
        RenderTexture RTA, RTB;

        // Both buffers are downsampleSize square, 256 by default, whatever the screen aspect, and
        // are released at the end of every call.
        RTA = RenderTexture.GetTemporary(downsampleSize, downsampleSize, 0);
        RTB = RenderTexture.GetTemporary(downsampleSize, downsampleSize, 0);

        if (blurIterations % 2 == 0) // if iteration is even, Output will be in RTA
            glowMaterial.SetTexture("_Glow", RTA);
        else
            glowMaterial.SetTexture("_Glow", RTB);

        //Downsample source image
        Graphics.Blit(source, RTB, glowMaterial, 2);

        //Blur
        for (int i = 1; i < blurIterations; i++) {
            // Each pass reads the buffer the previous pass wrote: with 4 iterations the chain is
            // source to RTB, RTB to RTA, RTA to RTB, RTB to RTA, ending in RTA as the _Glow
            // binding above expects.
            if (i % 2 == 0) {
                //if iteration is even, apply vertical blur
                RTB.DiscardContents();
                Graphics.Blit(RTA, RTB, glowMaterial, 1);
            }
            else {
                //if iteration is odd, apply vertical blur
                RTA.DiscardContents();
                Graphics.Blit(RTB, RTA, glowMaterial, 1);
            }
        }

        //Combine 2 RT using alpha
        Graphics.Blit(source, destination, glowMaterial, 0);

        RenderTexture.ReleaseTemporary(RTA);
        RenderTexture.ReleaseTemporary(RTB);
    }

    void Update() {
        // Comparing against the previous values limits material writes to frames where a field
        // actually changed.
        bool requireUpdate = false;
        if (prevBlurSpread != blurSpread) {
            prevBlurSpread = blurSpread;
            requireUpdate = true;
        }
        if (prevGlowStrength != glowStrength) {
            prevGlowStrength = glowStrength;
            requireUpdate = true;
        }
        if (prevGlowColorMul != glowColorMultiplier) {
            prevGlowColorMul = glowColorMultiplier;
            //no need to re-calculate
        }

        if (requireUpdate) {
            UpdateGlowValue();
        }
    }
}
