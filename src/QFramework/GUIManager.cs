/*
 * Keeps one UIRoot that survives scene loads, with one child per UILayer name, so a layer is found
 * by using its enum value as a child index. That holds while the enum's values run 0, 1, 2 and so
 * on in order. SetResolution must run before LoadPanel or UnLoadPanel, since both use the root
 * directly.
 */
using UnityEngine;

namespace QFramework
{
    /// <summary>
    /// 界面管理：UIRoot 跨场景保留，其下按 UILayer 分层加载 Resources 中的界面。
    /// </summary>
    public static class GUIManager
    {
        private static RectTransform mUIRoot;

        /// <summary>
        /// 设计分辨率即 UIRoot 的大小；首次调用时创建 UIRoot 与各层。
        /// </summary>
        public static void SetResolution(float width, float height, float matchWidthOrHeight)
        {
            if (!mUIRoot)
            {
                mUIRoot = new GameObject("UIRoot", typeof(RectTransform)).GetComponent<RectTransform>();
                Object.DontDestroyOnLoad(mUIRoot.gameObject);
                foreach (string layer in System.Enum.GetNames(typeof(UILayer)))
                {
                    new GameObject(layer, typeof(RectTransform)).transform.SetParent(mUIRoot, false);
                }
            }
            // Later calls only resize the existing root.
            mUIRoot.sizeDelta = new Vector2(width, height);
        }

        /// <summary>
        /// 在该层实例化界面并以界面名命名；Common 层同时只显示一个界面，新界面替换旧界面。
        /// </summary>
        public static GameObject LoadPanel(string panelName, UILayer layer)
        {
            Transform parent = mUIRoot.GetChild((int)layer);
            if (layer == UILayer.Common)
            {
                for (int i = 0; i < parent.childCount; i++)
                {
                    // Unity's Destroy waits until the end of the frame, so childCount stays the
                    // same during the loop and every old panel is reached.
                    Object.Destroy(parent.GetChild(i).gameObject);
                }
            }
            GameObject panel = Object.Instantiate(Resources.Load<GameObject>(panelName), parent);
            // In Unity, Instantiate names the copy with a (Clone) suffix, so renaming it lets
            // UnLoadPanel match the plain resource name.
            panel.name = panelName;
            return panel;
        }

        public static void UnLoadPanel(string panelName)
        {
            for (int layer = 0; layer < mUIRoot.childCount; layer++)
            {
                Transform parent = mUIRoot.GetChild(layer);
                for (int i = 0; i < parent.childCount; i++)
                {
                    if (parent.GetChild(i).name == panelName)
                    {
                        Object.Destroy(parent.GetChild(i).gameObject);
                    }
                }
            }
        }
    }
}
