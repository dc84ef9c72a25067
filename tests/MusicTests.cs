using System.Collections.Generic;
using System.Linq;
using CalviNor;
using DalriTra;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameRun;

public class MusicTests
{
	/// <summary>
	/// A start past the tutorial (the second one): the music player imports the default songs and plays the first one on
	/// its own. The one-time happy dance popup comes first; the user closes it.
	/// </summary>
	static GameRun SecondStart()
	{
		string folder;
		using (var first = GameRun.Started())
			folder = first.SaveFolder;
		var run = new GameRun(folder);
		run.Run(8);
		PopupManager.Instance.activePopup.CloseThisPopup();
		run.Run(1);
		return run;
	}

	/// <summary>The music button, then the song cell of that row.</summary>
	static MusicPlayerViewCell OpenPlayerAt(GameRun run, int row)
	{
		TopPanelController.Instance.ClickEventForPopUp(4);
		run.Run(1);
		return (MusicPlayerViewCell)MusicPlayerPopUp.instance.GetLibraryCell(row);
	}

	/// <summary>A touch on the planet after each gap (seconds).</summary>
	static void TapAfter(GameRun run, params float[] gaps)
	{
		ScrollInput input = Find<ScrollInput>();
		foreach (float gap in gaps)
		{
			run.Run(gap);
			input.OnPointerDown(new PointerEventData());
			input.OnPointerUp(new PointerEventData { pressPosition = new Vector2(500, 300) });
		}
	}

	// J24: the music player's rows show each song's length (milliseconds in the data); each tab keeps the popup open with
	// its own list.
	[Fact]
	public void TheMusicPlayerShowsEachSongsLengthAndEachTabItsOwnList()
	{
		using var run = SecondStart();
		MusicPlayerViewCell cell = OpenPlayerAt(run, 0);
		Assert.Equal("2:20", cell.txtTime.text);
		Assert.Equal("2:00", ((MusicPlayerViewCell)MusicPlayerPopUp.instance.GetLibraryCell(1)).txtTime.text);

		run.Play("MusicPlayerPopUp.SetCategory hotTracks", "wait 1");
		Assert.True(MusicPlayerPopUp.instance.gameObject.activeInHierarchy);
		Assert.True(GameObject.Find("OurLikesList") != null && GameObject.Find("LibraryList") == null);
		run.Play("MusicPlayerPopUp.SetCategory library", "wait 1");
		Assert.True(GameObject.Find("LibraryList") != null && GameObject.Find("OurLikesList") == null);
		Assert.Empty(run.Exceptions);
	}

	// J24, J5: a song picked in the music player plays; taps with the beat build the combo, a tap off the beat misses,
	// and the song's best combo is kept for the next start.
	[Fact]
	public void APickedSongPlaysTapsInTimeBuildTheComboAnOffBeatTapMissesAndTheBestIsKept()
	{
		string folder;
		using (var run = SecondStart())
		{
			folder = run.SaveFolder;
			MusicPlayerNew music = MusicPlayerNew.Instance;
			Assert.Equal(0, music.SongIndex);
			MusicPlayerViewCell cell = OpenPlayerAt(run, 1);
			Assert.Equal("Orbit Lullaby", ((MusicPlayerViewCell)MusicPlayerPopUp.instance.GetLibraryCell(0)).txtTitle.text);
			Assert.Equal(new[] { "Deep Core March", "Deep Core Band", "G" },
				new[] { cell.txtTitle.text, cell.txtArtist.text, cell.txtKey.text });
			cell.SelectSong();
			run.Run(1);
			Assert.False(MusicPlayerPopUp.instance.gameObject.activeInHierarchy);
			Assert.Equal(1, music.SongIndex);
			Assert.True(music.audioIsPlaying());
			Assert.InRange(music.getAudioTime(), 900, 1100);

			// The first tap marks the time, the second gives the beat (0.5 s); then each tap within a quarter beat of it
			// adds one (this one 1.2 beats on).
			TapWithBeat beat = TapWithBeat.instance;
			TapAfter(run, 0, 0.5f, 0.5f, 0.6f, 0.5f, 0.5f);
			Assert.Equal(4, beat.Combo);
			Assert.Equal("4", Field<Text>(beat, "comboText").text);
			// The bonus shown is the one before this tap's: 3^0.5, rounded.
			Assert.Equal("2", Field<Text>(beat, "bonusText").text);
			Assert.Equal(2, DataCenter.Instance.GetIncreaseByTap(), 6);

			// 1.5 beats on: a miss, shown with the miss rank.
			TapAfter(run, 0.75f);
			Assert.Equal(0, beat.Combo);
			Assert.Equal(1, DataCenter.Instance.GetIncreaseByTap());
			Image[] ranks = Field<Transform>(beat, "uiCanvas").GetComponentsInChildren<Image>();
			Assert.Same(Field<Sprite[]>(beat, "imageRanks")[2], ranks[ranks.Length - 1].sprite);
			// The best of all songs stays the first tutorial's drill's, 5.
			Assert.Equal(5, GameSave.MaxCombo);
			string best;
			Assert.True(FileManager.ReadTextFile("default_song_Deep Core March_TWBF", out best));
			Assert.Equal("4,0.5", best);

			// Pressing the playing song stops it.
			OpenPlayerAt(run, 1).SelectSong();
			run.Run(1);
			Assert.Equal(-1, music.SongIndex);
			Assert.False(music.audioIsPlaying());
			Assert.Empty(run.Exceptions);
		}

		// The next start: a lower combo on the same song leaves its best as it was.
		using (var run = new GameRun(folder))
		{
			run.Run(8);
			OpenPlayerAt(run, 1).SelectSong();
			TapAfter(run, 1, 0.5f, 0.5f, 0.5f);
			Assert.Equal(2, TapWithBeat.instance.Combo);
			// 4 beats on: a miss.
			TapAfter(run, 2);
			Assert.Equal(0, TapWithBeat.instance.Combo);
			Assert.Equal(5, GameSave.MaxCombo);
			string best;
			Assert.True(FileManager.ReadTextFile("default_song_Deep Core March_TWBF", out best));
			Assert.Equal("4,0.5", best);
			Assert.Empty(run.Exceptions);
		}
	}

