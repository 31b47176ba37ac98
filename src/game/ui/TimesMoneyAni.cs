/*
 * Pooled money-multiplier effect. WakeUp moves the root to pos while keeping its z, then
 * reactivates and replays every child particle system and shows the money text through TimesAni.
 * When TimesAni finishes, its completion callback pushes this object back into its pool.
 */
using game.ani;
using game.model;
using UnityEngine;
using utils;

namespace game.ui
{
    public class TimesMoneyAni
    {
        public TimesMoneyAniPool pool;
        public bool inPool;
        private TimesAni timesAni;
        private GameObject ani;
        private ParticleSystem[] particles;
        public TimesMoneyAni(GameObject aniT, GameObject ani1, GameObject ani2)
        {
            this.ani = aniT;
            timesAni = new TimesAni(ani1, ani2, AniDone);
            particles = this.ani.GetComponentsInChildren<ParticleSystem>();
        }

        public void Sleep()
        {
        }

        public void WakeUp(Value money, Vector2 pos)
        {
            // Only x and y come from pos; z is kept so the effect stays at its depth.
            this.ani.transform.position = new Vector3(pos.x, pos.y, this.ani.transform.position.z);

            foreach (ParticleSystem p in particles)
            {
                p.gameObject.SetActive(true);
                p.Play();
            }
            timesAni.SetPos(pos);
            timesAni.Show(money.ValueString);
        }

        private void AniDone()
        {
            pool.Push(this);
        }
    }
}
