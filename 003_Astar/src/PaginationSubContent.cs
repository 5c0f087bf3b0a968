/*
 * Content panel tag: data equal to a header's data pairs them, and negative data opts out.
 */
using DG.Tweening;
using UnityEngine;
using CCGame;
using UnityEngine.UI;

public class PaginationSubContent : MonoBehaviour
{
    public int data;
}
