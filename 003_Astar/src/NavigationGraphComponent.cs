/*
 * Declares an empty MonoBehaviour, attachable to GameObjects, with no behavior.
 */
using System.Collections.Generic;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Jobs;
using Unity.Mathematics;
using UnityEngine;

public class NavigationSurface : MonoBehaviour
{

}
