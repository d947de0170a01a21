// Stand-in: the product's StatusCodeProvider hides its numbers (memory bank, field offsets and
// lengths, padding characters) and is not here. This one returns a layout of our own, not the
// product's values, for the indices LedDeviceConfigurator uses.
using System;

internal static class StatusCodeProvider
{
    internal static int dn(int n)
    {
        switch (n)
        {
            case 0: return 1;    // NUL characters trimmed from a read value
            case 1: return 0;    // padding: NUL
            case 4: return 3;    // device model offset
            case 5: return 4;    // LED colour code length
            case 7: return 16;   // device model and label length
            case 9: return 201;  // memory bank
            case 10: return 19;  // device label offset
            case 11: return 35;  // order code offset
            case 12: return 12;  // order code length
            case 13: return 47;  // LED reference bin code offset
            case 14: return 8;   // LED reference bin and bin code length
            case 15: return 55;  // LED colour code offset
            case 16: return 59;  // LED bin code offset
            case 17: return 32;  // order code padding: space
            default: throw new ArgumentOutOfRangeException(nameof(n));
        }
    }
}
