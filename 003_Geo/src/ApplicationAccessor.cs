/*
 * An empty class that declares no members and has no behavior.
 */
using UnityEngine;


public class ApplicationAccessor {
}
