// Stands in for Futile's FLetterQuad (outside code), the element type of the in-tree
// FLetterQuadLine, which nothing reads: the letters are the renderer's, which is not rebuilt.
public struct FLetterQuad
{
}
