/*
 * LeanTween helpers for UI feedback: a counting animation for numeric text and a scale bounce.
 */
using UnityEngine;

public class Fx {
    public static void SetValue(CText text, int value, float duration, int fromValue = -99, bool commaSep = false)
           {
            
               // Cancelling this label's tweens first stops an earlier count from still writing
               // into it.
               LeanTween.cancel(text.gameObject);
               int curCoin = 0;
               // -99 means no start value was given, so the current text is parsed as the start,
               // with thousands separators allowed. For example, "1,250" starts the count at 1250,
               // and empty text starts it from 0.
               if (fromValue == -99 && text.GetText() != string.Empty)
               {
                curCoin = int.Parse(text.GetText(), System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture);
            }
            else if (fromValue != -99)
            {
                curCoin = fromValue;
            }
            LeanTween.value(text.gameObject, curCoin, value, duration)
            .setOnUpdate((float newValue) =>
            {
                int val = (int)newValue;
                if (commaSep)
                {
                    text.SetText(Utils.ToCommaSeperate(val) + string.Empty, false);
                }
                else
                {
                    text.SetText(val + string.Empty, false);
                }
            })
            .setOnComplete(() =>
            {
                // When the count ends, the label grows to 1.3x over 0.15 s and shrinks back, the
                // same motion as SetBounce.
                LeanTween.scale(text.gameObject, new Vector3(1.3f, 1.3f, 1.3f), 0.15f)
                .setOnComplete(() =>
                {
                    LeanTween.scale(text.gameObject, Vector3.one, 0.15f);
                });
            });
        }

    internal static LTDescr SetBounce(GameObject gameObject)
    {
        return LeanTween.scale(gameObject, new Vector3(1.3f, 1.3f, 1.3f), 0.15f)
                .setOnComplete(() =>
                {
                    LeanTween.scale(gameObject, Vector3.one, 0.15f);
                });
    }
}
