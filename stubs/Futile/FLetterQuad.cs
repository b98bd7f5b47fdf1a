// Stands in for Futile's FLetterQuad (outside code), the element of the in-tree FLetterQuadLine.
using UnityEngine;

/// <summary>
/// One letter of a label, with its rectangle in the label's space.
/// </summary>
public struct FLetterQuad
{
    public char character;
    public Rect rect;
}
