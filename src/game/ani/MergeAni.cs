using framework;
using game.model;
using game.ui;
using UnityEngine;

namespace game.ani
{
    /// <summary>
    /// The comboShip effect played on a box after a merge; it goes back to its pool when it ends.
    /// </summary>
    public class MergeAni
    {
        public bool inPool;
        public MergeAniPool pool;
        private GameObject gameObject;
        private ParticleSystem[] particles;
        private const float time = 0.6f;

        public MergeAni(GameObject gameObject)
        {
            this.gameObject = gameObject;
            particles = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }

        public void Sleep()
        {
            gameObject.SetActive(false);
        }

        public void WakeUp(ShipFactoryBox box)
        {
            gameObject.SetActive(true);
            gameObject.transform.position = box.GetFacePos();
            foreach (ParticleSystem p in particles)
            {
                p.Play(true);
            }
            Core.delay.SetTimeOut(Done, time);
        }

        private void Done()
        {
            pool.Push(this);
        }
    }
}
