/*
 * Shows a skill's title and icon only while PlayerState.Skills marks that skill as owned; the
 * title is the first TMP_Text found under the object.
 */
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SkillView : MonoBehaviour
{
    public Skill Id => id;
    [SerializeField]
    private Skill id;
    private TMP_Text title;
    private Image icon;

    private void Awake()
    {
        icon = gameObject.GetComponentNamed<Image>("Icon", true);
        title = GetComponentInChildren<TMP_Text>(true);
    }

    public void UpdateView()
    {
        bool ownIt = PlayerState.Skills[Id];

        title.enabled = ownIt;
        icon.gameObject.SetActive(ownIt);
    }
}
