/*
 * Maps a 0 to 1 value onto the Tesla material: strength linearly into the configured glow range,
 * colour blended from noGlowColor to glowColor; Start applies full glow.
 */
using UnityEngine;

public class TeslaInShop : MonoBehaviour 
{
	public Color glowColor;
	public Color noGlowColor;
	public Transform containGlow;
	public Material materialTesla;

	void Start()
	{
        SetMaterialValue(1);
	}

	void SetMaterialValue(float value)
	{
		float range = Configurator.Ins.GetMaxGlowValue() - Configurator.Ins.GetMinGlowValue();
		materialTesla.SetFloat("_GlowStrength", value * range + Configurator.Ins.GetMinGlowValue());
		materialTesla.SetColor("_GlowColor", Color.Lerp(noGlowColor, glowColor, value));
	}

	void AnimGlow()
	{
		// Repeats forever: rises from 0.25 to 1 over one second, waits two seconds, falls back
		// over one second, then restarts.
		LeanTween.value(0.25f, 1.0f, 1)
		.setOnUpdate((float newGlowValue) =>
		{
			SetMaterialValue(newGlowValue);
		})
		.setOnComplete(()=> {
			LeanTween.value(1.0f, 0.25f, 1)
			.setOnUpdate((float newGlowValue) =>
			{
				SetMaterialValue(newGlowValue);
			})
			.setDelay(2)
			.setOnComplete(()=>
			{
					AnimGlow();
			});
		});
	}
}
