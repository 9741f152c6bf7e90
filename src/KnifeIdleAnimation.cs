/*
 * Floats a knife up and down with a DOTween sequence kept on knife.sequence, so callers can kill
 * it. Each cycle waits 0.3 s, rises 0.3 units over 0.6 s, waits 0.3 s and falls back to startPos.y
 * over 1 s. OnComplete then restarts the cycle, until the knife's object is inactive.
 */
using UnityEngine;
using DG.Tweening;

public class KnifeIdleAnimation
{
    public static void PlayIdleAnimation(Knife knife, float delay = 0)
    {
        if (!knife.gameObject.activeSelf)
        {
            return;
        }
        PlayNormalAnimation(knife, delay);
    }

    static void PlayNormalAnimation(Knife knife, float delay = 0)
    {
        // 上下浮动
        knife.sequence = DOTween.Sequence();
        knife.sequence.AppendInterval(0.3f);
        knife.sequence.Append(knife.transform.DOMoveY(knife.startPos.y + 0.3f, 0.6F).SetEase(Ease.OutSine));
        knife.sequence.AppendInterval(0.3f);
        knife.sequence.Append(knife.transform.DOMoveY(knife.startPos.y, 1F).SetEase(Ease.OutSine).
            OnComplete(() => {
                KnifeIdleAnimation.PlayIdleAnimation(knife, 0);
            }));

        // The delay is prepended after the steps are built, so it runs before the first 0.3 s
        // wait.
        knife.sequence.PrependInterval(delay);
    }
}
