/*
 * Abstract base declaring data initialization and a post-return hook for record devices.
 */
using Qualalin.Util;

namespace Qualalin.Game
{
    public abstract class RecordDeviceBase
    {
        public abstract void InitData();
        public abstract void ReturnPostProcess();

    }
}
