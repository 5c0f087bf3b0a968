// Stand-in for DOTween (DG.Tweening): the callback type.
namespace DG.Tweening
{
    public delegate void TweenCallback();
}
