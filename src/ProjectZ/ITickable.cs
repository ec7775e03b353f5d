/*
 * Contract for objects that are advanced once per tick with a TickerTime value.
 */
namespace Cynora.ProjectZ
{
    public interface ITickable
    {
        void Update(TickerTime time);
    }
}
