/*
 * Empty MonoBehaviour with no fields or methods, serving as a component type.
 */
using UnityEngine;

public class Pausable : MonoBehaviour
{

}
