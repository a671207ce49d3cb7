// Stand-in for LeanTweenType (LeanTween 2.x tweening library, not available here).
public enum LeanTweenType
{
    linear,
    easeInOutQuad,
    easeInQuart,
    easeOutExpo,
    easeInBounce,
    easeOutBounce
}
