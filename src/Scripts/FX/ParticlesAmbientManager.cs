/*
 * Selects ambient particles per biome. Each child system plays only if its name matches the
 * biome's string, and Junkyard's system stays off once FinalBossBeaten is set. Two named dungeon
 * systems play only for dungeon index 2 or 5.
 */
using UnityEngine;

public class ParticlesAmbientManager : MonoBehaviour {

	ParticleSystem[] particles;
	ParticleSystem dungeon5;
	ParticleSystem dungeon2;

	public static ParticlesAmbientManager Instance { get; private set; }

	public ParticleSystem Dungeon5EarthQuake { get; private set; }

	void Awake() {
		dungeon2 = gameObject.GetComponentNamed<ParticleSystem>("Dungeon2");
		dungeon5 = gameObject.GetComponentNamed<ParticleSystem>("Dungeon5");
		Dungeon5EarthQuake = gameObject.GetComponentNamed<ParticleSystem>("Dungeon5EarthQuake");

		// This array includes the named dungeon systems as well, so the loop in Set may stop them
		// before the dungeon checks play them again.
		particles = GetComponentsInChildren<ParticleSystem>();

		Instance = this;
	}

	public void Set(Biome biome) {
		foreach (var particle in particles) {
			if (particle.name == biome.Str()) {
				if (biome == Biome.Junkyard && WorldState.Get("FinalBossBeaten")) {
					particle.Stop();
					continue;
				}

				particle.Play();
			} else {
				particle.Stop();
			}
		}

		//dungeon particles
		if (LocationManager.DungeonIndex == 2) dungeon2.Play();
		else dungeon2.Stop();
		if (LocationManager.DungeonIndex == 5) dungeon5.Play();
		else dungeon5.Stop();
	}
}
