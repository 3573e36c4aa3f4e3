/*
 * Adds nothing to Enemy, so a skeleton runs the base behaviour unchanged.
 */
using UnityEngine;

public class Enemy_Skeleton : Enemy 
{
}
