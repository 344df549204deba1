/*
 * Defines four named integer values, None through PermaLocked, numbered 0 to 3 in declaration
 * order.
 */
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

#pragma warning disable 168
#pragma warning disable 219
#pragma warning disable 618
[System.Serializable]
public enum MovementTransferOnJump : int
{
    None = 0,
    InitTransfer = 1,
    PermaTransfer = 2,
    PermaLocked = 3,
}
#pragma warning restore 168
#pragma warning restore 219
#pragma warning restore 618
