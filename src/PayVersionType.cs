/*
 * Serializable enum of four pay version variants, from ShenHe through IOS.
 */
using System;

#pragma warning disable CS0414

[Serializable]
public enum PayVersionType
{
    ShenHe,
    LiBaoBai,
    LiBaoHei,
    IOS
}
