/*
 * Contract for a single Awake callback that receives a DCEntity.
 */
using System.Security.Cryptography;
using Unity.Entities;
using UnityEngine;

public interface IAwake
{
    public void Awake(DCEntity dCEntity);
}
