/*
 * Declares a gyro interface type and four subclasses named W, X, Y and Z. Each declares only an
 * empty parameterless constructor, so every member they have is inherited from
 * GInputInterfaceBase.
 */
using UnityEngine;

namespace com.cytanor.InputManager
{
    public class GInputInterfaceGyro : GInputInterfaceBase, GInputInterface
    {
        public GInputInterfaceGyro()
        {
        }
    }

    public class GInputInterfaceGyroW : GInputInterfaceGyro, GInputInterface
    {
        public GInputInterfaceGyroW()
        {
        }
    }
    public class GInputInterfaceGyroX : GInputInterfaceGyro, GInputInterface
    {
        public GInputInterfaceGyroX()
        {
        }
    }
    public class GInputInterfaceGyroY : GInputInterfaceGyro, GInputInterface
    {
        public GInputInterfaceGyroY()
        {
        }
    }
    public class GInputInterfaceGyroZ : GInputInterfaceGyro, GInputInterface
    {
        public GInputInterfaceGyroZ()
        {
        }
    }
}
