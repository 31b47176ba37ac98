/*
 * Drives a slide-out settings menu with a language panel and an ad panel. The constructor wires
 * each button to a handler, hides the sub-panels, fills a language TabGroup from C.list and
 * applies the stored mute setting. ClickMenu, ClickLang and ClickAdGame each flip one of three
 * booleans (isExpand, isLangExpand, isAdExpand) and tween their panel along local x. A panel is
 * activated before it slides in, and deactivated only in the tween's completion callback, so it
 * stays visible while it slides out. The language and ad panels are never open together, and
 * closing the menu closes whichever one is open. Init is meant to run after construction to select
 * the saved or default language.
 */
using DG.Tweening;
using framwork.cc;
using managers;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using uihandler;
using plat;
using utils;

namespace game.ui
{
    public class SetupUI
    {
        private Transform menu;
        private Transform lang;
        private Transform open;
        private bool isExpand;
        private bool isLangExpand;
        private bool isAdExpand;
        private Image black;
        private TabGroup tab;
        private Text langTxt;
        private Transform voiceOpen;
        private Transform voiceClose;
        private Transform ads;
        private LocalTextFiled loginTxt;
        /// <summary>
        /// Slide distance shared by the menu, language and ad panels: an open panel sits at local x
        /// = w and a closed one at 0.
        /// </summary>
        const int w = 460;

        public SetupUI(Transform transform)
        {
            menu = transform.Find("menu");
            menu.GetChild<Button>("menuBtn").onClick.AddListener(ClickMenu);

            black = transform.GetChild<Image>("black");
            transform.GetChild<Button>("black").onClick.AddListener(ClickMenu);

            lang = menu.Find("lang");
            ads = menu.Find("ads");

            open = menu.Find("open");
            langTxt = open.GetChild<Text>("langTxt");
            var adText = open.GetChild<Text>("adTxt");
            LocalTextFiled ad = adText.gameObject.AddComponent<LocalTextFiled>();
            ad.SetText("获取免广告版本");
            Text gameT = open.GetChild<Text>("gameTxt");
            LocalTextFiled game = gameT.gameObject.AddComponent<LocalTextFiled>();
            game.SetText("更多游戏");
            open.GetChild<Text>("rankTxt").gameObject.AddComponent<LocalTextFiled>().SetText("排行榜");
            // loginTxt is kept as a field so ClickMenu can relabel it from the sign-in state each
            // time the menu opens.
            loginTxt = open.GetChild<Text>("exitTxt").gameObject.AddComponent<LocalTextFiled>();
            open.GetChild<Text>("shardTxt").gameObject.AddComponent<LocalTextFiled>().SetText("分享");

            menu.GetChild<Button>("open/langBtn").onClick.AddListener(ClickLang);
            menu.GetChild<Button>("open/gameBtn").onClick.AddListener(ClickAdGame);
            menu.GetChild<Button>("open/exitBtn").onClick.AddListener(ClickSign);
            menu.GetChild<Button>("open/shardBtn").onClick.AddListener(ClickShard);
            menu.GetChild<Button>("open/rankBtn").onClick.AddListener(ClickRank);

            ads.transform.GetChild<Button>("ad0").onClick.AddListener(ClickAd0);

            // Sub-panels start inactive; the toggle methods activate them when they open.
            open.gameObject.SetActive(false);
            lang.gameObject.SetActive(false);
            ads.gameObject.SetActive(false);

            // Tab labels follow C.list order, so tab index i corresponds to C.list[i] in
            // SelectLang and Init.
            List<string> names = new List<string>();
            foreach (CItem item in C.list)
            {
                names.Add(item.name);
            }
            tab = new TabGroup(lang, SelectLang);
            tab.SetData(names.ToArray(), 0, 0);

            var btn = open.GetChild<Button>("voiceBtn");
            btn.onClick.AddListener(ClickVoice);
            voiceOpen = btn.transform.Find("open");
            voiceClose = btn.transform.Find("close");

            // Syncs the voice icons and sound volume with the persisted noVolume flag at
            // construction.
            RefreshV();
        }
        private void ClickRank()
        {
            Proxies.plat.ShowRank();
        }

        private void ClickShard()
        {
            Proxies.plat.Share(C.c("作为一名杰出的船长，我的帝国被我经营得如此强大。"));
        }

        private void ClickSign()
        {
            // A Facebook or Google sign-in counts as signed in, so the button signs out; any other
            // signPlat value opens sign-in. This button lives in the open menu, so the ClickMenu
            // call afterwards toggles the menu closed.
            bool isFB = Proxies.player.vo.signPlat == PlatPlugins.signFacebook;
            bool isGoogle = Proxies.player.vo.signPlat == PlatPlugins.signGoogle;
            if (isGoogle||isFB)
            {
                Proxies.plat.SignOut();
            }
            else
            {
                Proxies.plat.ShowSignin();
            }
            ClickMenu();
        }

