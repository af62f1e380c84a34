/*
 * An empty component: it declares nothing beyond MonoBehaviour.
 */
using UnityEngine;

public class Cha_Weapon : MonoBehaviour {
}
