/*
 * UpdateView reads PlayerState.Skills on each call. It shows boost1 while the Boost skill is not
 * owned and boost2 once it is.
 */
using UnityEngine;

public class PlayerUpgradeView : MiniBehaviour {

    [SerializeField] private GameObject boost1;
    [SerializeField] private GameObject boost2;
    [SerializeField] private GameObject supershotCannon1;
    [SerializeField] private GameObject supershotCannon2;

    public void UpdateView() {
        boost1.SetActive(!PlayerState.Skills[Skill.Boost]);
        boost2.SetActive(PlayerState.Skills[Skill.Boost]);
    }
}
