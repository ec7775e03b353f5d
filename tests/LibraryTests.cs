using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cynora.Behaviours;
using Cynora.Exceptions;
using Cynora.Geometry;
using Cynora.GUI.nGUI;
using Cynora.Persistence;
using Cynora.ProjectZ;
using Cynora.Types;
using Cynora.Types.Generic;
using Cynora.Utils;
using UnityEngine;
using Xunit;

public class LibraryTests : IDisposable {
	public LibraryTests() {
		Host.Reset();
		PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
	}

	public void Dispose() {
		Host.Reset();
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		Messenger.Cleanup();
	}

	[Fact]
	public void RangesWorkInEitherDirection() {
		IntRange down = new IntRange(10, 0);
		Assert.True(down.IsInRange(5));
		Assert.False(down.IsInRange(11));
		Assert.Equal(3, new IntRange(0, 10).Lerp(0.26f));
		Assert.Equal(0.25f, new IntRange(0, 8).InverseLerp(2));
		for (int i = 0; i < 20; i++) {
			int value = new IntRange(1, 3).Random();
			Assert.InRange(value, 1, 3);
		}

		FloatRange floats = new FloatRange(2f, -2f);
		Assert.True(floats.IsInRange(-1.5f));
		Assert.False(FloatRange.IsInRange(-2f, 2f, 2.5f));
		Assert.Equal(1f, new FloatRange(0f, 4f).Lerp(0.25f));
		Assert.Equal(0.5f, new FloatRange(0f, 4f).InverseLerp(2f));
		Assert.InRange(new FloatRange(1f, 2f).Random(), 1f, 2f);
	}

	[Fact]
	public void BackedValuesCompareOnlyWithTheirOwnKind() {
		Assert.True(new IntBackedValue(5).CompareTo(new IntBackedValue(3)) > 0);
		Assert.Equal(0, new FloatBackedValue(1.5f).CompareTo(new FloatBackedValue(1.5f)));
		Assert.True(new FloatBackedValue(1.2f).CompareTo(new FloatBackedValue(1.5f)) <= 0);
		Assert.True(new FloatBackedValue(1.6f).CompareTo(new FloatBackedValue(1.5f)) > 0);
		Assert.Throws<InvalidOperationException>(() => new IntBackedValue(1).CompareTo(new FloatBackedValue(1f)));
		Assert.Throws<InvalidOperationException>(() => new FloatBackedValue(1f).CompareTo(new IntBackedValue(1)));
	}

	[Fact]
	public void RangedTypeKeepsCurrentWithinItsLimits() {
		RangedType<int> pins = new RangedType<int>(1, 5);
		Assert.Equal(1, pins.Current);
		pins.Current += 10;
		Assert.Equal(5, pins.Current);
		pins.Current = -3;
		Assert.Equal(1, pins.Current);

		RangedType<float> stability = RangedType<float>.ExtractFromHashtable(new Hashtable { { "min", 20 } }, 0f, 100f);
		Assert.Equal(20f, stability.Current);
		Assert.Equal(100f, stability.Maximum);
		RangedType<int> power = RangedType<int>.ExtractFromHashtable(new Hashtable { { "max", 40 } }, 0, 0);
		Assert.Equal(40, power.Maximum);
		Assert.Equal(0, power.Current);

		Assert.Throws<TypeArgumentException>(() => new RangedType<object>(new object(), new object()));
	}

	[Fact]
	public void CuboidContainsPointsOnAndInsideItsFaces() {
		Cuboid box = new Cuboid(new Vector3(0f, 0f, 0f), 2f, 4f, 6f);
		Assert.True(box.Contains(new Vector3(1f, 3f, 2f)));
		Assert.True(box.Contains(new Vector3(-0.5f, 0f, 0f)));
		Assert.False(box.Contains(new Vector3(1.5f, 0f, 0f)));
		Assert.False(box.Contains(new Vector3(0f, 0f, 2.5f)));
	}

	private class AppVersion : AbstractVersionCode<AppVersion> {
		public AppVersion(string code) : base(code) {
		}
	}

	[Fact]
	public void VersionCodesParseOrderAndPrint() {
		Assert.Equal("1.2.3", new AppVersion("1.2.3").ToString());
		Assert.Equal("1.2.0", new AppVersion("1.2").ToString());
		Assert.Equal("4.0.0", new AppVersion("4").ToString());
		Assert.True(new AppVersion("1.2.3").CompareTo(new AppVersion("1.10")) < 0);
		Assert.True(new AppVersion("2").CompareTo(new AppVersion("1.9.9")) > 0);
		Assert.True(new AppVersion("1.2.4").CompareTo(new AppVersion("1.2.3")) > 0);
		Assert.Equal(0, new AppVersion("1.2").CompareTo(new AppVersion("1.2.0")));
		Assert.Equal(1, new AppVersion("1").CompareTo(null));
	}

