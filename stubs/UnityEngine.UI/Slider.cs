// Stand-in for Unity UI's Slider: a value kept between 0 and 1.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : UIBehaviour
    {
        [SerializeField] private float m_Value;

        /// <summary>Clamped between 0 and 1.</summary>
        public float value
        {
            get => Mathf.Clamp01(m_Value);
            set => m_Value = Mathf.Clamp01(value);
        }
    }
}
