/*
 * Runs UI image tweens as coroutines on the most recently awakened EffectsHelper, easing an
 * image's anchored position or alpha with SmoothDamp after each frame. BreakEffect stops a tween
 * through the Coroutine handle that the start call returned. Awake must run before any tween
 * starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EffectsHelper : MonoBehaviour
{
    private static EffectsHelper instance;
    private void Awake()
    {
        instance = this;
    }
    public static Coroutine Move(Image img, Vector3 target, float time)
    {
        try
        {
            // If starting fails, for example before Awake has set the instance, the caller gets
            // null, which BreakEffect ignores.
            return instance.StartCoroutine(SmoothMovement(img, target, time));
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    public static Coroutine SetTransparent(Image img, float start, float target, float time)
    {
        return instance.StartCoroutine(SmoothChange(img, start, target, time));
    }

    private static IEnumerator SmoothMovement(Image img, Vector3 target, float time)
    {
        Vector3 velocity = Vector3.zero;
        if (img != null)
        {
            // Stops once within 0.05 units of the target in the x-y plane; the target's z is
            // ignored.
            while (Vector2.Distance(img.rectTransform.anchoredPosition, target) > 0.05f)
            {
                img.rectTransform.anchoredPosition = Vector3.SmoothDamp(img.rectTransform.anchoredPosition,
                                                                                    target, ref velocity, time);
                yield return new WaitForEndOfFrame();
            }
        }
    }

    public static IEnumerator SmoothChange(Image img, float start, float target, float time)
    {
        img.color = new Color(img.color.r, img.color.g, img.color.b, start);

        float velocity = 0;
        while (!Mathf.Approximately(img.color.a, target))
        {
            yield return new WaitForEndOfFrame();
            // использовал Color так как нельзя менять только альфа-канал напрямую
            Color c = img.color;
            c.a = Mathf.SmoothDamp(c.a, target, ref velocity, time);
            img.color = c;
        }
    }

    public static void BreakEffect(Coroutine cor)
    {
        if(cor != null)
            instance.StopCoroutine(cor);
    }
}
