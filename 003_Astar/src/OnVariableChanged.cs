using System.Security.Cryptography;
using Unity.Entities;
using UnityEngine;

/// <typeparam name="T"></typeparam>
public delegate void OnVariableChanged<T>(T t);
