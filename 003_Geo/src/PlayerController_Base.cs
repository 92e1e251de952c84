/*
 * Declares an empty MonoBehaviour subclass with no fields or methods.
 */
using UnityEngine;

public class PlayerController_Base : MonoBehaviour
{
}
