/*
 * StartedScriptTests launch the Player as a child process through GameRun.Play with --start and
 * inspect its output or the files it writes, while ComponentTests and LibraryTests call game
 * classes directly in this process. Those two classes call Engine.Ready in their constructors,
 * which xUnit runs before every test. They share the "engine" collection, so they never run in
 * parallel over shared state such as the current language. Time advances only through
 * Engine.Frames or PlayerLoop.Frame; Frames given a condition returns whether it came true within
 * the span given.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using component;
using framework.gui;
using framework.gui.canvas;
using framework.utils;
using framwork.cc;
using managers.ads;
using plat;
using scene.main.loading;
using uihandler;
using UnityEngine;
using UnityEngine.UI;
using utils.loader;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The scripts started on their own by the Player (--start TYPE).
    /// </summary>
    public class StartedScriptTests : GameRun
    {
        [Fact]
        public void ShipPathToolWritesTheRoadsTheGameReads()
        {
            // A minimal project tree is built in a fresh folder: an empty src/Game.csproj and a
            // copy of the real src/Data/settings.json. With that folder as working directory the
            // tool writes src/Resources/tweenPath.bytes there, and its bytes must match the
            // checked-in file.
            string src = Player.FindSrc();
            string dir = NewSave();
            Directory.CreateDirectory(Path.Combine(dir, "src", "Data"));
            File.WriteAllText(Path.Combine(dir, "src", "Game.csproj"), "");
            File.Copy(Path.Combine(src, "Data", "settings.json"), Path.Combine(dir, "src", "Data", "settings.json"));
            // The wait gives the started script time to run before the quit that Play appends.
            string output = Play(Path.Combine(dir, "save"), "wait 0.2", "--start ShipPath", cwd: dir);
            Assert.Contains("已保存路径", output);
            byte[] written = File.ReadAllBytes(Path.Combine(dir, "src", "Resources", "tweenPath.bytes"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "Resources", "tweenPath.bytes")), written);
        }

        [Fact]
        public void D1LogsTwoCatmullRomPointsThatAgree()
        {
            string output = Play(NewSave(), "wait 0.1", "--start D1");
            // The greedy .* spans from the first parenthesis to the last one on that line. An
            // absent label yields an empty group, so the NotEqual check keeps two missing points
            // from passing as equal.
            string p0 = Regex.Match(output, "p0(\\(.*\\))").Groups[1].Value;
            string p1 = Regex.Match(output, "p1(\\(.*\\))").Groups[1].Value;
            Assert.NotEqual("", p0);
            Assert.Equal(p0, p1);
        }
    }

    /// <summary>
    /// Components placed on objects, run by the engine stand-in in this process.
    /// </summary>
    [Collection("engine")]
    public class ComponentTests
    {
        public ComponentTests()
        {
            Engine.Ready();
        }

        static GameObject Ui(string name, Transform parent = null)
        {
            var go = new GameObject(name, true);
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        [Fact]
        public void LayoutFactoryStaggersItsChildrenInRows()
        {
            var group = Ui("layout");
            group.AddComponent<LayoutFactory>();
            for (int i = 0; i < 3; i++) Ui("c" + i, group.transform);
            // Worked layout: the first two children share the row at y 80, 260 apart; the third
            // starts a row at y -80, shifted by 130, half that spacing.
            var at = Enumerable.Range(0, 3).Select(i => ((RectTransform)group.transform.GetChild(i)).anchoredPosition).ToArray();
            Assert.Equal(new Vector2(0, 80), at[0]);
            Assert.Equal(new Vector2(260, 80), at[1]);
            Assert.Equal(new Vector2(130, -80), at[2]);
        }

        [Fact]
        public void LinkTextUnderlinesItsTextAndClicks()
        {
            var go = Ui("link");
            go.AddComponent<Text>().text = "Hello";
            int clicks = 0;
            var link = new LinkText(go.transform, () => clicks++);
            // Five underscores match the five letters of Hello; an object without a Text gives a
            // LinkText whose txt is null.
            Assert.Equal("_____", go.transform.Find("Underline").GetComponent<Text>().text);
            go.GetComponent<Button>().OnPointerClick(null);
            Assert.Equal(1, clicks);
            Assert.Null(new LinkText(Ui("plain").transform).txt);
        }

        [Fact]
        public void DelaySuicideCallsBackWhileStillPresentThenGoes()
        {
            var go = Ui("bomb");
            var das = go.AddComponent<DelaySuicide>();
            das.delay = 0.1f;
            bool presentAtCall = false;
            // Unity's == null reports a destroyed object as null, so presentAtCall being true
            // shows the callback ran before the destruction.
            das.sucideCall = () => presentAtCall = go != null;
            Assert.True(Engine.Frames(2, () => go == null));
            Assert.True(presentAtCall);
        }

        [Fact]
        public void ImageColliderOutTakesRaycastsOnlyOutsideItsCollider()
        {
            var image = Ui("out").AddComponent<ImageColliderOut>();
            // Raycasts count only while the pointer is off the collider; SendMessage calls
            // OnMouseOver and OnMouseExit by name.
            Assert.True(image.IsRaycastLocationValid(Vector2.zero, null));
            image.gameObject.SendMessage("OnMouseOver");
            Assert.False(image.IsRaycastLocationValid(Vector2.zero, null));
            image.gameObject.SendMessage("OnMouseExit");
            Assert.True(image.IsRaycastLocationValid(Vector2.zero, null));
        }

        [Fact]
        public void TabBtnShowsItsLabelSelectsAndClicks()
        {
            var go = Ui("tab");
            go.AddComponent<Image>();
            go.AddComponent<Button>();
            var selected = new Sprite { name = "on" };
            go.AddComponent<SpritePicker>().sprite = selected;
            var txt = Ui("txt", go.transform).AddComponent<Text>();
            txt.gameObject.AddComponent<ColorPicker>().color = Color.black;
            var alert = Ui("alert", go.transform);
            var tab = new TabBtn(go.transform, null, alert.transform);
            Assert.False(alert.activeSelf);
            TabBtn clicked = null;
            // The callback receives the TabBtn itself, whose idx is the 2 given here.
            tab.SetData("English", b => clicked = b, 2);
            Assert.Equal("English", txt.text);
            // Selecting takes the sprite from SpritePicker and the text color from ColorPicker,
            // and turns off the Image's raycastTarget.
            tab.Select(true);
            Assert.Same(selected, go.GetComponent<Image>().sprite);
            Assert.Equal(Color.black, txt.color);
            Assert.False(go.GetComponent<Image>().raycastTarget);
            go.GetComponent<Button>().OnPointerClick(null);
            Assert.Equal(2, clicked.idx);
            // SetActive(false) hides the alert too, even right after ShowAlert(true).
            tab.ShowAlert(true);
            tab.SetActive(false);
            Assert.False(txt.gameObject.activeSelf);
            Assert.False(alert.activeSelf);
        }

        [Fact]
        public void LocalTextFiledFollowsTheLanguageWhileEnabled()
        {
            C.ChangeLanguage(C.EN);
            var go = Ui("label");
            go.AddComponent<Text>();
            var field = go.AddComponent<LocalTextFiled>();
            // The format key is translated before 40 is filled in; in EN it reads 40 per second,
            // and switching to CHT rewrites it at once.
            field.SetText("{0} 每秒", 40);
            Assert.Equal("40 per second", field.Txt.text);
            C.ChangeLanguage(C.CHT);
            Assert.Equal("40 每秒", field.Txt.text);
            // While inactive the field ignores language changes; enabling it brings the text up to
            // the current language, which also applies a baseKey set before enabling.
            go.SetActive(false);
            C.ChangeLanguage(C.EN);
            Assert.Equal("40 每秒", field.Txt.text);
            go.SetActive(true);
            Assert.Equal("40 per second", field.Txt.text);

            var placed = Ui("placed");
            placed.SetActive(false);
            placed.AddComponent<Text>();
            placed.AddComponent<LocalTextFiled>().baseKey = "离线收益";
            placed.SetActive(true);
            Assert.Equal("Offline profit", placed.GetComponent<Text>().text);
        }
    }

    /// <summary>
    /// Library calls of the framework and the helpers.
    /// </summary>
    [Collection("engine")]
    public class LibraryTests
    {
        public LibraryTests()
        {
            Engine.Ready();
        }

        /// <summary>
        /// Worked numbers: 90061 s is 25 h 1 min, with no wrap at a day; 3725 s is 62 min 5 s, or 1
        /// h 2 min 5 s. DayOrHM gives 27:46 for 100000 s but whole days, 2, for 200000 s.
        /// </summary>
        [Fact]
        public void TimeFormatterWritesHoursMinutesAndDays()
        {
            Assert.Equal("25:01", TimeFormatter.hhmm(90061));
            Assert.Equal("62:05", TimeFormatter.mmss(3725));
            Assert.Equal("01:02:05", TimeFormatter.hhmmss(3725));
            Assert.Equal("27:46", TimeFormatter.DayOrHM(100000));
            Assert.Equal("2", TimeFormatter.DayOrHM(200000));
            Assert.Equal(1.5e12, TimeFormatter.ConvertDateTimeInt(TimeFormatter.ConvertIntDateTime(1.5e12)), 3);
        }

        [Fact]
        public void StyleWrapsRichTextAndPicksQualityColors()
        {
            Assert.Equal("<color=#FF0000>5</color>", Style.SetColor("5", Style.less));
            Assert.Equal("<b><size=20>x</size></b>", Style.SetBord(Style.SetSize("x", "20")));
            Assert.Equal(Style.strength, Style.GetQualityColor(6));
            Assert.Equal(Style.GetQualityColor(1), Style.GetQualityColor(0));
        }

        [Fact]
        public void EquationsEaseFromBToBPlusC()
        {
            // In the (t, b, c, d) order of the classic easing functions, d = 2 takes the value
            // from b = 10 to b + c = 14, passing 12 at t = 1.
            Assert.Equal(10f, Equations.easeInOutSine(0, 10, 4, 2), 4);
            Assert.Equal(12f, Equations.easeInOutSine(1, 10, 4, 2), 4);
            Assert.Equal(14f, Equations.easeInOutSine(2, 10, 4, 2), 4);
        }

        [Fact]
        public void CanvasPointsAndTouchesAreMeasuredFromTheCanvas()
        {
            var canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            // Both conversions subtract (360, 640): world x 400 lands at UI x 40, and the world
            // origin at (-360, -640).
            Assert.Equal(new Vector3(40, -640, 0), ScreenSize.WorldToUIPoint(canvas, new Vector3(400, 0, 0)));
            var my = new MyCanvas(canvas.gameObject);
            Assert.Equal(405f, my.size1080P.height, 2);
            Assert.Equal(437.5f, my.size1080P.y, 2);
            Assert.Equal(new Vector3(-360, -640, 0), my.WorldToUIPoint(Vector3.zero));
            // The touch at (100, 1280) is scaled by 0.5625 on both axes.
            Assert.Equal(new Vector2(56.25f, 720), new TouchEventArgs(new Vector2(100, 1280), 3).touchedPos);
        }

        [Fact]
        public void MonoObjectRunsCoroutinesOnItsObject()
        {
            var mono = new MonoObject();
            mono.UpdateGameObject(new GameObject("mono"));
            int steps = 0;
            System.Collections.IEnumerator Routine()
            {
                steps++;
                yield return null;
                steps++;
            }
            mono.StartCoroutine(Routine());
            // StartCoroutine runs the routine up to its first yield at once; the rest runs on a
            // later frame.
            Assert.Equal(1, steps);
            Assert.True(Engine.Frames(1, () => steps == 2));
        }

        [Fact]
        public void LogAndSharedInfoCarryTimeAndStatus()
        {
            var info = SharedInfo.CreateFromJSON("{\"status\":1,\"message\":\"id\"}");
            Assert.Equal(1, info.status);
            Assert.Equal("id", info.message);
            long before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            Assert.InRange(SharedInfo.GetTimeStamp(), before, before + 1000);
            // Log.C prints the message followed by the time in parentheses as hh:mm:ss and three
            // more digits.
            Assert.Matches("^load \\(\\d\\d:\\d\\d:\\d\\d \\d\\d\\d\\)", Engine.Printed(() => framework.log.Log.C("load")));
        }

        [Fact]
        public void PlatFindsByPluginNameAndCyclesEntries()
        {
            Assert.Equal("com.lorronex.shipmerger.wifi", Plat.GetPlatByName("wifi").appid);
            Assert.Null(Plat.GetPlatByName("none"));
            // Next wraps from the last entry c back to a; a value not in the list gives b.
            Assert.Equal("a", Plat.Next(new[] { "a", "b", "c" }, "c"));
            Assert.Equal("b", Plat.Next(new[] { "a", "b", "c" }, "x"));
            Assert.Equal(PlatPlugins.facebook, Plat.google.loginPlugins[0]);
        }

        [Fact]
        public void AbItemParsesNameMd5AndSize()
        {
            // Names read name_md5-size. A bare name leaves md5 null and size 0, IsSame compares
            // md5, and a non-numeric size throws FormatException.
            var item = new AbItem("ui_ab12-2048");
            Assert.Equal(("ui", "ab12", 2048L), (item.name, item.md5, item.size));
            var plain = new AbItem("ui");
            Assert.Equal(("ui", null, 0L), (plain.name, plain.md5, plain.size));
            Assert.True(item.IsSame(new AbItem("ui_ab12-2048")));
            Assert.False(item.IsSame(new AbItem("ui_ab13-2048")));
            Assert.Throws<FormatException>(() => new AbItem("ui-big"));
        }

        [Fact]
        public void LoadersReportCompleteOrError()
        {
            using var server = new LocalHttp();
            string host = server.Url + "/";
            var ok = new AbLoader(host, new AbItem("ui_ab12-2048"));
            // Paths holding /missing answer 404, which the Loader reports as ERROR; the AbLoader's
            // request gets 200 and COMPLETE.
            var missing = new Loader(host + "missing");
            string okResult = null, missingResult = null;
            ok.AddEventListener(com.jallevia.events.Event.COMPLETE, e => okResult = e.type);
            missing.AddEventListener(com.jallevia.events.Event.ERROR, e => missingResult = e.type);
            Assert.True(Engine.Frames(10, () => okResult != null && missingResult != null));
            // The expected 2048 is the size from the item name; the server body is only two bytes.
            Assert.Equal(2048f, ok.bytesDownloaded);
        }

        [Fact]
        public void AdBackendsLoadRewardAndFailThroughTheSameCallbacks()
        {
            // Both ad models share these counters, so the expected counts keep rising from the
            // Unity model into the Facebook one.
            int loaded = 0, rewarded = 0, errors = 0;
            var unity = new UnityAdsModel();
            unity.Init(() => loaded++, () => rewarded++, () => errors++, () => { });
            Assert.False(unity.IsValid());
            Assert.Contains("UnityAds: initialize YOUR_ANDROID_GAME_ID" + Environment.NewLine, Engine.Printed(unity.Load));
            Assert.True(Engine.Frames(3, () => loaded == 1));
            unity.Show();
            Assert.True(Engine.Frames(3, () => rewarded == 1));
            unity.Load();
            Assert.True(Engine.Frames(3, () => loaded == 2));

            var facebook = new FacebookAdModel();
            facebook.Init(() => loaded++, () => rewarded++, () => errors++, () => { });
            // The Facebook model calls the error callback once after Init, with no Load yet.
            Assert.True(Engine.Frames(1, () => errors == 1));
            facebook.Load();
            Assert.True(Engine.Frames(3, () => loaded == 3 && facebook.IsValid()));
            facebook.Show();
            // The reward after Show has not arrived after 0.5 but does within the next 3; the
            // banner calls only need to run without throwing.
            Assert.False(Engine.Frames(0.5, () => rewarded == 2));
            Assert.True(Engine.Frames(3, () => rewarded == 2));
            facebook.ShowBanner();
            facebook.RemoveBanner();
            facebook.ShowBanner();
        }
    }
}
