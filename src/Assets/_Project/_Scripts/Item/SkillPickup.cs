/*
 * Pickup that grants one Skill. When the game state loads, the pickup hides and silences its
 * ambient loop if the skill is already owned. Collect records the skill in PlayerState and the
 * object's name in WorldState, then refreshes the player's stats. EndCollect flashes the screen,
 * broadcasts SkillAquired and, except for Hover and Boost, shows a prompt after one second.
 */
using UnityEngine;
using DG.Tweening;

public class SkillPickup : Pickup
{
    [SerializeField] private Skill skillId;
    public Skill SkillId => skillId;

    public delegate void SkillAquisition(Skill skillId);
    public static event SkillAquisition SkillAquired;

    private SoundLoopPlayer ambient;

    protected override void Awake()
    {
        base.Awake();
        ambient = GetComponent<SoundLoopPlayer>();
    }

    protected override void OnGameStateLoaded()
    {
        Restore();

        if (!PlayerState.Skills[skillId]) ambient.Play();
        else ambient.Stop();

        gameObject.SetActive(!PlayerState.Skills[skillId]);
    }

    public override void Collect()
    {
        base.Collect();
        PlayerState.SetSkill(skillId, true);
        WorldState.Set(name, true);

        Player.Instance.UpdateStats();
    }

    protected override void EndCollect()
    {
        base.EndCollect();

        ambient.Stop();
        Fx.ScreenWhite(0, .5f, Ease.Linear);

        // PlayerControl listens to this event to recompute its boost hold threshold.
        SkillAquired?.Invoke(skillId);

        if (skillId != Skill.Hover && skillId != Skill.Boost)
            Player.Instance.InputPrompt.PopIn((skillId).Str(), "", 0.7f).SetDelay(1f);
    }

    private void updateName() => gameObject.name = "Skill" + skillId.Str();
}
