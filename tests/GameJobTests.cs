/*
 * Plays the game's features end to end: each test passes a save folder and a newline-separated
 * script of tap, drag, key, wait, show, pause and resume lines to Play, then asserts on the text
 * that comes back. Shown, Num and Money pull values out of the `path "text"` lines in that output,
 * and SetBack rewrites the saved clock. Several tests call Play again on the same save, so each
 * later run depends on what the earlier run stored. The debug keys are shortcuts: F2 gifts a ship,
 * F3 brings a level-up, F4 a chest, and F1 resets the sale ship.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using framework.utils;
using managers.protobufvo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The game's jobs, each played from the start command on typed input.
    /// </summary>
    public class GameJobTests : GameRun
    {
        /// <summary>
        /// The key pair passed to XFile whenever a test reads or writes the game save directly.
        /// </summary>
        const string Key = "Panda", Key2 = "harbour-7c1e";

        /// <summary>
        /// Returns the text most recently printed for a path, failing the test with the whole
        /// output if the path never appears.
        /// </summary>
        static string Shown(string output, string path)
        {
            // The path is escaped, so the dots and brackets in names such as "chest(Clone)" match
            // literally; the quoted text is captured up to the next double quote.
            var m = Regex.Matches(output, Regex.Escape(path) + " \"([^\"]*)\"");
            Assert.True(m.Count > 0, path + " not shown in:\n" + output);
            // The last match wins, so a path shown twice, before and after an action, yields the
            // later value.
            return m[m.Count - 1].Groups[1].Value;
        }

        /// <summary>
        /// Reads a printed amount, with a trailing K meaning thousands: "1.5K" gives 1.5 × 1000 =
        /// 1500 and "293" gives 293.
        /// </summary>
        static double Num(string text)
        {
            // Parsing uses the invariant culture, so a decimal point is read the same on every
            // machine locale.
            double k = text.EndsWith("K") ? 1000 : 1;
            return double.Parse(text.TrimEnd('K'), System.Globalization.CultureInfo.InvariantCulture) * k;
        }

        /// <summary>
        /// Every printed money total, in output order, so index 0 is the first "show
        /// Canvas/allMoney" in the script and index 1 the second.
        /// </summary>
        static double[] Money(string output)
        {
            return Regex.Matches(output, "allMoney/txt \"([^\"]*)\"").Select(m => Num(m.Groups[1].Value)).ToArray();
        }

        [Fact]
        public void NewGameSeedsTheSaveAndStartsTheTutorial()
        {
            // The 0.3 s wait lets the first frames run before anything is shown; a fresh save
            // starts at 500 money, a buy price of 100 and level 1.
            string output = Play(NewSave(), "wait 0.3\nshow Canvas/allMoney\nshow Canvas/buyG/buy1Btn\nshow Canvas/lvTxt\nshow Canvas/panels/signUI");
            Assert.Equal("500", Shown(output, "allMoney/txt"));
            Assert.Equal("100", Shown(output, "buy1Btn/buy1Txt"));
            Assert.Equal("1", Shown(output, "lvTxt"));
            Assert.Contains("[show] Canvas/panels/signUI active=True", output);
            Assert.Contains("Guide1", output);
        }

        [Fact]
        public void TutorialEndsWithButtonsGiftsAdsAndALog()
        {
            // Tutorial is a script prefix from GameRun; the five guide steps must all appear
            // before the buttons are checked.
            string output = Play(NewSave(), Tutorial + "show Canvas/buyG\nshow Canvas/spdBtn");
            foreach (var step in new[] { "Guide1", "Guide2", "Guide3", "Guide4", "Guide5" }) Assert.Contains(step, output);
            Assert.Contains("[show] Canvas/buyG active=True", output);
            Assert.Contains("[show] Canvas/spdBtn active=True", output);
            Assert.Contains("秒后赠送船", output);
            Assert.Contains("秒后赠送宝箱", output);
            Assert.Contains("admob: banner defaultBanner shown", output);
            Assert.Contains("GoogleHelpers(java): SetData tutorialcompletes 1", output);
        }

        [Fact]
        public void TutorialRefusesOtherMoves()
        {
            // Buys, a drag and the F2 gift during the tutorial are all expected to be refused, so
            // no merge line is printed and no flying face appears.
            string output = Play(NewSave(), @"
tap Canvas/buyG/buy1Btn
tap Canvas/buyG/buy1Btn
drag Canvas/shipFewPanel/0/face Canvas/shipFewPanel/1/hit
wait 0.2
show Canvas/panels/alert
key F2
wait 1
drag Canvas/shipFewPanel/1/face Canvas/shipFewPanel/2/hit
wait 1.2
show Canvas/flyFaceGroup/0");
            Assert.Equal("Finish the guide first", Shown(output, "alert/bg/txt"));
            Assert.DoesNotContain("可以合并", output);
            Assert.Contains("[show] Canvas/flyFaceGroup/0 active=False", output);
        }

        [Fact]
        public void BuyingChargesAGrowingPriceAndFillsTheFirstFreeBox()
        {
            // The sign-in panel is closed first; with it open, the first tap does not reach the
            // buy button.
            string output = Play(NewSave(), @"
tap Canvas/panels/signUI/closeBtn
tap Canvas/buyG/buy1Btn
wait 1.2
show Canvas/allMoney
show Canvas/buyG
tap Canvas/buyG/buy1Btn
wait 1.2
show Canvas/allMoney
show Canvas/shipFewPanel/1/face");
            // Worked prices: 500 − 100 = 400 after the first buy, then the price becomes 107 and
            // 400 − 107 = 293.
            Assert.Equal(new[] { 400d, 293d }, Money(output));
            // 107 is the price after one purchase; the buy button keeps showing it because of the
            // 1.2 s wait and Shown taking the last value.
            Assert.Equal("107", Shown(output, "buy1Btn/buy1Txt"));
            Assert.Contains("[show] Canvas/shipFewPanel/1/face active=True", output);
            Assert.Contains("sound buy volume 1", output);
        }

        [Fact]
        public void BuyingIsRefusedWithoutABoxOrMoney()
        {
            // Three F2 gifts fill the remaining berths, so the buy that follows has no box to go
            // to.
            string noBox = Play(AfterTutorial(), "key F2\nwait 0.1\nkey F2\nwait 0.1\nkey F2\nwait 0.1\ntap Canvas/buyG/buy1Btn\nwait 0.2\nshow Canvas/panels/alert\nshow Canvas/allMoney");
            Assert.Equal("No free berth left", Shown(noBox, "alert/bg/txt"));
            // Three quick buys: the first two fill boxes 1 and 2, the third is short of money, so
            // box 3 stays empty.
            string noMoney = Play(AfterTutorial(), "tap Canvas/buyG/buy1Btn\ntap Canvas/buyG/buy1Btn\ntap Canvas/buyG/buy1Btn\nwait 0.2\nshow Canvas/panels/alert\nshow Canvas/shipFewPanel/3/face");
            Assert.Equal("Not enough money", Shown(noMoney, "alert/bg/txt"));
            Assert.Contains("[show] Canvas/shipFewPanel/3/face active=False", noMoney);
        }

        [Fact]
        public void DraggingMovesMergesSwapsOrFliesBack()
        {
            // Four drags: box 1 to empty box 3 moves, box 0 onto box 3 meets a ship, box 2 to box
            // 0 moves, and box 0 dropped on the money bar has no target and flies back, leaving
            // ships only in boxes 0 and 3.
            string output = Play(AfterTutorial(), @"
tap Canvas/buyG/buy1Btn
tap Canvas/buyG/buy1Btn
drag Canvas/shipFewPanel/1/face Canvas/shipFewPanel/3/hit
drag Canvas/shipFewPanel/0/face Canvas/shipFewPanel/3/hit
drag Canvas/shipFewPanel/2/face Canvas/shipFewPanel/0/hit
drag Canvas/shipFewPanel/0/face Canvas/fullMoney
wait 1
show Canvas/shipFewPanel/0/face
show Canvas/shipFewPanel/1/face
show Canvas/shipFewPanel/2/face
show Canvas/shipFewPanel/3/face");
            Assert.Contains("可以移动到此处", output);
            Assert.Contains("可以交换", output);
            Assert.Contains("可以合并", output);
            Assert.Contains("[show] Canvas/shipFewPanel/0/face active=True", output);
            Assert.Contains("[show] Canvas/shipFewPanel/1/face active=False", output);
            Assert.Contains("[show] Canvas/shipFewPanel/2/face active=False", output);
            Assert.Contains("[show] Canvas/shipFewPanel/3/face active=True", output);
            // Box 0 is dragged twice, once holding each ship level, so the two drag-start counts
            // for box 0 add up to 2.
            Assert.Equal(2, Regex.Matches(output, "开始拖动 box:0 ship2").Count + Regex.Matches(output, "开始拖动 box:0 ship1").Count);
        }

        [Fact]
        public void TradingEarnsRecallsAndRefusesAFullFleet()
        {
            // Two ships go to the left and right road seats; the third drop at 0 170 finds both
            // seats taken and raises the alert.
            string output = Play(AfterTutorial(), @"
tap Canvas/buyG/buy1Btn
tap Canvas/buyG/buy1Btn
wait 1.2
show Canvas/allMoney
drag Canvas/shipFewPanel/0/face Canvas/road 280 350
drag Canvas/shipFewPanel/1/face Canvas/road -280 350
drag Canvas/shipFewPanel/2/face Canvas/road 0 170
wait 0.2
show Canvas/panels/alert
show Canvas/addTxt
wait 3.2
tap Canvas/unloadParent/0
wait 2.8
show Canvas/allMoney
tap Canvas/shipFewPanel/0/face
wait 0.5
show Canvas/addTxt");
            // The alert text is read through Shown, so it is the last one shown in the run.
            Assert.Equal("Every trade seat is taken", Shown(output, "alert/bg/txt"));
            Assert.Contains("addTxt \"+20%\"", output);
            Assert.Contains("sound earn volume 1", output);
            var money = Money(output);
            // The third argument of this xUnit overload is a number of decimal places: both values
            // are rounded to one place, so the gain must round to 36.0.
            Assert.Equal(36, money[1] - money[0], 1);
            Assert.Equal("1/2", Shown(output, "addTxt"));
        }

        [Fact]
        public void RecyclingPaysAShareOfThePrice()
        {
            // The starting ship in box 0 is dropped on the recycle target, and the money shown
            // before and after is compared.
            string output = Play(AfterTutorial(), "wait 1.2\nshow Canvas/allMoney\ndrag Canvas/shipFewPanel/0/face Canvas/recycle\nwait 1.2\nshow Canvas/allMoney\nshow Canvas/shipFewPanel/0/face");
            var money = Money(output);
            // Rounded to two decimal places, the gain must equal 150.00.
            Assert.Equal(150, money[1] - money[0], 2);
            Assert.Contains("[show] Canvas/shipFewPanel/0/face active=False", output);
        }

        [Fact]
        public void LevelUpOpensASeatThenPaysAnAward()
        {
            // The first F3 level-up offers a new seat, which makes box 6 appear; the second, with
            // a ship trading on the road, offers a money award instead.
            string output = Play(AfterTutorial(), @"
key F3
wait 0.2
show Canvas/panels/lvUpUI
show Canvas/panels/lvUpUI/group/seat
tap Canvas/panels/lvUpUI/btn
wait 1
show Canvas/shipFewPanel/6/bg
drag Canvas/shipFewPanel/0/face Canvas/road 280 350
key F3
wait 0.2
show Canvas/panels/lvUpUI/money
show Canvas/allMoney
tap Canvas/panels/lvUpUI/btn
wait 1.2
show Canvas/allMoney");
            Assert.Contains("[show] Canvas/panels/lvUpUI/group/seat active=True", output);
            Assert.Contains("[show] Canvas/shipFewPanel/6/bg active=True", output);
            Assert.Contains("[show] Canvas/panels/lvUpUI/money active=True", output);
            Assert.Equal("Level up", Shown(output, "lvUpUI/nameTxt"));
            var money = Money(output);
            double award = Num(Shown(output, "money/moneyTxt"));
            Assert.True(award > 0);
            // The window lets the gain exceed the shown award by up to 25 but fall short only by
            // 0.5, the rounding of the shown text.
            Assert.InRange(money[1] - money[0], award - 0.5, award + 25);
        }

        [Fact]
        public void ANewBestShipShowsThePopupAndTheMallButton()
        {
            // The mall button is checked before and after UnlockBest, so it must be hidden first
            // and visible once a new best ship exists.
            string output = Play(AfterTutorial(), "show Canvas/buyG/mallBtn\n" + UnlockBest + "show Canvas/panels/newShipUI\nshow Canvas/buyG/mallBtn");
            Assert.Contains("[show] Canvas/buyG/mallBtn active=False", output);
            Assert.Equal("New ship unlocked", Shown(output, "newShipUI/nameTxt"));
            Assert.Contains("[show] Canvas/buyG/mallBtn active=True", output);
        }

        /// <summary>
        /// Prefix of the mall's scroll content, joined to "group/N" for a ship's buttons and
        /// "txtGroup/N" for its price.
        /// </summary>
        const string Mall = "Canvas/panels/mall/shipGroup/view/content/";

        /// <summary>
        /// Two gifted second-best ships merged into the best one: a new best, and the mall opens.
        /// </summary>
        const string UnlockBest = "key F2\nwait 0.1\nkey F2\nwait 0.7\ndrag Canvas/shipFewPanel/1/face Canvas/shipFewPanel/2/hit\nwait 1\n";

        /// <summary>
        /// Two bought ships merged, and merged again into the ship 2 of box 0: ship 3, a new best.
        /// </summary>
        const string UnlockThird = "tap Canvas/buyG/buy1Btn\ntap Canvas/buyG/buy1Btn\ndrag Canvas/shipFewPanel/1/face Canvas/shipFewPanel/2/hit\nwait 0.8\ndrag Canvas/shipFewPanel/2/face Canvas/shipFewPanel/0/hit\nwait 0.8\n";

        [Fact]
        public void MallLocksSellsAtGrowingPricesAndDiscountsTheSaleShipForAnAd()
        {
            // After a level-up and a new best ship, slot 9 is locked, slot 8 is the sale ship with
            // an ad offer, and slot 0 is bought once.
            string output = Play(AfterTutorial(), @"
key F3
wait 0.2
tap Canvas/panels/lvUpUI/btn
" + UnlockBest + @"tap Canvas/panels/newShipUI/btn1
tap Canvas/buyG/mallBtn
wait 1.5
show " + Mall + @"txtGroup/0
show " + Mall + @"group/9/buyBtn
show " + Mall + @"group/8/adBtn
tap " + Mall + @"group/0/buyBtn
show " + Mall + @"txtGroup/0
tap " + Mall + @"group/8/adBtn
wait 2.5
show " + Mall + @"txtGroup/8");
            Assert.Contains("sound window volume 1", output);
            Assert.Contains("[show] " + Mall + "group/9/buyBtn active=False", output);
            Assert.Contains("[show] " + Mall + "group/8/adBtn active=True", output);
            var prices = Regex.Matches(output, "txtGroup/0/moneyTxt \"([^\"]*)\"").Select(m => m.Groups[1].Value).ToArray();
            // The asserted prices follow the same seven-percent step as the buy button: 100 ×
            // 1.07² = 114.49, and 114.49 × 1.07 ≈ 122.50, shown as 122.5.
            Assert.Equal("114.49", prices[0]);
            Assert.Equal("122.5", prices[1]);
            // The last price line under a cloned item carries the red colour tag once the ad for
            // the sale ship has been watched.
            Assert.Contains("<color=#EC0000>", Shown(output, "(Clone)/moneyTxt"));

            string moved = Play(AfterTutorial(), UnlockThird + @"tap Canvas/panels/newShipUI/btn1
tap Canvas/buyG/mallBtn
show " + Mall + @"group/1/adBtn
tap Canvas/panels/mall/closeBtn
" + UnlockBest + @"tap Canvas/panels/newShipUI/btn1
key F1
wait 0.1
tap Canvas/buyG/mallBtn
show " + Mall + @"group/1/adBtn
show " + Mall + @"group/8/adBtn");
            // Matches come in script order: slot 1's ad button is offered after UnlockThird, gone
            // after a newer best ship and F1, and slot 8 then holds the offer.
            Assert.Equal(new[] { "True", "False", "True" }, Regex.Matches(moved, "adBtn active=(\\w+)").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void BuyingABiggerShipOffersAnAdUpgrade()
        {
            // Buying the bigger ship in slot 1 opens the upgrade popup; btn2 plays a rewarded
            // video and gifts ship 3.
            string output = Play(AfterTutorial(), UnlockBest + @"tap Canvas/panels/newShipUI/btn1
tap Canvas/buyG/mallBtn
tap " + Mall + @"group/1/buyBtn
wait 0.2
show Canvas/panels/newShipUI
tap Canvas/panels/newShipUI/btn2
wait 3
show Canvas/panels/newShipUI");
            Assert.Contains("Free upgrade", Shown(output, "newShipUI/nameTxt"));
            Assert.Contains("admob: rewarded video shown", output);
            Assert.Contains("赠送船id:3", output);
            Assert.Contains("[show] Canvas/panels/newShipUI active=False", output);
        }

        /// <summary>
        /// The speed button only appears after a short wait; after its countdown ends, a second tap
        /// shows the ad blocker until the video finishes.
        /// </summary>
        [Fact]
        public void SpeedBoostRunsOnAnAdCountsDownAndEnds()
        {
            // TZ sets a non-UTC time zone for the game process.
            string output = Play(AfterTutorial(), @"
show Canvas/spdBtn
wait 1.5
show Canvas/spdBtn
tap Canvas/spdBtn/btn
wait 1.5
show Canvas/spdTxt
wait 5.5
show Canvas/spdTxt
tap Canvas/spdBtn/btn
wait 0.1
show Canvas/adsBlocker
wait 3
show Canvas/adsBlocker
show Canvas/spdTxt", env: new Dictionary<string, string> { { "TZ", "Asia/Shanghai" } });
            Assert.Contains("[show] Canvas/spdBtn active=False", output);
            Assert.Contains("[show] Canvas/spdBtn active=True", output);
            // The first countdown shown must read three to five seconds, leaving room for frame
            // timing.
            Assert.Matches("spdTxt \"0:0[3-5]\"", output);
            Assert.Contains("[show] Canvas/spdTxt active=False", output);
            Assert.Contains("[show] Canvas/adsBlocker active=True", output);
            Assert.Contains("[show] Canvas/adsBlocker active=False", output);
            // Only the rewarded-video lines are counted among the matches, so exactly two ads
            // play, one for each tap.
            Assert.Equal(2, Regex.Matches(output, "sound none|速度|admob: rewarded video shown").Count(m => m.Value == "admob: rewarded video shown"));
        }

        /// <summary>
        /// Moves the saved time back by the given seconds, so the next launch finds the game that
        /// long away.
        /// </summary>
        static void SetBack(string save, double seconds)
        {
            var vo = XFile.GetData<PlayGame>(Path.Combine(save, "data"), Key, Key2);
            // The time is stored as a UTC file time, the form the save already uses.
            vo.time = DateTime.Now.AddSeconds(-seconds).ToFileTimeUtc();
            // Both "data" and its backup "data1" get the same record, so the offset holds
            // whichever file the game loads.
            XFile.SaveData(Path.Combine(save, "data"), vo, Key, Key2);
            XFile.SaveData(Path.Combine(save, "data1"), vo, Key, Key2);
        }

        /// <summary>
        /// A class of its own, so that its real minute of pause runs beside the other jobs.
        /// </summary>
        public class OfflineProfit : GameRun
        {
            /// <summary>
            /// Shared tail: show the popup and money, close it with closeBtn, then show money again
            /// so Paid can compare the two totals.
            /// </summary>
            const string PaidOnClose = "wait 1.2\nshow Canvas/panels/offlineProfitUI\nshow Canvas/allMoney\ntap Canvas/panels/offlineProfitUI/closeBtn\nwait 1.2\nshow Canvas/allMoney";

            /// <summary>
            /// Checks that the popup appeared and money rose, and returns the amount the popup
            /// offered.
            /// </summary>
            static double Paid(string output)
            {
                Assert.Contains("[show] Canvas/panels/offlineProfitUI active=True", output);
                var money = Money(output);
                Assert.True(money[1] > money[0]);
                return Num(Shown(output, "offlineProfitUI/moneyTxt"));
            }

            /// <summary>
            /// The four runs share one save and must stay in this order, since each builds on the
            /// save the previous run left.
            /// </summary>
            [Fact]
            public void IsPaidOnResumeOrLaunchAfterAMinuteAway()
            {
                string save = AfterTutorial();
                // One ship is sent trading before the pause so there is income to pay; 61 seconds
                // away pays 140 to 160.
                string resumed = Play(save, "drag Canvas/shipFewPanel/0/face Canvas/road 280 350\npause\nwait 61\nresume\n" + PaidOnClose);
                Assert.InRange(Paid(resumed), 140, 160);

                // Ten minutes set back while the game is closed pays 1400 to 1440, here under a
                // New York time zone.
                SetBack(save, 600);
                string launched = Play(save, PaidOnClose, env: new Dictionary<string, string> { { "TZ", "America/New_York" } });
                Assert.InRange(Paid(launched), 1400, 1440);

                // With another ten minutes set back, btn2 plays a video and the popup closes.
                SetBack(save, 600);
                string doubled = Play(save, "tap Canvas/panels/offlineProfitUI/btn2\nwait 3\nshow Canvas/panels/offlineProfitUI");
                Assert.Contains("admob: rewarded video shown", doubled);
                Assert.Contains("[show] Canvas/panels/offlineProfitUI active=False", doubled);

                // Thirty seconds away is too short: no popup.
                SetBack(save, 30);
                string soon = Play(save, "wait 0.3\nshow Canvas/panels/offlineProfitUI");
                Assert.Contains("[show] Canvas/panels/offlineProfitUI active=False", soon);
            }
        }

        /// <summary>
        /// A trading ship lets eight seconds pass for a gift and a chest to arrive; the chest is
        /// then tapped five times.
        /// </summary>
        [Fact]
        public void GiftsAndChestsArriveAfterTheTutorialAndAChestPaysPerTap()
        {
            string chest = "Canvas/roadFaceGroup/chest(Clone)";
            string output = Play(AfterTutorial(), "drag Canvas/shipFewPanel/0/face Canvas/road 280 350\nwait 8\nshow Canvas/shipFewPanel/1/face\n"
                + string.Concat(Enumerable.Repeat("tap " + chest + "\nwait 0.1\n", 4)) + "tap " + chest);
            Assert.Contains("赠送船id:", output);
            Assert.Contains("[show] Canvas/shipFewPanel/1/face active=True", output);
            // Echoed taps minus "no object" lines must be 4: four taps hit the chest and the fifth
            // finds it gone.
            Assert.Equal(4, Regex.Matches(output, "> tap " + Regex.Escape(chest)).Count - Regex.Matches(output, "no object at").Count);
            Assert.Contains("no object at " + chest, output);
        }

        /// <summary>
        /// Switches the language tab, opens the links panel and follows the first link, then closes
        /// the menu.
        /// </summary>
        [Fact]
        public void SettingsMenuChangesLanguageSoundAndLinks()
        {
            string save = AfterTutorial();
            string output = Play(save, @"
tap Canvas/setup/menu/menuBtn
wait 0.5
show Canvas/setup/menu/open
tap Canvas/setup/menu/open/langBtn
wait 0.5
tap Canvas/setup/menu/lang/tab1
show Canvas/setup/menu/open
tap Canvas/setup/menu/open/gameBtn
wait 0.5
tap Canvas/setup/menu/ads/ad0
tap Canvas/setup/menu/menuBtn
wait 0.5
show Canvas/setup/menu/open");
            Assert.Contains("[show] Canvas/setup/menu/open active=True", output);
            Assert.Equal("繁體中文", Shown(output, "open/langTxt"));
            Assert.Equal("更多遊戲", Shown(output, "open/gameTxt"));
            Assert.Contains("LinkApp: store page", output);
            Assert.Contains("[show] Canvas/setup/menu/open active=False", output);
            // A second launch on the same save must still show the chosen language.
            string again = Play(save, "wait 0.2\ntap Canvas/setup/menu/menuBtn\nwait 0.2\nshow Canvas/setup/menu/open");
            Assert.Equal("繁體中文", Shown(again, "open/langTxt"));
        }

        /// <summary>
        /// Three runs on one save: sign out and sign in with Facebook, then a relaunch that signs
        /// out, then one that signs in with Google.
        /// </summary>
        [Fact]
        public void SignInIsRememberedAndSignOutClearsIt()
        {
            string save = AfterTutorial();
            // The F3 level-up comes after signing in, so it is reported through the Facebook
            // helper.
            string first = Play(save, "tap Canvas/setup/menu/menuBtn\ntap Canvas/setup/menu/open/exitBtn\nwait 0.2\ntap Canvas/panels/signUI/plats/fb\nwait 0.3\nshow Canvas/panels/alert\ntap Canvas/setup/menu/menuBtn\nwait 0.4\ntap Canvas/setup/menu/open/shardBtn\nkey F3\nwait 0.2");
            Assert.Equal("Signed in with Facebook", Shown(first, "alert/bg/txt"));
            Assert.Contains("FacebookHelpers(java): Share", first);
            Assert.Contains("FacebookHelpers(java): SetData levelup", first);
            // The saved platform is printed at launch before the sign-out.
            string second = Play(save, "wait 0.3\ntap Canvas/setup/menu/menuBtn\nwait 0.4\ntap Canvas/setup/menu/open/exitBtn\nwait 0.3\nshow Canvas/panels/alert");
            Assert.Contains("signPlat:Facebook", second);
            Assert.Equal("Signed out of Facebook", Shown(second, "alert/bg/txt"));
            // After the sign-out, the sign-in panel opens at launch again.
            string third = Play(save, "wait 0.3\nshow Canvas/panels/signUI\ntap Canvas/panels/signUI/plats/google\nwait 0.3\ntap Canvas/setup/menu/menuBtn\nwait 0.4\ntap Canvas/setup/menu/open/rankBtn");
            Assert.Contains("[show] Canvas/panels/signUI active=True", third);
            Assert.Contains("GoogleHelpers(java): ShowLeaderboard highscores", third);
        }

        /// <summary>
        /// The first run changes money, level, speed and sound, then pauses so the game is written
        /// out; the second must restore all of it.
        /// </summary>
        [Fact]
        public void SaveKeepsTheGameAndFallsBackToTheBackup()
        {
            string save = AfterTutorial();
            // The voice button mutes sound before the pause, so the mute is saved too.
            string first = Play(save, "tap Canvas/buyG/buy1Btn\nkey F3\nwait 1.2\ntap Canvas/spdBtn/btn\ntap Canvas/setup/menu/menuBtn\ntap Canvas/setup/menu/open/voiceBtn\npause\nresume\nwait 1.2\nshow Canvas/allMoney\nshow Canvas/lvTxt");
            string output = Play(save, "show Canvas/spdTxt\nwait 1.2\nshow Canvas/allMoney\nshow Canvas/lvTxt\nshow Canvas/shipFewPanel/1/face\ntap Canvas/buyG/buy1Btn");
            Assert.Contains("[show] Canvas/spdTxt active=True", output);
            Assert.Equal(Shown(first, "allMoney/txt"), Shown(output, "allMoney/txt"));
            Assert.Equal(Shown(first, "lvTxt"), Shown(output, "lvTxt"));
            Assert.Contains("[show] Canvas/shipFewPanel/1/face active=True", output);
            // The buy in the second run must be silent because the mute was restored.
            Assert.DoesNotContain("sound buy", output);

            // Three bytes cannot be read as a save, so the next launch must fall back to "data1".
            File.WriteAllBytes(Path.Combine(save, "data"), new byte[] { 1, 2, 3 });
            string restored = Play(save, "wait 1.2\nshow Canvas/allMoney\nshow Canvas/lvTxt");
            Assert.Equal(Shown(first, "lvTxt"), Shown(restored, "lvTxt"));
            // A fresh game would show 500, so any other figure shows the backup was used.
            Assert.NotEqual("500", Shown(restored, "allMoney/txt"));
        }

        /// <summary>
        /// A local server stands in as HTTP proxy and records what the game posts during its first
        /// 1.5 s.
        /// </summary>
        [Fact]
        public void AnalyticsPostsAFormAtLoginAndTutorialSteps()
        {
            string output, posted;
            long start = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Received is read inside the using block, before the server is disposed.
            using (var server = new LocalHttp())
            {
                output = Play(NewSave(), "wait 1.5", env: new Dictionary<string, string> { { "HTTP_PROXY", server.Url } });
                posted = server.Received;
            }
            long end = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Assert.Contains("POST http://analytics.example/index.php/Admin/Analysis/index", posted);
            Assert.Contains("loginGame=1", posted);
            Assert.Contains("completeClicks=1", posted);
            Assert.Contains("Event COMPLETE", output);
            var happened = Regex.Matches(posted, "happenTime=(\\d+)").Select(m => long.Parse(m.Groups[1].Value)).ToArray();
            Assert.NotEmpty(happened);
            // Each happenTime is in Unix seconds and must fall inside the test's own start and
            // end, with one second of slack either side.
            Assert.All(happened, time => Assert.InRange(time, start - 1, end + 1));
        }

        /// <summary>
        /// Visits the mall twice to set a sale ship, resets it with F1, then F4 brings a chest.
        /// </summary>
        [Fact]
        public void DebugKeysResetTheSaleGiftExperienceAndAChest()
        {
            string output = Play(AfterTutorial(), @"
key F3
wait 0.2
tap Canvas/panels/lvUpUI/btn
" + UnlockBest + @"tap Canvas/panels/newShipUI/btn1
tap Canvas/buyG/mallBtn
tap Canvas/panels/mall/closeBtn
tap Canvas/buyG/mallBtn
tap Canvas/panels/mall/closeBtn
key F1
wait 0.1
tap Canvas/buyG/mallBtn
key F4
wait 0.2
show Canvas/lvTxt
show Canvas/roadFaceGroup/chest(Clone)");
            Assert.Contains("赠送船id:9", output);
            Assert.Equal("4", Shown(output, "lvTxt"));
            var sale = Regex.Matches(output, "vo.onSaleShip:(\\d+)").Select(m => m.Groups[1].Value).ToArray();
            // The printed sale ship goes 0, 9, 0: none, ship 9 on sale, and none again after F1.
            Assert.Equal(new[] { "0", "9", "0" }, sale);
            Assert.Contains("[show] Canvas/roadFaceGroup/chest(Clone) active=True", output);
        }

        /// <summary>
        /// After a pause and resume, "data10" must hold a clock record with a small offset and a
        /// recent timestamp.
        /// </summary>
        [Fact]
        public void ClockGuardKeepsItsOffsetAcrossPause()
        {
            string save = NewSave();
            Play(save, "wait 0.2\npause\nwait 1.2\nresume\nwait 0.2");
            var vo = XFile.GetProtobufFile<TimerVo>(Path.Combine(save, "data10"));
            Assert.NotNull(vo);
            Assert.InRange(vo.offset, -2, 2);
            Assert.InRange(vo.timestamp, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 30, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            string editor = NewSave();
            // With the Editor platform argument, no "data10" file is written.
            Play(editor, "wait 0.2", "--platform Editor");
            Assert.False(File.Exists(Path.Combine(editor, "data10")));
        }

        /// <summary>
        /// UnlockThird buys twice and merges twice; the sound is then muted before a third buy.
        /// </summary>
        [Fact]
        public void SoundsFollowTheGameAndStopWhenMuted()
        {
            string output = Play(AfterTutorial(), UnlockThird + @"tap Canvas/setup/menu/menuBtn
tap Canvas/setup/menu/open/voiceBtn
tap Canvas/buyG/buy1Btn
wait 0.3");
            Assert.Contains("sound buy volume 1", output);
            Assert.True(output.IndexOf("sound merge1") < output.IndexOf("sound merge2") && output.IndexOf("sound merge1") > 0, output);
            Assert.Contains("sound upgrade volume 1", output);
            // Two buy sounds from UnlockThird, and none for the buy after muting.
            Assert.Equal(2, Regex.Matches(output, "sound buy").Count);
        }
    }
}
