using Xunit;
using Xunit.Abstractions;
using UnityEngine;

public class ScratchTests
{
    readonly ITestOutputHelper o;
    public ScratchTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Play.ToMainMenu();
        Play.Game.m_SaveManager.playerData.schedule = 1;
        Play.Run("click MainCanvas/MainMenuPanel/PlayButton");
        for (int i = 0; i < 3; i++) { Throw.ClearPiece(); o.WriteLine(Time.time + " " + Global.GameState); }
        Play.Run("wait 0.1");
        o.WriteLine(Play.Screen());
        Play.Run("wait 4.7");
        o.WriteLine(Play.Screen());
        Play.Run("click MainCanvas/WeaponLottery/CloseButton", "wait 1");
        o.WriteLine(Play.Screen());
        o.WriteLine(PlayerPrefs.GetString("PlayerData"));
        o.WriteLine(string.Join("\n", UnityEngine.Advertisements.Advertisement.Requests));
        o.WriteLine("end " + sw.ElapsedMilliseconds + " t " + Time.time);
    }
}
