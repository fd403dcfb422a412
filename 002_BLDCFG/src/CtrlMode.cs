namespace BLDC_FG
{
    /// <summary>
    /// 控制模式：按键或PWM
    /// </summary>
    public enum CtrlMode
    {
        KeyCtrl,
        PwmCtrl
    }
}
