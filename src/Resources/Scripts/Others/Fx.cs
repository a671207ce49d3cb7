/*
 * LeanTween helpers for UI feedback. One counts a CText from one number to another and then
 * briefly scales it to 1.3 and back. The others play a single bounce or a repeating bounce.
 */
using UnityEngine;

public class Fx {

    public static void SetValue(CText text, int value, float duration, int fromValue = -99, bool commaSep = false) {
        // Cancelling first stops any earlier count or bounce on this object, so two tweens never
        // write the text at once.
        LeanTween.cancel(text.gameObject);
        int fromValue_int = 0;
        // -99 means start from the number currently shown; AllowThousands with the invariant
        // culture lets text like 1,234 parse as 1234.
        if (fromValue == -99 && text.GetText() != string.Empty) {
            fromValue_int = int.Parse(text.GetText(), System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);
        }
        else {
            fromValue_int = fromValue;
        }
        LeanTween.value(text.gameObject, fromValue_int, value, duration).setOnUpdate((float newValue) => {
            // The tweened float is truncated, so 41.9 shows as 41.
            int intValue = (int)newValue;
            if (commaSep) {
                text.SetText(Utils.ToCommaSeperate(intValue)+string.Empty,false);
            }
            else {
                text.SetText(intValue + string.Empty,false);
            }
        }).setOnComplete(() => {
            LeanTween.scale(text.gameObject, new Vector3(1.3f, 1.3f, 1.3f), 0.15f).setOnComplete(() => {
                LeanTween.scale(text.gameObject, Vector3.one, 0.15f);
            });
        });
    }

    internal static LTDescr SetBounce(GameObject gameObject) {
        return LeanTween.scale(gameObject, new Vector3(1.3f, 1.3f, 1.3f), 0.15f).setOnComplete(() => {
            LeanTween.scale(gameObject, Vector3.one, 0.15f);
        });
    }
    public static void SetBounceRepeat(GameObject gameObject, float maxScale = 1.3f, float bounceTime = 0.15f, float repeatTime = 1) {
        if (gameObject == null) {
            return;
        }
        LeanTween.scale(gameObject, new Vector3(maxScale, maxScale, maxScale), bounceTime).setOnComplete(() => {
            LeanTween.scale(gameObject, Vector3.one, 0.15f);
        });
        // Reschedules itself every repeatTime seconds; the null check above ends the loop after
        // the object is destroyed.
        Invoker.invoke(()=>{
            SetBounceRepeat(gameObject, maxScale, bounceTime, repeatTime);
        },repeatTime);
    }
}
