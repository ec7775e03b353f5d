namespace Cynora.Timers
{
    /// <summary>
    /// Timer expired event signature.
    /// </summary>
    public delegate void TimerExpiredHandler(TimerManager o, TimerExpiredEventArgs e);
}
