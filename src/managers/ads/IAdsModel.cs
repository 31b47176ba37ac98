using System;

namespace managers.ads
{
    /// <summary>
    /// An ad backend: rewarded video and banner, reporting through the callbacks given to Init.
    /// </summary>
    public interface IAdsModel
    {
        string GetName();

        void Init(Action loaded, Action rewarded, Action errors, Action bannerClick);

        bool IsValid();

        void Load();

        void Show();

        void ShowBanner();

        void RemoveBanner();
    }
}
