/// <summary>
/// 界面切换动画: nll shows the panel as it is, flick pops it in.
/// </summary>
public enum UIAnEnum
{
    nll,
    flick
}
