/*
 * Tab header state: data pairs it with content, and isDefaultHeader marks the initial pick.
 * Selected and Unselected swap targetImage's sprite and do nothing when targetImage is unset.
 */
using UnityEngine.UI;

public class PaginationHeader : UnityEngine.MonoBehaviour
{
    public bool isDefaultHeader;
    public int data;
    public Image targetImage;
    public UnityEngine.Sprite selectedSprite;
    public UnityEngine.Sprite unselectedSprite;
    public Image iconImage;

    public void Selected()
    {
        if (targetImage)
        {
            targetImage.sprite = selectedSprite;
        }
    }

    public void Unselected()
    {
        if (targetImage)
        {
            targetImage.sprite = unselectedSprite;
        }
    }
}
