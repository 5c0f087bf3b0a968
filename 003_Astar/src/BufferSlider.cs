/*
 * Makes selfSlider trail targetSlider: it eases down toward a lower target value and jumps
 * straight up to a higher one.
 */
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class BufferSlider : MonoBehaviour
{
    public Slider targetSlider;

    public Slider selfSlider;

    public float2 bufferSpeed;

    private void OnEnable()
    {
        selfSlider.value = targetSlider.value;
    }

    void Update()
    {
        if (targetSlider&&selfSlider)
        {
            if (targetSlider.value<selfSlider.value)
            {
                // The lerp factor grows with the gap; with bufferSpeed (0.05, 0.2) and a gap of
                // 0.5, t = 0.125, so a wider gap closes faster.
                float t = math.lerp(bufferSpeed.x, bufferSpeed.y, selfSlider.value- targetSlider.value);
                selfSlider.value = math.lerp(selfSlider.value, targetSlider.value,
                    t);                
            }
            else
            { 
                selfSlider.value = targetSlider.value;
            }

        }
    }
}
