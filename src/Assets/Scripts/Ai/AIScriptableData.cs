/*
 * Serializable settings for a scripted action: a sequence of DOTween local moves, an optional
 * DOTweenAnimation, enemy animation data and an animator id, an optional shake on entry, and sound
 * and particle references. Most fields are private behind getters, while the ShakeIn fields are
 * public.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// One local move step: the target local position, its duration and its DOTween easing.
/// </summary>
[Serializable]
public class DoLocalMoveDataStru {
    public Vector2 localPos;
    public float duration;

    /// <summary>
    /// Defaults to InOutSine, so steps that never set an ease still get smooth in and out motion.
    /// </summary>
    public Ease ease = Ease.InOutSine;
}

[Serializable]
public class AIScriptableData {
    [SerializeField] DoLocalMoveDataStru[] localMove;
    [SerializeField] private DOTweenAnimation animation;
    [SerializeField] private bool travelingFocus;
    [SerializeField] private EnemyAnimData animationData;
    [SerializeField] private string animatorAnimId;

    /// <summary>
    /// The shake settings are public fields with no getters, read and written directly.
    /// </summary>
    [SerializeField] public bool ShakeIn;
    [SerializeField] public float ShakeInDuration;
    [SerializeField] public Vector3 ShakeInStrength;
    [SerializeField] public int ShakeInVibrato;

    [SerializeField] private string sound;
    [SerializeField] private string sound2;
    [SerializeField] private string particle;
    [SerializeField] private ParticleSystem particleLocal;
    [SerializeField] private ParticleSystem particleLocal2;
    public bool TravelingFocus { get { return travelingFocus; } }
    public DOTweenAnimation Animation { get { return animation; } }
    public EnemyAnimData EnemyAnimData { get { return animationData; } }
    public string AnimatorAnimId { get { return animatorAnimId; } }
    public string Particle { get { return particle; } }
    public ParticleSystem ParticleLocal { get { return particleLocal; } }
    public ParticleSystem ParticleLocal2 { get { return particleLocal2; } }
    public DoLocalMoveDataStru[] LocalMove { get { return localMove; } }
    public string Sound { get { return sound; } }
    public string Sound2 { get { return sound2; } }
}
