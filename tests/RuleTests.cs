/*
 * Game rules are checked in-process with the shipped settings: Value arithmetic and display;
 * PlayerProxy prices, profit, seats and levels; save files and the clock offset; and the language,
 * delay and timer helpers. Classes in the "engine" collection run one at a time because they share
 * global state such as Proxies.player, Application paths, the current language and Timer's static
 * lastOffset. SaveTests also take temp folders from GameRun, which are deleted after each test.
 */
using System.IO;
using System.Reflection;
using framework;
using framework.utils;
using framwork.cc;
using managers;
using managers.protobufvo;
using UnityEngine;
using utils;
using Xunit;

namespace Tests
{
    public class ValueTests
    {
        [Fact]
        public void ArithmeticFollowsTheComments()
        {
            Value money = 100, goMoney = 400;
            // Worked numbers: 100 + (400 - 100) × 0.5 = 250. Since 1 - 0.8f is not exactly 0.2 in
            // float, the last check allows three decimals around 200.
            Assert.Equal(new Value(250), money + (goMoney - money) * (30f / 60));
            Assert.Equal("40", ((Value)20 * 2).ValueString);
            Assert.Equal(200, ((Value)1000 * (Value)(double)(1 - 0.8f) / (Value)1d).value, 3);
        }

        [Fact]
        public void LargeAmountsKeepTheirSizeAcrossExponents()
        {
            // A Value is a mantissa with a power-of-ten exponent: 3e30 + 3e30 = 6e30, halved twice
            // is 1.5e30. ToLong caps 3e30 at long.MaxValue, while 1.234e3 gives 1234.
            var big = new Value(3, 30);
            var sum = big + big;
            Assert.Equal(new Value(6, 30), sum);
            Assert.Equal(new Value(1.5, 30), sum / 4);
            Assert.True(big > new Value(2.9, 30) && big < new Value(1, 31));
            Assert.True(new Value(5, 20) - new Value(5, 20) == 0);
            Assert.Equal(long.MaxValue, big.ToLong());
            Assert.Equal(1234, new Value(1.234, 3).ToLong());
        }

        [Fact]
        public void DisplayUsesUnitsPerThousand()
        {
            Assert.Equal("999.5", new Value(999.5).ValueString);
            // Units step by 1000 from aa on: 1e15 is 1aa, and 1e19, ten times 1e18, is 10ab. 1234
            // shows as 1.23K.
            Assert.Equal("1.23K", new Value(1234).ValueString);
            Assert.Equal("2.5M", new Value(2.5, 6).ValueString);
            Assert.Equal("1T", new Value(1, 12).ValueString);
            Assert.Equal("1aa", new Value(1, 15).ValueString);
            Assert.Equal("10ab", new Value(1, 19).ValueString);
            Assert.Equal("0", new Value().ValueString);
        }
    }

    /// <summary>
    /// The player's rules with the game's settings.
    /// </summary>
    [Collection("engine")]
    public class PlayerRuleTests
    {
        PlayerProxy player;

        public PlayerRuleTests()
        {
            Engine.Ready();
            // Each test gets a new level-1 player with 1000 money, installed globally in
            // Proxies.player.
            player = new PlayerProxy();
            player.vo = new PlayGame { lv = 1 };
            player.money = 1000;
            Proxies.player = player;
        }

        ShipDetail Ship(int shipsn, int boxid, bool run = false)
        {
            var ship = new ShipDetail { shipsn = shipsn, boxid = boxid, isRun = run };
            player.vo.shipList.Add(ship);
            return ship;
        }

        [Fact]
        public void PricesGrowWithEachBuy()
        {
            player.vo.buyDict[3] = 1;
            // One earlier buy of ship 3 raises its price to 1035; ship 2, never bought, costs 300.
            Assert.Equal(1035, player.GetShipPrice(3).value, 3);
            Assert.Equal(new Value(300), player.GetShipPrice(2));
        }

        [Fact]
        public void TheWatchedSaleShipCostsLess()
        {
            player.vo.onSaleShip = 2;
            player.vo.percentOff = 0.8f;
            player.vo.onSaleAdWatched = true;
            // With the ad watched the 0.8 discount applies: 300 × (1 - 0.8) = 60 takes money from
            // 1000 to 940, and the sale is then cleared.
            Assert.True(player.BuyShip(2));
            Assert.Equal(940, player.money.ToLong());
            Assert.Equal(0, player.vo.onSaleShip);
        }

