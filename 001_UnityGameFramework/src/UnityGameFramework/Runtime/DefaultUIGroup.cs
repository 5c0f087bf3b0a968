/*
 * Implements a UI group as a full-screen container whose children are forms. Initialize stores the
 * name and sort flag and stretches the group over its parent. SetDepth gives the group its own
 * canvas sorting order. When a form first joins, OnFormFirstAddGroup can reorder the children by
 * form depth. Open, close and destroy act directly on the GameObject.
 */
namespace UnityGameFramework.Runtime
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// UI组脚本
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    [RequireComponent(typeof(GraphicRaycaster))]
    public sealed class DefaultUIGroup : MonoBehaviour, IUIGroup
    {
        private string m_Name;
        private bool m_IsSortGroup;

        /// <summary>
        /// UI组是否打开
        /// </summary>
        public bool IsOpen => gameObject.activeSelf;

        /// <summary>
        /// IUIGroup组件
        /// </summary>
        public MonoBehaviour Target => this;

        /// <summary>
        /// UI组名称
        /// </summary>
        public string Name => m_Name;

        /// <summary>
        /// 初始化名字
        /// </summary>
        /// <param name="uiGroupName">名字</param>
        public void Initialize(string uiGroupName, bool isSortGroup)
        {
            m_Name = uiGroupName;
            m_IsSortGroup = isSortGroup;
            gameObject.layer = 5;//设置uilayer

            RectTransform rt = GetComponent<RectTransform>();
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.anchoredPosition = Vector2.zero;
            rt.sizeDelta = Vector2.zero;
            rt.localPosition = Vector2.zero;
        }

        /// <summary>
        /// 设置深度
        /// </summary>
        /// <param name="depth"></param>
        public void SetDepth(int depth)
        {
            Canvas canvas = gameObject.GetOrAddComponent<Canvas>();
            // Without overrideSorting, a nested Canvas inherits its parent's order, so the depth
            // would have no effect.
            canvas.overrideSorting = true;
            canvas.sortingOrder = depth;
        }

        #region 脚本使用实现

        public void OnInit()
        {
            transform.localScale = Vector3.one;
        }

        public void OnOpen()
        {
            transform.localScale = Vector3.one;
            gameObject.SetActive(true);
        }

        public void OnClose()
        {
            gameObject.SetActive(false);
        }

        public void OnDes()
        {
            Destroy(gameObject);
        }

        public void OnFormAddGroup(IUIForm uIForm)
        {

        }

        public void OnFormFirstAddGroup(IUIForm uIForm)
        {
            //排序优先级
            if (!m_IsSortGroup)
            {
                return;
            }
            //根据Form深度进行插入排序
            for (int i = 0; i < transform.childCount; i++)
            {
                IUIForm childForm = transform.GetChild(i).GetComponent<IUIForm>();
                // Children without an IUIForm component are skipped, and the form itself never
                // matches because its depth is not less than its own.
                if (childForm != null)
                {
                    if (uIForm.Depth < childForm.Depth)//深度比较
                    {
                        uIForm.Target.transform.SetSiblingIndex(i);
                        return;
                    }
                }
            }
        }
        #endregion
    }
}
