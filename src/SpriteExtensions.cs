using DG.Tweening;
using UnityEngine;

public static class SpriteExtensions
{
    /// <summary>
    /// Tweens the sprite colour's alpha to alpha over duration, with the sprite as the tween's
    /// target; a duration of 0 sets it at once.
    /// </summary>
    public static Tweener SetAlpha(this tk2dBaseSprite sprite, float alpha, float duration, TweenCallback onComplete = null)
    {
        if (duration <= 0f)
        {
            SetSpriteAlpha(sprite, alpha);
        }

        Tweener tween = DOTween.To(() => sprite.color.a, a => SetSpriteAlpha(sprite, a), alpha, duration).SetTarget(sprite);

        if (onComplete != null)
        {
            tween.OnComplete(onComplete);
        }

        return tween;
    }

    private static void SetSpriteAlpha(tk2dBaseSprite sprite, float alpha)
    {
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }
}
