// Stands in for Futile's FShader (outside code). Shaders are the renderer's, which is not rebuilt:
// a shader here is a plain object that keeps its name.
/// <summary>
/// A drawing shader; subclasses keep their own parameters.
/// </summary>
public class FShader
{
    public static FShader Basic = new FShader("Basic");
    public static FShader AdditiveColor = new FShader("AdditiveColor");

    public string name;

    public FShader(string name)
    {
        this.name = name;
    }
}
