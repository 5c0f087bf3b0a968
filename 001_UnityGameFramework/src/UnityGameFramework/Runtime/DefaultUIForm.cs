/*
 * Provides a base MonoBehaviour for UI forms that serves both as a form and as a poolable object.
 * Initialize supplies the form's info (name and depth), and OnInit prepares the object for UI
 * rendering. OnAddToGroup records the group and reparents the form, while OnOpen, OnClose and
 * OnDes show, hide or destroy the GameObject. IsOpen and IsDormant are opposites while the
 * GameObject exists, and both are false once Unity reports it destroyed.
 */
namespace UnityGameFramework.Runtime
{
    using UnityEngine;
    using UnityEngine.UI;

    public class DefaultUIForm : MonoBehaviour, IObject, IUIForm
    {
        private IUIFormInfo m_IUIFormInfo;

        private IUIGroup m_UIGroup;

        private Canvas m_Canvas;

        public string Name
        {
            // Name is empty and Depth is 0 until Initialize has supplied form info.
            get => !m_IUIFormInfo.IsNull() ? m_IUIFormInfo.Name : string.Empty;
        }

        /// <summary>
        /// 是否不在被使用
        /// </summary>
        public bool IsDormant => gameObject.Equals(null) ? false : !gameObject.activeSelf;

        /// <summary>
        /// IObject 目标对象
        /// </summary>
        object IObject.Target => this;

        /// <summary>
        /// 同IsDormant
        /// </summary>
        public bool IsOpen => gameObject.Equals(null) ? false : gameObject.activeSelf;

        /// <summary>
        /// IObject 自身标识
        /// </summary>
        public IObject IObject => this;

        /// <summary>
        /// MonoBehaviour
        /// </summary>
        public MonoBehaviour Target => this;
        /// <summary>
        /// UI深度
        /// </summary>
        public int Depth => m_IUIFormInfo.IsNull() ? 0 : m_IUIFormInfo.Depth;

        /// <summary>
        /// UI组
        /// </summary>
        public IUIGroup UIGroup => m_UIGroup;

        #region 脚本课用实现

        /// <summary>
        /// 初始化UIFrom信息
        /// </summary>
        /// <param name="uIFormInfo"></param>
        public void Initialize(IUIFormInfo uIFormInfo)
        {
            m_IUIFormInfo = uIFormInfo;

        }

        public virtual void OnInit()
        {
            // Uses the same layer number that DefaultUIGroup.Initialize sets, and adds a Canvas
            // and GraphicRaycaster only when they are missing, so the form has its own Canvas and
            // can receive pointer raycasts.
            gameObject.layer = 5;
            m_Canvas = gameObject.GetOrAddComponent<Canvas>();
            gameObject.GetOrAddComponent<UnityEngine.UI.GraphicRaycaster>();
        }

        public virtual void OnOpen()
        {
            gameObject.SetActive(true);
        }

        public virtual void OnClose()
        {
            gameObject.SetActive(false);
        }

        public void OnDes()
        {
            Destroy(gameObject);
        }

        public void OnAddToGroup(IUIGroup uIGroup)
        {
            m_UIGroup = uIGroup;
            // The group is stored before the virtual hook runs, so an override that changes
            // placement still leaves UIGroup set.
            OnAddToGroupVir(uIGroup);
        }

        public virtual void OnAddToGroupVir(IUIGroup uIGroup)
        {
            MonoBehaviour target = uIGroup.Target;
            transform.SetParent(target.transform);
            transform.localScale = Vector3.one;

            RectTransform rt = GetComponent<RectTransform>();
            // Zero-to-one anchors with zero size delta and zero position stretch the form to fill
            // its group exactly.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.anchoredPosition = Vector2.zero;
            rt.sizeDelta = Vector2.zero;
            rt.localPosition = Vector2.zero;
        }

        public void SetName(string objectName)
        {
        }

        #endregion
    }
}
