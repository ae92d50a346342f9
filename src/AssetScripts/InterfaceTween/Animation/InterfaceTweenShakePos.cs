/*
 * Declares a Unity component type that has no fields, methods or behaviour.
 */
using UnityEngine;
using System.Collections;

public class InterfaceTweenShakePos : MonoBehaviour 
{
}
