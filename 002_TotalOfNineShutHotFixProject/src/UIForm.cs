/*
 * Base for hot-fix UI forms: it holds the HotFix_UI it belongs to, set through SetHotFix_UI, and
 * offers empty virtual hooks named after Unity's lifecycle and the form's open and close.
 * Subclasses such as GamePrefaceForm override the hooks they need and reach their elements through
 * Target.
 */
using UnityEngine;

namespace TotalOfNineShut_HotFix_Project 
{
    public class UIForm
    {
        public HotFix_UI Target { get; private set; }
    
        public void SetHotFix_UI(HotFix_UI hotFix_UI)
        {
            Target = hotFix_UI;
        }
        protected virtual void Awake()
        {
    
        }   
        protected virtual void Start()
        {
    
        }
        protected virtual void Update()
        {
    
        }
        protected virtual void LateUpdate()
        {
    
        }
        protected virtual void FixedUpdate()
        {
    
        }
        protected virtual void OnEnable()
        {
    
        }
        protected virtual void OnDisable()
        {
    
        }
        protected virtual void OnDestroy()
        {
    
        }

        protected virtual void OnApplicationQuit()
        {
    
        }
        protected virtual void OnInit()
        {

        }
        protected virtual void OnOpen()
        {

        }
        protected virtual void OnClose()
        {

        }
    }

}
