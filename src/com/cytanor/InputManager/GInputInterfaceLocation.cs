/*
 * Declares a location interface type and three subclasses for altitude, latitude and longitude.
 * Each declares only an empty parameterless constructor, so every member comes from
 * GInputInterfaceBase.
 */
using UnityEngine;

namespace com.cytanor.InputManager
{
    public class GInputInterfaceLocation : GInputInterfaceBase, GInputInterface
    {
        public GInputInterfaceLocation()
        {
        }
    }

    public class GInputInterfaceLocationAltitude : GInputInterfaceLocation, GInputInterface
    {
        public GInputInterfaceLocationAltitude()
        {
        }
    }
    public class GInputInterfaceLocationLatitude : GInputInterfaceLocation, GInputInterface
    {
        public GInputInterfaceLocationLatitude()
        {
        }
    }
    public class GInputInterfaceLongitude : GInputInterfaceLocation, GInputInterface
    {
        public GInputInterfaceLongitude()
        {
        }
    }
}
