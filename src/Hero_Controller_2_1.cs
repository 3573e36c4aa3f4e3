/*
 * Empty component with no fields or behaviour.
 */
using UnityEngine;


public class Hero_Controller_2_1 : MonoBehaviour
{
}
