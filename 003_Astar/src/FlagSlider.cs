/*
 * Places flag images along a slider. SetFlag splits its arguments into positions and sprites,
 * sizes flagHolder's children to the number of positions, then moves each child and gives it a
 * sprite. Awake caches the slider width that the positions are scaled by.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utility;

public class FlagSlider : MonoBehaviour
{
    public Slider targetSlider;
    public RectTransform flagHolder;
    public Image flagTemplate;

    private float width;

    private void Awake()
    {
        if (targetSlider == null)
        {
            targetSlider = GetComponent<Slider>();
        }

        if (targetSlider == null)
        {
            Debug.LogError("flag slider component is not find slider on body");
            return;
        }

        // Read once in Awake, so later changes to the slider's size don't move flags placed
        // afterwards.
        width = targetSlider.GetComponent<RectTransform>().rect.width;
    }


    public void SetFlag(params  object[] os)
    {
        List<float> flags = new List<float>();
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < os.Length; i++)
        {
            object o = os[i];
            switch (o)
            {
                // Floats and sprites may be mixed in any order; only their order within each type
                // matters for pairing.
                case float flag:
                    flags.Add(flag);
                    break;
                case Sprite sp:
                    sprites.Add(sp);
                    break;
                default:
                    Debug.LogError("set flag is error, param is must 'float' or 'sprite'");
                    break;
            }
        }

        // The loop below reads child i for every flag, so it relies on flagHolder having at least
        // flags.Count children after this call.
        Utility.Unity.ReorganizeChildCount(flagHolder, flagTemplate.transform, flags.Count);


        for (int i = 0; i < flags.Count; i++)
        {
            float flag = flags[i];
            Transform tf= flagHolder.GetChild(i);
            Vector3 pos= tf.localPosition;
            // Maps 0..1 across the width, centred on the holder's origin: width 200 and flag 0.25
            // give x = -100 + 50 = -50.
            pos.x = -(width * 0.5f) + width * flag;
            tf.localPosition = pos;
            Image image = tf.GetComponent<Image>();
            // The i-th sprite goes to the i-th flag; flags without a sprite keep their current
            // one, and extra sprites are ignored.
            if (image&&i<sprites.Count)
            {
                image.sprite = sprites[i];
            }
        }

    }

    public void UpdateSlider(float val)
    {
        if (targetSlider == null)
        {
            return;
        }

        targetSlider.value = val;
    }
}
