/*
 * Exposes the child "Icon" image, which StatsView enables to mark a reached level.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsCrystal : MonoBehaviour
{
    public Image Crystal { get; private set; }

    private void Awake()
    {
        Crystal = gameObject.GetComponentNamed<Image>("Icon", true);
    }
}
