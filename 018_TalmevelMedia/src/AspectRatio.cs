/*
 * Fixed eight-byte value type laid out for native interop, whose copy and destroy operations are
 * delegated to Module1 functions taking raw pointers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 8), NativeCppClass]
unsafe struct AspectRatio
{
    [SpecialName]
    public static unsafe void CopyFrom(AspectRatio* A_0, AspectRatio* A_1) { Module1.AspectRatioCopyConstruct(A_0, A_1); }
    [SpecialName]
    public static unsafe void Destroy(AspectRatio* A_0) { Module1.AspectRatioDestruct(A_0); }

    private Int32 _iRatioX;
}
