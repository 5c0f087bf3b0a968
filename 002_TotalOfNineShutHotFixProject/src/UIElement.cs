/*
 * Base for element scripts: SetHotFix_Procedure stores the HotFix_UIElement as both
 * TargetUIElement and Target, which subclasses read in Awake.
 */
using static Framework;

namespace TotalOfNineShut_HotFix_Project
{
    public class UIElement : Mono
    {
        public HotFix_UIElement TargetUIElement { get; private set; }

        public void SetHotFix_Procedure(HotFix_UIElement hotFix_UIElement)
        {
            this.TargetUIElement = hotFix_UIElement;
            this.Target = hotFix_UIElement;
        }
    }
}
