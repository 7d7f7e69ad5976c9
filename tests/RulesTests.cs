/*
 * Tests the game's parts one at a time: the high score rules, the hashed preference store, track
 * speed and layouts, the object pool, file saving and the ad order. Fresh gives every test class
 * the same starting state: no objects, a new save folder and a fixed random seed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep static state, as Unity does: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts with no objects, its own empty save folder and repeatable numbers.</summary>
public abstract class Fresh {
	/// <summary>
	/// xUnit builds a new instance for each test, so this reset runs before every test in a derived
	/// class.
	/// </summary>
	protected Fresh() {
		Engine.Clear();
		// A new GUID folder, formatted "N" as 32 hex digits without hyphens, keeps each test's
		// saved files apart.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ball-runner-tests", Guid.NewGuid().ToString("N"));
		// A fixed seed makes the track layouts and coin placement repeat on every run.
		UnityEngine.Random.seed = 1;
	}
}

public class RulesTests : Fresh {
	[Fact]
	public void ScoreManagerKeepsAHighOnlyWhenBeatenAndThenClearsItsSubmittedFlag() {
		Assert.True(ScoreManager.SetHighCoins(5));
		ScoreManager.SetHighCoinsSubmitted(true);
		// A score equal to the high is not a new high, and the submitted flag stays set.
		Assert.False(ScoreManager.SetHighCoins(5));
		Assert.False(ScoreManager.SetHighCoins(3));
		Assert.Equal(5, ScoreManager.GetHighCoins());
		Assert.True(ScoreManager.IsHighCoinsSubmitted());
		Assert.True(ScoreManager.SetHighCoins(6));
		// Beating the high clears the submitted flag, so the new high is submitted again.
		Assert.False(ScoreManager.IsHighCoinsSubmitted());

		Assert.True(ScoreManager.SetHighDistance(40));
		ScoreManager.SetHighDistanceSubmitted(true);
		Assert.False(ScoreManager.SetHighDistance(40));
		Assert.True(ScoreManager.SetHighDistance(41));
		Assert.Equal(41, ScoreManager.GetHighDistance());
		Assert.False(ScoreManager.IsHighDistanceSubmitted());
	}

	[Fact]
	public void ObfuscatedPrefsReadsBackEachTypeGivesDefaultsAndEmptiesATamperedString() {
		DateTime date = new DateTime(2020, 2, 29, 12, 30, 0);
		ObfuscatedPrefs.SetInt("int", -7);
		ObfuscatedPrefs.SetFloat("float", 2.5f);
		// (1L << 40) + 3 is 1099511627779, which needs more than 32 bits, so the high bits have to
		// survive the round trip.
		ObfuscatedPrefs.SetLong("long", (1L << 40) + 3);
		// 4000000000 is above int.MaxValue, so the uint has to come back without sign loss.
		ObfuscatedPrefs.SetUInt("uint", 4000000000);
		ObfuscatedPrefs.SetBool("bool", true);
		ObfuscatedPrefs.SetString("string", "hello");
		ObfuscatedPrefs.SetDateTime("date", date);

		Assert.Equal(-7, ObfuscatedPrefs.GetInt("int"));
		// The raw value under the hashed key is not the plain -7.
		Assert.NotEqual(-7, PlayerPrefs.GetInt(GRHash.GetHash("int")));
		Assert.Equal(2.5f, ObfuscatedPrefs.GetFloat("float"));
		Assert.Equal((1L << 40) + 3, ObfuscatedPrefs.GetLong("long"));
		Assert.Equal(4000000000, ObfuscatedPrefs.GetUInt("uint"));
		Assert.True(ObfuscatedPrefs.GetBool("bool"));
		Assert.Equal("hello", ObfuscatedPrefs.GetString("string", "none"));
		Assert.Equal(date, ObfuscatedPrefs.GetDateTime("date", DateTime.MinValue));

		Assert.Equal(9, ObfuscatedPrefs.GetInt("missing", 9));
		Assert.Equal(1.5f, ObfuscatedPrefs.GetFloat("missing", 1.5f));
		Assert.Equal("none", ObfuscatedPrefs.GetString("missing", "none"));
		Assert.Equal(date, ObfuscatedPrefs.GetDateTime("missing", date));
		ObfuscatedPrefs.DeleteKey("int");
		Assert.Equal(9, ObfuscatedPrefs.GetInt("int", 9));

		PlayerPrefs.SetString(GRHash.GetHash("string"), "cheat");
		// A plain string written straight under the hashed key reads back as "", not as the "none"
		// default.
		Assert.Equal("", ObfuscatedPrefs.GetString("string", "none"));
	}

	[Fact]
	public void TrackProgressionLoadsEveryShippedTierAndSpeedsUpFrom5To7Over30Seconds() {
		TrackProgression progression = new TrackProgression();
		progression.LoadLevels();
		progression.ResetProgression();
		Assert.Equal(-5f, progression.GetStartSpeed());
		HashSet<int> spikesPerLayout = new HashSet<int>();
		for(int frame = 1; frame <= 2000; frame++) {
			float speed = progression.GetIncrementedSpeed();
			// The speed goes from -5 to -6 in 750 calls, so it rises by 1/750 each call.
			if(frame == 750) Assert.Equal(-6f, speed, 3);
			int[] layout = progression.GetLevel();
			Assert.Equal(24, layout.Length);
			// Each group of three cells in the 24 must contain a 0, so every row has an open cell.
			for(int row = 0; row < layout.Length; row += 3) Assert.Contains(0, layout.Skip(row).Take(3));
			spikesPerLayout.Add(layout.Count(cell => cell == 1));
		}
		// At that rate the speed would reach -7 by call 1500, and after 2001 calls it is still -7,
		// so the speed stops there.
		Assert.Equal(-7f, progression.GetIncrementedSpeed(), 3);
		// Easy, mid, hard and insane layouts carry 1 or 2, 3, 6 and 10 spikes.
		Assert.Equal(new[] { 1, 2, 3, 6, 10 }, spikesPerLayout.OrderBy(n => n));
	}

	[Fact]
	public void ObjectRecyclerHandsOutEachCopyOnceThenNullUntilOneIsFreed() {
		GameObject prefab = new GameObject("prefab");
		prefab.SetActive(false);
		ObjectRecycler recycler = new ObjectRecycler(prefab, 2);
		GameObject first = recycler.nextFree;
		GameObject second = recycler.nextFree;
		Assert.NotSame(first, second);
		Assert.NotSame(prefab, first);
		// A pool of 2 gives out two separate copies, never the prefab itself, and then returns
		// null.
		Assert.Null(recycler.nextFree);

		first.SetActive(true);
		recycler.freeObject(first);
		// Freeing an object deactivates it, and that is what makes it available again.
		Assert.False(first.activeSelf);
		Assert.Same(first, recycler.nextFree);
		Assert.Null(recycler.nextFree);
	}

	[Fact]
	public void FileHelperSavesLoadsAndDeletesInThePersistentFolder() {
		FileHelper file = new FileHelper("save.txt");
		Assert.Null(file.Load());
		file.Save("a longer first text");
		// The second, shorter save replaces the whole file, with nothing left over from the longer
		// first text.
		file.Save("second");
		Assert.Equal("second", File.ReadAllText(Path.Combine(Application.persistentDataPath, "save.txt")));
		Assert.Equal("second", file.Load());
		file.Delete();
		Assert.Null(file.Load());
	}

	[Fact]
	public void AdManagerShowsChartboostOnceAfterAFlurryFailureThenFlurry() {
		new GameObject("ads").AddComponent<AdManager>();
		// One engine step lets the manager run its start-up before the ads are requested.
		Engine.Step();
		AdManager.DisplayFullscreenAd();
		AdManager.DisplayFullscreenAd();
		Assert.Equal(new[] { "chartboost: show interstitial MainMenu", "flurry: display ad for RedBallRun Google" },
			Engine.reports.Where(line => line.Contains(" show") || line.Contains(" display")));
	}
}
