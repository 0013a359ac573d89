/*
 * The "PoolExamples" scene: the pool example scripts with their pools and prefabs. The delegate
 * example wakes first, so that it is registered before the "Audio" pool is created.
 */
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Two pools are built, Particles and Audio; the particle spawner and the wait test name the
/// Particles pool, while the audio spawner sits on the same object as its own pool.
/// </summary>
public static class PoolExamplesScene
{
	public static void Create()
	{
		GameObject created = Build.Obj("OnCreatedDelegateExample");
		created.AddComponent<OnCreatedDelegateExample>();

		GameObject sparks = GameObject.CreatePrefab("Sparks");
		ParticleSystem particle = sparks.AddComponent<ParticleSystem>();
		particle.duration = 0.5f;
		sparks.AddComponent<OnSpawnedExample>();
		GameObject smoke = GameObject.CreatePrefab("Smoke");
		// Smoke carries a particle system on its root and a 4 second one on its Trail child; the
		// root's system is the prefab ParticleWaitTest gets, at a 0.25 second interval, while the
		// 0.5 second Sparks system goes to the simple spawner at one second.
		Build.Obj("Trail", smoke).AddComponent<ParticleSystem>().duration = 4f;
		ParticleSystem smokeParticle = smoke.AddComponent<ParticleSystem>();
		smoke.AddComponent<OnSpawnedExample>();

		GameObject particles = Build.Obj("Particles");
		SpawnPool pool = particles.AddComponent<SpawnPool>();
		pool.poolName = "Particles";
		pool.prefabs.Add(sparks.transform);
		pool.prefabs.Add(smoke.transform);

		ReallySimpleParticleSpawner spawner = Build.Obj("ReallySimpleParticleSpawner").AddComponent<ReallySimpleParticleSpawner>();
		spawner.poolName = "Particles";
		spawner.prefab = particle;
		spawner.spawnInterval = 1f;

		ParticleWaitTest wait = Build.Obj("ParticleWaitTest").AddComponent<ParticleWaitTest>();
		wait.particlesPoolName = "Particles";
		wait.particleSystemPrefab = smokeParticle;
		wait.spawnInterval = 0.25f;

		GameObject audio = Build.Obj("Audio");
		SpawnPool audioPool = audio.AddComponent<SpawnPool>();
		audioPool.poolName = "Audio";
		ReallySimpleAudioSpawner sounds = audio.AddComponent<ReallySimpleAudioSpawner>();
		sounds.prefab = Sound("Click", 0.5f);
		sounds.musicPrefab = Sound("Music", 4f);
		sounds.spawnInterval = 2f;
		// The audio pool's prefabs are the spawner's own click and music sources, 0.5 and 4
		// seconds long, added by their transforms after the spawner's fields are set.
		audioPool.prefabs.Add(sounds.prefab.transform);
		audioPool.prefabs.Add(sounds.musicPrefab.transform);

		Build.Activate(created, particles, spawner.gameObject, wait.gameObject, audio);
	}

	static AudioSource Sound(string name, float length)
	{
		AudioSource source = GameObject.CreatePrefab(name).AddComponent<AudioSource>();
		source.clip = new AudioClip(name, length);
		return source;
	}
}
