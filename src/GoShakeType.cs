/*
 * Flag bits 1, 2 and 4 let shake kinds combine; Position|Scale equals 3.
 */
using System;


[Flags]
public enum GoShakeType
{
	Position = 1 << 0,
	Scale = 1 << 1,
	Eulers = 1 << 2
}
