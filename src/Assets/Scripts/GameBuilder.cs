/*
 * A settings asset, created from the asset menu, that stores build settings and a generation flag;
 * only the build settings can be read from code.
 */
using TMPro;
using UnityEngine;

[CreateAssetMenu(fileName = "GameBuilder")]
public class GameBuilder : ScriptableObject
{
    public const string ScenePath = "Assets/- Scenes/";

    [SerializeField]
    private BuildSettings buildSettings = default;

    [SerializeField]
    private bool generateAutoFxAndSortTree = default;

    public BuildSettings BuildSettings
    {
        get
        {
            return buildSettings;
        }
    }
}