	[Fact]
	public void PersistentStoreKeepsTypedValuesAndSurvivesARestart() {
		IPersistentStore store = PersistentStoreFactory.GetPersistentStore();
		Assert.True(store.GetBool("flag", true));
		Assert.Equal(7, store.GetInt("count", 7));
		Assert.Equal("none", store.GetString("name", "none"));
		Assert.Equal(default(DateTime), store.GetDate("when"));

		DateTime when = new DateTime(2026, 12, 16, 10, 30, 0);
		store.SetBool("flag", false);
		store.SetInt("count", 3);
		store.SetFloat("ratio", 0.5f);
		store.SetString("name", "archer");
		store.SetDate("when", when);
		Assert.False(store.GetBool("flag", true));
		Assert.Equal(3, store.GetInt("count"));
		Assert.Equal(0.5f, store.GetFloat("ratio"));
		Assert.Equal("archer", store.GetString("name"));
		Assert.Equal(when, store.GetDate("when"));

		store.DeleteKey("count");
		Assert.False(store.HasKey("count"));
		Assert.True(store.HasKey("name"));
		store.DeleteAll();
		Assert.False(store.HasKey("name"));

		string path = Path.Combine(Path.GetTempPath(), "projectz-prefs-" + Guid.NewGuid().ToString("N"));
		try {
			PlayerPrefs.FilePath = path;
			store.SetInt("level", 4);
			store.SetDate("when", when);
			store.Save();
			PlayerPrefs.FilePath = path;
			Assert.Equal(4, PersistentStoreFactory.GetPersistentStore().GetInt("level"));
			Assert.Equal(when, PersistentStoreFactory.GetPersistentStore().GetDate("when"));
		} finally {
			File.Delete(path);
		}
	}

	private class CountingTickable : ITickable {
		public List<TickerTime> ticks = new List<TickerTime>();
		public bool fail;

		public void Update(TickerTime time) {
			ticks.Add(time);
			if (fail) {
				throw new InvalidOperationException("tick failed");
			}
		}
	}

	[Fact]
	public void TickerTicksRegisteredTickablesUntilPausedOrUnregistered() {
		CountingTickable failing = new CountingTickable { fail = true };
		CountingTickable tickable = new CountingTickable();
		Ticker.Instance.Register(failing);
		Ticker.Instance.Register(tickable);
		Host.Step(0.5f);
		Host.Step(0.5f);
		Assert.Equal(2, failing.ticks.Count);
		Assert.Equal(2, tickable.ticks.Count);
		Assert.Equal(0.5f, tickable.ticks[1].DeltaTime, 3);
		Assert.Equal(1f, tickable.ticks[1].TotalTime, 3);

		Messenger.Broadcast("GamePaused");
		Host.Step(2f);
		Assert.Equal(2, tickable.ticks.Count);
		Messenger.Broadcast("GameResumed");
		Host.Step(0.5f);
		Assert.Equal(3, tickable.ticks.Count);
		Assert.Equal(1.5f, tickable.ticks[2].TotalTime, 3);

		Ticker.Instance.Unregister(tickable);
		Host.Step(0.5f);
		Assert.Equal(3, tickable.ticks.Count);
	}

	private static UILabel BuildTimer(out MissionTimer timer) {
		GameObject widget = new GameObject("TimerWidget");
		GameObject labelObject = new GameObject("Time");
		labelObject.transform.parent = widget.transform;
		UILabel label = labelObject.AddComponent<UILabel>();
		timer = labelObject.AddComponent<MissionTimer>();
		Host.Step(0.1f);
		return label;
	}

	[Fact]
	public void MissionTimerCountsDownAndHoldsWhilePaused() {
		MissionTimer timer;
		UILabel label = BuildTimer(out timer);
		timer.StartTimer(125.4f);
		Host.Step(0.1f);
		Assert.Equal("02:05", label.text);
		for (int i = 0; i < 10; i++) {
			Host.Step(0.1f);
		}
		Assert.Equal("02:04", label.text);

		Messenger.Broadcast("GamePaused");
		for (int i = 0; i < 30; i++) {
			Host.Step(0.1f);
		}
		Assert.Equal("02:04", label.text);
		Messenger.Broadcast("GameResumed");
		Host.Step(0.1f);
		Assert.Equal("02:04", label.text);

		timer.StartTimer(float.PositiveInfinity);
		Assert.False(timer.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void ViewportFitsItsCameraBetweenTheMarkers() {
		Screen.width = 1000;
		Screen.height = 500;
		GameObject source = new GameObject("Source");
		Camera sourceCamera = source.AddComponent<Camera>();
		GameObject topLeft = new GameObject("TopLeft");
		GameObject bottomRight = new GameObject("BottomRight");
		topLeft.transform.position = new Vector3(100f, 400f, 0f);
		bottomRight.transform.position = new Vector3(300f, 100f, 0f);

		GameObject viewportObject = new GameObject("Viewport");
		Camera viewportCamera = viewportObject.AddComponent<Camera>();
		UIViewport viewport = viewportObject.AddComponent<UIViewport>();
		viewport.sourceCamera = sourceCamera;
		viewport.topLeft = topLeft.transform;
		viewport.bottomRight = bottomRight.transform;
		viewport.fullSize = 2f;
		Host.Step(0.1f);

		Assert.Equal(0.1f, viewportCamera.rect.x, 3);
		Assert.Equal(0.2f, viewportCamera.rect.y, 3);
		Assert.Equal(0.2f, viewportCamera.rect.width, 3);
		Assert.Equal(0.6f, viewportCamera.rect.height, 3);
		Assert.Equal(1.2f, viewportCamera.orthographicSize, 3);
	}

	[Fact]
	public void ScreenshotIsWrittenWhenCIsReleased() {
		string fileName = Path.Combine(Path.GetTempPath(), "projectz-shot-" + Guid.NewGuid().ToString("N"));
		GameObject cameraObject = new GameObject("Camera");
		CameraScreenshot screenshot = cameraObject.AddComponent<CameraScreenshot>();
		screenshot.fileName = fileName;
		Host.Step(0.1f);
		Assert.False(File.Exists(fileName + ".png"));
		Input.SetKeyUp(KeyCode.C);
		Host.Step(0.1f);
		try {
			Assert.True(File.Exists(fileName + ".png"));
		} finally {
			File.Delete(fileName + ".png");
		}
	}
}
