/*
 * Sends merge-animation requests for a ShipFactoryBox to the one MergeAniPool this proxy owns,
 * through Pop.
 */
using UnityEngine;
using game.ui;
using game.events;
using game.model;

namespace managers
{
    public class AniProxy
    {
        private MergeAniPool mergePool = new MergeAniPool();
        public AniProxy()
        {
        }

        public void ShowMergeAni(ShipFactoryBox box)
        {
            mergePool.Pop(box);
        }
    }
}
