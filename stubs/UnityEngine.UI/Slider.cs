// Stand-in for Unity UI's Slider: a value kept between its limits.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : UIBehaviour
    {
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value;

        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }

        /// <summary>Clamped between minValue and maxValue.</summary>
        public float value
        {
            get => Mathf.Clamp(m_Value, m_MinValue, m_MaxValue);
            set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
        }
    }
}
