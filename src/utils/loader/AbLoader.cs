/*
 * Loads one asset bundle entry from resHost plus the item's path, starting as soon as the loader
 * is built, and estimates the bytes received.
 */
using managers;
using scene.main.loading;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace utils.loader
{
    public class AbLoader : Loader
    {
        public readonly AbItem item;
        public string res;

        public AbLoader(string resHost, AbItem item) : base(resHost + item.res)
        {
            this.item = item;
            this.res = item.res;
        }

        //记录加载的数据量
        public float bytesDownloaded
        {
            get
            {
                if (www != null)
                {
                    // Scales the item's listed size by download progress: size 2000 at 0.25 gives
                    // 500. Before the request exists it reports 0.
                    return item.size * www.downloadProgress;
                }
                return 0;
            }
        }

        public void Dispose()
        {
            base.www.Dispose();
        }
    }
}
