/*
 * Entering the trigger switches the biome manager to this biome, optionally without starting
 * music.
 */
using UnityEngine;

public class BiomeTrigger : MonoBehaviour
{
    [SerializeField] Biome biome;
    [SerializeField] bool dontTriggerMusic;

    void UpdateName()
    {
        gameObject.name = "Biome" + biome;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("On trigger enter biom " + biome.ToString() + "(Current = " + BiomeManager.Current.ToString() + ")");
        // Entering the trigger of the biome that is already current only logs.
        if (biome != BiomeManager.Current)
        {
            BiomeManager.Set(biome, dontTriggerMusic);
        }
    }
}
