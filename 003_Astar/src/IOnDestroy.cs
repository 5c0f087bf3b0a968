/*
 * Contract for a single parameterless OnDestroy callback.
 */
using System.Security.Cryptography;
using Unity.Entities;
using UnityEngine;

public interface IOnDestroy
{
    public void OnDestroy();
}
