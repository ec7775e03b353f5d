/*
 * Contract for pausable objects: Pause, Resume, and Paused reporting the current state.
 */
namespace Cynora.ProjectZ
{
    public interface IPauseable
    {
        bool Paused { get; }

        void Pause();

        void Resume();
    }
}
