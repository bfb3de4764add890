/*
 * Lists three audio channels plus None, with no behaviour of their own.
 */
using UnityEngine;
using DraraTra;

public enum Channel
{
    Music,
    Voice,
    Fx,
    None
}
