using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene, a fresh save in memory, the game's statics as at launch,
// unpaid billing and the default channel; the Debug.Log lines go to log.
public abstract class GameTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter stdout = Console.Out;

	protected GameTest()
	{
		Host.Clear();
		Host.quitRequested = false;
		PlayerPrefs.FilePath = null;
		Game.goMission = 0;
		Game.guideBattle = 3;
		Game.lostChangeGiftId = -1;
		Game.openPVP = false;
		Game.isShiboyun = false;
		Game.buyWeaponStageIndex = 0;
		Billing.AnswerPaid(false);
		PayCenter.isPayWithSDK = false;
		PayCenter.Instance.bShowedWebView = false;
		Time.timeScale = 1f;
		PublishConfig.init(14, null, "tv", "tv", null, null, null);
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
	}

	protected static bool Open(string scene)
	{
		return Play.Open(scene) && Play.Run();
	}

	protected static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode k in keys) Play.Key(k);
	}

	protected static string Txt(string path)
	{
		return Play.Get<Text>(path).text;
	}

	protected static bool On(string path)
	{
		GameObject go = Play.Find(path);
		return go != null && go.activeInHierarchy;
	}

	protected const KeyCode L = KeyCode.LeftArrow, R = KeyCode.RightArrow, U = KeyCode.UpArrow,
		D = KeyCode.DownArrow, OK = KeyCode.Return, BACK = KeyCode.Escape;
}
