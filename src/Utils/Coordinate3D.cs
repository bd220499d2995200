/*
 * Bit flags for axes, so X | Z equals 5 and selects two axes at once.
 */
using System;

namespace peldador.Utils
{
	[Flags]
    public enum Coordinate3D
    {
		X = 1 << 0,
		Y = 1 << 1,
		Z = 1 << 2
    }
}
