/*
 * Wobbles an enemy's scale. Each axis jumps to a distorted value and tweens back to its current
 * scale, and the Y axis starts after an extra offset.
 */
using DG.Tweening;
using UnityEngine;

public static class FxEnemyAnimation {

        public static void DOAnim(Enemy enemy, EnemyAnimData data) {
                float durationY = data.WobbleDuration;
                float ratioY = data.WobbleRatio;
                // The two starting scales sum to 2. A WobbleRatio of 1.2 starts X at 1.2 and Y at
                // 0.8. A zero duration skips the wobble entirely.
                float ratioX = 2 - data.WobbleRatio;

                if (data.WobbleDuration != 0) {
                        enemy.Tweenable.DOScaleX(ratioY, durationY).From().SetEase(data.WobbleEase).SetDelay(data.WobbleDelay);
                        enemy.Tweenable.DOScaleY(ratioX, durationY).From().SetEase(data.WobbleEase).SetDelay(data.WobbleDelay + data.WobbleYOffset);
                }
        }

}
