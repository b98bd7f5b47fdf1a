/*
 * Holds shared shader instances in static fields. Init must run before they are read, and the
 * class cannot be instantiated.
 */
using System;

public class JPShader
{
    public static FShader Blur;
    public static FGlowShader Glow;
    public static FShader Test;

    //添加此行代码防止被实例化
    private JPShader()
    {
        throw new System.NotSupportedException("Use JPShader.Init();");
    }

    public static void Init()
    {
        JPShader.Blur = new FBlurShader(0.003f);
        JPShader.Glow = new FGlowShader(0.001f, new UnityEngine.Color(1f, 1f, 1f, 0f));
    }
}
