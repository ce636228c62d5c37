/*
 * Tags a GameObject with the WeaponType set on it in the Inspector.
 */
using UnityEngine;

public class BaseWeapon : MonoBehaviour
{
    public WeaponType weaponType;
}
