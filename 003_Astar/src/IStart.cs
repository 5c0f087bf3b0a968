/*
 * Contract for a single Start callback that receives a DCEntity.
 */
using System.Security.Cryptography;
using Unity.Entities;
using UnityEngine;

public interface IStart
{
    public void Start(DCEntity dCEntity);
}
