/*
 * The pool example scripts, played through the host's PoolExamples scene: the
 * "Particles" pool (Sparks every second, Smoke cycled by ParticleWaitTest) and the "Audio" pool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the PoolExamples scene, advances it with timed "wait" commands through Run or Logged, and
/// then checks which pooled objects are active, where they are, their audio state and the log lines
/// they produce. Each test calls Start first, and the later Find, Run and Logged calls act on that
/// scene. Objects are looked up by their pooled names, such as "Sparks001", and a check that the
/// "002" name is null shows the pool reused one instance.
/// </summary>
public class PoolTests : GameTest
{
	/// <summary>
	/// These templates are filled with the instance name through string.Format and compared with
	/// whole log lines.
	/// </summary>
	const string Spawned = "OnSpawnedExample | OnSpawned running for '{0}' in pool 'Particles'.";
	const string Despawned = "OnSpawnedExample | OnDespawned unning for '{0}' in pool 'Particles'.";

	[Fact]
	public void ParticleSpawner_SpawnsAPooledSystemEverySpawnInterval()
	{
		Start("PoolExamples");
		Transform sparks = Find("Sparks001").transform;
		Assert.Same(Find("Particles").transform, sparks.parent);
		Find("ReallySimpleParticleSpawner").transform.position = new Vector3(2f, 0f, 0f);
		// This 0.2 second offset makes each pair of checks fall between spawn times rather than on
		// them.
		Run("wait 0.2");
		for (int i = 0; i < 3; i++)
		{
			Run("wait 0.5");
			Assert.False(sparks.gameObject.activeSelf);
			Run("wait 0.5");
			Assert.True(sparks.gameObject.activeSelf);
			// The respawned instance takes the spawner's moved position of (2, 0, 0).
			Assert.Equal(new Vector3(2f, 0f, 0f), sparks.position);
		}
		Assert.Null(Find("Sparks002"));
	}

	[Fact]
	public void AudioSpawner_PlaysClicksAtRandomPitchAndTheMusicSequence()
	{
		Start("PoolExamples");
		AudioSource music = Find("Music001").GetComponent<AudioSource>();
		AudioSource click = Find("Click001").GetComponent<AudioSource>();
		List<float> pitches = new List<float>();
		// The cumulative times are 1, 2.5, 3.5, 5.5, 6.5 and 8.5 seconds, and music is expected to
		// be playing after the waits at even indexes.
		string[] waits = { "wait 1", "wait 1.5", "wait 1", "wait 2", "wait 1", "wait 2" };
		for (int i = 0; i < waits.Length; i++)
		{
			Run(waits[i]);
			Assert.Equal(i % 2 == 0, music.isPlaying);
			pitches.Add(click.pitch);
			if (i == 1)
			{
				Assert.False(music.gameObject.activeSelf);
			}
		}
		Assert.All(pitches, pitch => Assert.InRange(pitch, 0.7f, 1.4f));
		// The six pitch samples must contain exactly five distinct values.
		Assert.Equal(5, pitches.Distinct().Count());
		Assert.Null(Find("Music002"));
		Assert.Null(Find("Click002"));
	}

	[Fact]
	public void ParticleWaitTest_CyclesThePrefabThroughThePool()
	{
		Start("PoolExamples");
		Run("wait 0.5");
		Assert.True(Active("Smoke001"));
		// At cumulative times of 0.5, 4.5, 6.5, 8.1 and 8.4 seconds, Smoke001 goes active,
		// inactive, active, active, then inactive while Smoke002 becomes active.
		Run("wait 4");
		Assert.False(Active("Smoke001"));
		Run("wait 2");
		Assert.True(Active("Smoke001"));
		Run("wait 1.6");
		Assert.True(Active("Smoke001"));
		Run("wait 0.3");
		Assert.False(Active("Smoke001"));
		Assert.True(Active("Smoke002"));
	}

	[Fact]
	public void OnCreatedDelegate_LogsWhenTheAudioPoolIsCreated()
	{
		string[] log = Logged(() => Start("PoolExamples")).Split(Environment.NewLine);
		// Only lines starting with "Delegate" are compared, so exactly one such line, for the
		// Audio pool, is expected.
		Assert.Equal(new[] { "Delegate ran for pool Audio" }, log.Where(line => line.StartsWith("Delegate")));
	}

	[Fact]
	public void OnSpawnedExample_LogsEachSpawnAndDespawn()
	{
		Start("PoolExamples");
		string[] log = Logged("wait 1.2").Split(Environment.NewLine);
		Assert.Contains(string.Format(Spawned, "Smoke001"), log);
		// Within 1.2 seconds, Sparks001 must log a despawn followed by a spawn, and no other line
		// may mention Sparks.
		Assert.Equal(new[] { string.Format(Despawned, "Sparks001"), string.Format(Spawned, "Sparks001") }, log.Where(line => line.Contains("Sparks")));
	}
}