        private void ClickVoice()
        {
            // openNow is the current sound-on state, and storing it as noVolume inverts the flag:
            // sound on becomes muted, and muted becomes on.
            bool openNow = !Proxies.player.vo.noVolume;
            Proxies.player.vo.noVolume = openNow;
            RefreshV();
        }

        private void RefreshV()
        {
            bool openNow = !Proxies.player.vo.noVolume;
            voiceOpen.gameObject.SetActive(openNow);
            voiceClose.gameObject.SetActive(!openNow);
            // Mute is all or nothing: both SetVolume arguments are 100 when sound is on and 0 when
            // muted.
            var volume = openNow ? 100 : 0;
            Proxies.sound.SetVolume(volume, volume);
        }
        public void Init()
        {
            string langType;
            // A null stored language falls back to C.GetNormalLang(). The loop keeps the last
            // matching index, and idx stays 0 when no type matches, so an unknown language selects
            // C.list[0].
            if (Proxies.player.vo.language == null)
            {
                langType = C.GetNormalLang();
            }
            else
            {
                langType = Proxies.player.vo.language;
            }
            int idx = 0;
            for (int i = 0; i < C.list.Length; i++)
            {
                if (C.list[i].type == langType)
                {
                    idx = i;
                }
            }

            tab.Select(idx, false);
        }
        private void SelectLang(int idx)
        {
            // idx indexes C.list directly because the tabs were built in C.list order. The menu's
            // language label shows the chosen entry's name.
            CItem item = C.list[idx];
            Proxies.player.ChangeLanguage(item.type);

            langTxt.text = item.name;
        }


        private void ClickMenu()
        {
            // The targets read isExpand before it flips. Opening slides the menu to w and fades
            // the overlay to white; closing slides it back to 0 and fades the overlay to clear.
            menu.transform.DOLocalMoveX(isExpand ? 0 : w, 0.3f);
            Tweener tween = black.DOColor(isExpand ? Color.clear : Color.white, 0.3f);
            tween.onComplete = AniDone;

            // On opening, the overlay and panel are activated at once so the tween is visible.
            // Share shows only for a Facebook sign-in and rank only for a Google sign-in, and the
            // login label matches the signed-in state.
            if (!isExpand)
            {
                black.gameObject.SetActive(true);
                open.gameObject.SetActive(true);

                bool isFB = Proxies.player.vo.signPlat == PlatPlugins.signFacebook;
                bool isGoogle = Proxies.player.vo.signPlat == PlatPlugins.signGoogle;

                open.Find("shardBtn").gameObject.SetActive(isFB);
                open.Find("shardTxt").gameObject.SetActive(isFB);
                open.Find("rankBtn").gameObject.SetActive(isGoogle);
                open.Find("rankTxt").gameObject.SetActive(isGoogle);
                loginTxt.SetText((isGoogle || isFB) ? "退出登录" : "帐号登录");
            }
            // After closing, an open sub-panel is toggled shut too, so it is not still slid out
            // the next time the menu opens.
            isExpand = !isExpand;
            if (!isExpand)
            {
                if (isAdExpand)
                {
                    ClickAdGame();
                }
                if (isLangExpand)
                {
                    ClickLang();
                }
            }
        }
        /// <summary>
        /// Reads isExpand when the fade ends, so the overlay and panel are hidden only if the menu
        /// is closed at that moment.
        /// </summary>
        private void AniDone()
        {
            black.gameObject.SetActive(isExpand);
            open.gameObject.SetActive(isExpand);
        }

        private void ClickLang()
        {
            // When isAdExpand is true, isLangExpand is false, so the nested ClickAdGame closes the
            // ad panel without calling back into ClickLang.
            if (isAdExpand)
            {
                ClickAdGame();
            }
            isLangExpand = !isLangExpand;
            // The target uses the already flipped flag: opening slides to w, closing slides to 0.
            // The panel is deactivated later in LangAniDone.
            Tweener tween = lang.transform.DOLocalMoveX(!isLangExpand ? 0 : w, 0.3f);
            tween.onComplete = LangAniDone;

            if (isLangExpand)
            {
                lang.gameObject.SetActive(true);
            }
        }

        private void LangAniDone()
        {
            lang.gameObject.SetActive(isLangExpand);
        }

        private void ClickAdGame()
        {
            // Mirrors ClickLang: the language panel is closed first, and that call cannot recurse
            // because the ad panel is closed at that point.
            if (isLangExpand)
            {
                ClickLang();
            }
            isAdExpand = !isAdExpand;
            Tweener tween = ads.transform.DOLocalMoveX(!isAdExpand ? 0 : w, 0.3f);
            tween.onComplete = adsAniDone;

            if (isAdExpand)
            {
                ads.gameObject.SetActive(true);
            }
        }

        private void adsAniDone()
        {
            ads.gameObject.SetActive(isAdExpand);
        }

        private void ClickAd0()
        {
            Proxies.plugins.ShowGooglePlay("your.store.package.id");
        }
    }
}
