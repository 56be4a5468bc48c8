/*
 * Declares a compass interface type whose members all come from GInputInterfaceBase.
 */
using UnityEngine;

namespace com.cytanor.InputManager {
public class GInputInterfaceCompass : GInputInterfaceBase, GInputInterface
{

    // constructors
    public GInputInterfaceCompass()
    {
    }
}
}
