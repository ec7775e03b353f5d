/*
 * Holds a supply's height, its key and order within a stack.
 */
using UnityEngine;

namespace Cynora.ProjectZ
{
    public class SupplyController : MonoBehaviour
    {
        public int height;
    }
}
