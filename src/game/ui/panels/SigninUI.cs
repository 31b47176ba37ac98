/*
 * Sign-in platform picker: Init shows it only when the player has no saved platform and otherwise
 * applies the saved one. Choosing Facebook or Google sets that platform and hides the panel; the
 * close button hides it without setting one.
 */
using framwork;
using managers;
using managers.events;
using UnityEngine;
using UnityEngine.UI;
using plat;
using utils;

namespace game.ui.panels
{
    public class SigninUI
    {
        private Transform transform;
        private Button closeBtn;
        public SigninUI(Transform transform)
        {
            this.transform = transform;
            closeBtn = transform.GetChild<Button>("closeBtn");
            closeBtn.onClick.AddListener(ClickClose);
            transform.GetChild<Button>("plats/fb").onClick.AddListener(ClickFb);
            transform.GetChild<Button>("plats/google").onClick.AddListener(ClickGoogle);
        }

        public void Init()
        {
            // A null or empty signPlat counts as never signed in.
            if (string.IsNullOrEmpty(Proxies.player.vo.signPlat))
            {
                transform.gameObject.SetActive(true);
            }
            else
            {
                Proxies.plat.SetSignPlat(Proxies.player.vo.signPlat);
            }
        }

        private void ClickGoogle()
        {
            // The chosen platform is passed on through Proxies.plat before the panel closes.
            Proxies.plat.SetSignPlat(PlatPlugins.signGoogle);
            ClickClose();
        }

        private void ClickFb()
        {
            Proxies.plat.SetSignPlat(PlatPlugins.signFacebook);
            ClickClose();
        }

        private void ClickClose()
        {
            transform.gameObject.SetActive(false);
        }
    }
}
