/*
 * Animates the title screen: the background slides back and forth on local X while the start
 * glow's alpha pulses between 1 and 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScene : MonoBehaviour {

    public Image imgStartGlow;
    public Image imgBG;

    // Use this for initialization
    void Start()
    {
        // new Color with RGB only starts alpha at 1; the tween below overwrites it each update.
        var glowColor = new Color(imgStartGlow.color.r, imgStartGlow.color.g, imgStartGlow.color.b);

        LeanTween.moveLocalX(imgBG.gameObject, 10f, 10f).setLoopPingPong();

        LeanTween.value(1, 0, 1).setLoopPingPong().setOnUpdate((float value) =>
        {
            glowColor.a = value;
            imgStartGlow.color = glowColor;
        });
    }
}
