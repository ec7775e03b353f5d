/*
 * Archer shot-cycle states. IDLING is fixed at 0 and the rest are numbered on in declaration
 * order, so NOCKED is 3 and RELEASED is 8. Any code that compares or stores these as integers will
 * see the values shift if a state is inserted mid-list.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
    /// <summary>
    /// Demarcates between the known and unknown(for archer) archer animations.
    /// </summary>
    public enum ArcherState
    {
        /// <summary>
        /// Default state, player can tap the shoot button whenever he/she wants
        /// </summary>
        IDLING = 0,

        READYING,

        NOCKING,

        /// <summary>
        /// When fully in this state, tells the archer controller that player wants to shoot next.
        /// Player won't be able to turn this state off now.
        /// </summary>
        NOCKED,

        DRAWING,

        RELAXING,

        /// <summary>
        /// Default state after player is done drawing the bow, he/she can aim now. Movable bows need player to constantly touch
        /// the shooting button
        /// </summary>
        AIMING,

        RELEASING,

        RELEASED
    }
}