        [Fact]
        public void ProfitPerSecondGetsTheFullFleetBonus()
        {
            Assert.Equal(new Value(0), player.GetPerProfit());
            var ship2 = Ship(2, 0, true);
            // One running ship 2 gives 20 / 4.2 per second, and Business pays 20.
            Assert.Equal(20 / 4.2, player.GetPerProfit().value, 6);
            Assert.Equal(new Value(20), player.Business(ship2));
            Ship(1, 1, true);
            // With a second running ship, both rates and ship 2's business income are multiplied
            // by 1.2, so money ends at 1000 + 20 + 24 = 1044.
            Assert.Equal((20 / 4.2 + 10 / 4.5) * 1.2, player.GetPerProfit().value, 4);
            Assert.Equal(24, player.Business(ship2).value, 4);
            Assert.Equal(1044, player.money.value, 4);
        }

        [Fact]
        public void SeatsGrowWithLevelUpToTheirCaps()
        {
            // Level 1 has 4 seats with 2 running seats; level 9 has 8 and 4.
            Assert.Equal(4, player.GetSeats());
            Assert.Equal(2, player.GetRunningSeats());
            player.vo.lv = 9;
            Assert.Equal(8, player.GetSeats());
            Assert.Equal(4, player.GetRunningSeats());
        }

        [Fact]
        public void ExperienceCanRaiseSeveralLevelsAtOnce()
        {
            player.vo.exp = 12;
            // From level 1, 12 experience climbs two levels and leaves 4 over. The level-up award
            // is 0 with no running ships, and 60 times the per-second profit with ship 2 running.
            player.AddExp();
            Assert.Equal((3, 4), (player.vo.lv, player.vo.exp));
            Assert.Equal(new Value(0), player.GetUpAward(4));
            Ship(2, 0, true);
            Assert.Equal(20 / 4.2 * 60, player.GetUpAward(5).value, 3);
        }
    }

    [Collection("engine")]
    public class SaveTests : GameRun
    {
        public SaveTests()
        {
            Engine.Ready();
        }

        [Fact]
        public void SaveRoundTripsAndFallsBackToTheBackup()
        {
            Application.persistentDataPath = NewSave();
            var service = new ServiceProxy();
            service.Init("key", "key2");
            var vo = service.Load();
            // An empty folder loads a new game at level 1 with value 500.
            Assert.Equal((1, 500d), (vo.lv, vo.value));
            vo.lv = 2;
            service.Save(vo);
            vo.lv = 3;
            service.Save(vo);
            Assert.Equal(3, service.Load().lv);

            string data = Path.Combine(Application.persistentDataPath, "data");
            var bytes = File.ReadAllBytes(data);
            // After flipping the middle byte of data, Load and XFile.GetData on the same path both
            // return the previous save, at level 2.
            bytes[bytes.Length / 2] ^= 0xFF;
            File.WriteAllBytes(data, bytes);
            Assert.Equal(2, service.Load().lv);
            Assert.Equal(2, XFile.GetData<PlayGame>(data, "key", "key2").lv);

            var other = new ServiceProxy();
            // A different first key cannot read this save and gets a new game.
            other.Init("other", "key2");
            Assert.Equal(1, other.Load().lv);
        }

        [Fact]
        public void CompressedFilesReadBackOrGiveNull()
        {
            string path = Path.Combine(NewSave(), "timer");
            // A missing file and a file of two junk bytes both read as null rather than throwing.
            Assert.Null(XFile.GetProtobufFile<TimerVo>(path));
            XFile.SaveProtobufFile(path, new TimerVo { timestamp = 5, uptime = 6, offset = 7 });
            Assert.Equal(7, XFile.GetProtobufFile<TimerVo>(path).offset);
            File.WriteAllBytes(path, new byte[] { 1, 2 });
            Assert.Null(XFile.GetProtobufFile<TimerVo>(path));
        }

