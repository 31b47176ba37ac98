/*
 * Shows a money amount in a label and, on each Update, plays a pulse and counts from the current
 * value to the new one over one second with an OutExpo ease. The count tween is built once, kept
 * alive and restarted.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using framwork;
using param;
using UnityEngine;
using UnityEngine.UI;
using utils;

namespace game.ui
{
    /// <summary>
    /// 金框
    /// </summary>
    public class MoneyUI
    {
        private DOTweenAnimation scaleAni;
        private Text txt;
        private Tweener numAni;
        // target money
        private Value money = 0;
        private Value goMoney = 0;
        private Value aniM = 0;
        public MoneyUI(Transform transform)
        {
            scaleAni = transform.gameObject.GetComponent<DOTweenAnimation>();
            txt = transform.GetChild<Text>("txt");
        }

        public void Init(Value v)
        {
            money = v;
            txt.text = money.ValueString;
        }

        // 更新 
        public void Update(Value updateV)
        {
            scaleAni.DORestart();
            goMoney.SetValue(updateV);
            // A nonzero aniM means a count is still mid-way, so it becomes the new start and the
            // label does not jump back.
            if (aniM != 0)
            {
                money.SetValue(aniM);
            }
            if (numAni == null)
            {
                numAni = DOTween.To(OnUpdate, 0, 60, 1f);
                numAni.OnComplete(UpdateDone);
                numAni.SetEase(Ease.OutExpo);
                numAni.SetAutoKill(false);
            }
            numAni.Restart();
        }

        private void UpdateDone()
        {
            money.SetValue(goMoney);
            txt.text = money.ValueString;
            aniM = 0;
        }

        private void OnUpdate(float v)
        {
            // The tween runs from 0 to 60, so v/60 is the fraction done: money 100, target 400 and
            // v 30 give 100 + 300 * 0.5 = 250.
            aniM = money + (goMoney - money) * (v / 60);
            txt.text = aniM.ValueString;
        }
    }
}
