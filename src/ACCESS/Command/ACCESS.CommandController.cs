/*
 * A contract for anything that reports, through InProgress, whether it is still running.
 */
using UnityEngine;

namespace ACCESS.Command
{
    public interface IWaiter {
        bool InProgress();
    }

}
