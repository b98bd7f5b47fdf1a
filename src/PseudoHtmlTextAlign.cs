/*
 * Horizontal text alignment options: left, center or right.
 */
using UnityEngine;

public enum PseudoHtmlTextAlign
{
    left,
    center,
    right
}
