/*
 * Declares a MonoBehaviour with no members; it holds no state and defines no callbacks.
 */
using UnityEngine;

public class UIStarsOfLevels : MonoBehaviour
{
}
