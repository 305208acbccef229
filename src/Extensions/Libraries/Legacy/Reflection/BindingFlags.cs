/*
 * Reflection binding options in the LegacySystem namespace, marked as a flags enum with Default as
 * zero.
 */
using System;

namespace LegacySystem.Reflection
{
[Flags] 
    public enum BindingFlags
    {
        Default             = 0,
        Public              = 1,
        Instance            = 2,
        InvokeMethod        = 3,
        NonPublic           = 4,
        Static              = 5,
        FlattenHierarchy    = 6,
        DeclaredOnly        = 7,
    }
}