        [Fact]
        public void ClockGuardOffsetIsHowFarTheClockRanAheadOfUptime()
        {
            var calculate = typeof(Timer).GetMethod("CalculateOffset", BindingFlags.Instance | BindingFlags.NonPublic);
            var timer = Core.timer;
            // Worked numbers: the clock gap 4700 - 1000 = 3700, less the uptime gap 600 - 500 =
            // 100, gives 3600; with 3600 - 500 = 3100 it gives 600.
            Assert.Equal(3600L, calculate.Invoke(timer, new object[] { 1000L, 4700L, 500L, 600L, 0L }));
            Assert.Equal(600L, calculate.Invoke(timer, new object[] { 1000L, 4700L, 500L, 3600L, 0L }));
            typeof(Timer).GetField("lastOffset", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 42L);
            // When the uptime figure falls below the earlier one, 400 under 500, the stored
            // lastOffset 42 comes back; it is reset to 0 afterwards because it is static.
            Assert.Equal(42L, calculate.Invoke(timer, new object[] { 1000L, 4700L, 500L, 400L, 0L }));
            typeof(Timer).GetField("lastOffset", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0L);
        }
    }

    [Collection("engine")]
    public class FrameworkRuleTests
    {
        public FrameworkRuleTests()
        {
            Engine.Ready();
        }

        [Fact]
        public void LanguageFilesTranslateAndUnknownKeysStay()
        {
            C.ChangeLanguage(C.EN);
            Assert.Equal("Not enough money", C.c("钞票不足"));
            Assert.Equal("no such key", C.c("no such key"));
            C.ChangeLanguage(C.CHT);
            Assert.Equal("鈔票不足", C.c("钞票不足"));
            foreach (var lang in new[] { C.CHS, C.CHT, C.EN })
            {
                string file = Path.Combine(Application.dataPath, "Resources", "Local", lang, "lang.txt");
                Assert.All(File.ReadAllLines(file), line => Assert.Equal(2, line.Split('\u0003').Length));
            }
            var system = Application.systemLanguage;
            Application.systemLanguage = SystemLanguage.ChineseTraditional;
            // A Traditional Chinese system language picks CHT, and French falls back to EN. The
            // system language and EN are then restored for later tests.
            Assert.Equal(C.CHT, C.GetNormalLang());
            Application.systemLanguage = SystemLanguage.French;
            Assert.Equal(C.EN, C.GetNormalLang());
            Application.systemLanguage = system;
            C.ChangeLanguage(C.EN);
        }

        [Fact]
        public void DelayRunsCallsAfterTheirTimeOrFrames()
        {
            var delay = Core.delay;
            int timed = 0, framed = 0, now = 0, cleared = 0;
            // A zero timeout runs inside SetTimeOut. The frame-based call fires on the third
            // frame, and the 0.3 call has not fired by 0.15.
            delay.SetTimeOut(() => now++, 0);
            Assert.Equal(1, now);
            delay.SetTimeOut(() => timed++, 0.3f);
            delay.SetTimeOut(() => framed++, 3, true);
            PlayerLoop.Frame();
            PlayerLoop.Frame();
            Assert.Equal(0, framed);
            PlayerLoop.Frame();
            Assert.Equal(1, framed);
            Engine.Frames(0.15);
            Assert.Equal(0, timed);
            Assert.True(Engine.Frames(1, () => timed == 1));
            var other = new Delay(new GameObject("delay").AddComponent<framework.gui.MonoFrameObject>());
            other.SetTimeOut(() => cleared++, 0.05f);
            // ClearTimeOut cancels only this Delay's pending call; the call on Core.delay has
            // already fired and stays at 1.
            other.ClearTimeOut();
            Engine.Frames(0.2);
            Assert.Equal((1, 0), (timed, cleared));
        }

        [Fact]
        public void XTimerTicksWhileStarted()
        {
            int ticks = 0;
            var timer = new XTimer(Core.mono, 100, () => ticks++);
            Engine.Frames(0.25);
            Assert.Equal(0, ticks);
            timer.Start();
            Engine.Frames(0.55);
            // The range 4 to 6 absorbs frame timing. Before Start and after Stop there are no
            // ticks.
            Assert.InRange(ticks, 4, 6);
            timer.Stop();
            int stopped = ticks;
            Engine.Frames(0.25);
            Assert.Equal(stopped, ticks);
            var later = 0;
            Core.CallLater(() => later++);
            Assert.Equal(0, later);
            PlayerLoop.Frame();
            Assert.Equal(1, later);
        }
    }
}
