/*
 * Switches the scene's lighting per biome. Awake gathers light-group transforms by name prefix and
 * maps every biome onto one group, with several biomes sharing a group. UpdateIntensity hides
 * every group and shows the requested one. It then tweens the Light2D on this object to the
 * biome's configured global intensity.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class LightManager : MonoBehaviour {

	Light2D globalLight;

	List<Transform> Overworld;
	List<Transform> Cave;
	List<Transform> Dungeon;
	List<Transform> Tower;
	List<Transform> Temple;
	List<Transform> Primordial;
	List<Transform> Abyss;
	List<Transform> Snow;
	List<Transform> Arena;

	public static LightManager Instance { get; private set; }

	/// <summary>
	/// The lists are shared by reference, so the Overworld and Cave lists sit under many keys.
	/// </summary>
	Dictionary<Biome, List<Transform>> LightSetupByBiome = new();

	/// <summary>
	/// This tween id lets a new intensity change kill one still running.
	/// </summary>
	const string TweenGlobalLightIntensity = "TweenGlobalLightIntensity";

	void Awake() {
		// The last instance to run Awake becomes the static accessor.
		Instance = this;

		Abyss = gameObject.GetComponentsNameStartWith<Transform>("Abyss");
		Cave = gameObject.GetComponentsNameStartWith<Transform>("Cave");
		Temple = gameObject.GetComponentsNameStartWith<Transform>("Temple");
		Tower = gameObject.GetComponentsNameStartWith<Transform>("Tower");
		Dungeon = gameObject.GetComponentsNameStartWith<Transform>("Dungeon");
		Primordial = gameObject.GetComponentsNameStartWith<Transform>("Primordial");
		Overworld = gameObject.GetComponentsNameStartWith<Transform>("Overworld");
		Snow = gameObject.GetComponentsNameStartWith<Transform>("Snow");
		Arena = gameObject.GetComponentsNameStartWith<Transform>("Arena");

		globalLight = GetComponent<Light2D>();

		//dict init
		LightSetupByBiome.Add(Biome.Abyss, Abyss);
		
		LightSetupByBiome.Add(Biome.DeadVillage, Overworld);
		LightSetupByBiome.Add(Biome.Overworld, Overworld);
		LightSetupByBiome.Add(Biome.Town, Overworld);
		LightSetupByBiome.Add(Biome.Forest, Overworld);
		LightSetupByBiome.Add(Biome.Desert, Overworld);
		LightSetupByBiome.Add(Biome.Swamp, Overworld);
		LightSetupByBiome.Add(Biome.SunkenCity, Overworld);
		LightSetupByBiome.Add(Biome.Junkyard, Overworld);
		LightSetupByBiome.Add(Biome.Cemetery, Overworld);

		LightSetupByBiome.Add(Biome.Snow, Snow);

		LightSetupByBiome.Add(Biome.Cave, Cave);
		LightSetupByBiome.Add(Biome.TownCave, Cave);
		LightSetupByBiome.Add(Biome.SwampCave, Cave);
		LightSetupByBiome.Add(Biome.Shop, Cave);
		LightSetupByBiome.Add(Biome.Sanctuary, Cave);
		LightSetupByBiome.Add(Biome.Sewer, Cave);
		LightSetupByBiome.Add(Biome.JunkyardCave, Cave);
		LightSetupByBiome.Add(Biome.BeachCave, Cave);

		LightSetupByBiome.Add(Biome.Dungeon, Dungeon);
		LightSetupByBiome.Add(Biome.Void, Dungeon);

		LightSetupByBiome.Add(Biome.Temple, Temple);

		LightSetupByBiome.Add(Biome.Tower, Tower);

		LightSetupByBiome.Add(Biome.Primordial, Primordial);
		LightSetupByBiome.Add(Biome.TowerSpirit, Primordial);

		LightSetupByBiome.Add(Biome.Arena, Arena);
	}

	public void UpdateIntensity(Biome biome, float duration) {
		// Deactivating everything first leaves only the chosen biome's group active. Shared lists
		// are just deactivated once per key.
		foreach (var lightSetup in LightSetupByBiome) {
			foreach (var raySet in lightSetup.Value) {
				raySet.gameObject.SetActive(false);
			}
		}

		// The indexer throws KeyNotFoundException for any biome not registered in Awake.
		foreach (var rayset in LightSetupByBiome[biome]) {
			rayset.gameObject.SetActive(true);
		}

		// Killing by id stops an earlier intensity tween, so two tweens never write the value at
		// once.
		DOTween.Kill(TweenGlobalLightIntensity);
		// SetUpdate(true) makes the tween ignore Time.timeScale, so it still runs while time is
		// paused or scaled.
		DOTween
			.To(() => globalLight.intensity, x => globalLight.intensity = x, FxData.GetBiomeData(biome).GlobalLight, duration)
			.SetUpdate(true)
			.SetId(TweenGlobalLightIntensity);
	}
}