	// A song whose chords were saved shows them on the base building, and the next level's base building, raised while it
	// plays (as the 12th miner does), shows them too.
	[Fact]
	public void ASongsChordsShowOnTheBaseBuildingAndOnTheOneRaisedWhileItPlays()
	{
		using var run = SecondStart();
		ChordFileManager.WriteChordFile("default_song_Deep Core March_chord",
			new List<Chord> { new Chord(1, "C:maj", 0, 2), new Chord(1, "G:min", 2, 60), new Chord(1, "C:maj", 60, 120) });
		OpenPlayerAt(run, 1).SelectSong();
		run.Run(3);
		Assert.True(BaseBuilding.Instance.baseChord.activeSelf);
		Assert.Equal("GN", BaseBuilding.Instance.chordText.text);

		PlanetController.Instance.UpgradeBaseBuilding(1);
		run.Run(1);
		Assert.True(BaseBuilding.Instance.baseChord.activeSelf);
		Assert.Empty(run.Exceptions);
	}

	// At a combo of 60 the fireworks take the next palette's colour.
	[Fact]
	public void AComboOfSixtyShootsFireworksOfTheSecondPalette()
	{
		using var run = SecondStart();
		TapAfter(run, Enumerable.Repeat(0.5f, 62).ToArray());
		Assert.Equal(60, TapWithBeat.instance.Combo);
		Firework firework = Field<List<Firework>>(FireworkController.Instance, "fireworkSystem")[0];
		Assert.Equal((Color)new Color32(30, 255, 248, 255), Field<ParticleSystem>(firework, "firework").startColor);
		// A miss ends the combo (TapWithBeat stays on the song-stop event after its scene, so a later run would save it).
		TapAfter(run, 2);
		Assert.Empty(run.Exceptions);
	}

	// A song ends after its length and the next one follows; the info bar of the idle screen names it.
	[Fact]
	public void ASongEndsAfterItsLengthAndTheNextOneFollows()
	{
		using var run = SecondStart();
		MusicPlayerNew music = MusicPlayerNew.Instance;
		AudioSource source = music.GetComponent<AudioSource>();
		Assert.Same(music.DefaultSongs[0], source.clip);
		Assert.Equal(140, source.clip.length);

		run.Run(139 - source.time);
		Assert.Equal(0, music.SongIndex);
		Assert.True(source.isPlaying);
		run.Run(1.5f);
		Assert.Equal(1, music.SongIndex);
		Assert.Same(music.DefaultSongs[1], source.clip);
		Assert.True(source.isPlaying);
		Assert.InRange(source.time, 0.4f, 0.6f);
		Text bar = InformationBarController.Instance.GetComponentInChildren<Localize>().GetComponent<Text>();
		Assert.Equal("Deep Core Band - Deep Core March", bar.text);
		Assert.Empty(run.Exceptions);
	}
}
