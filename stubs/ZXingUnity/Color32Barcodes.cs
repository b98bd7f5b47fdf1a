// Stands in for the Color32 BarcodeWriter and BarcodeReader of ZXing.Net's Unity build. ZXing.Net
// (NuGet) does the work: its generic writer encodes and its generic reader decodes; these only turn
// the bits into Color32 pixels and the pixels into RGBA bytes. The NuGet package has only the
// generic BarcodeWriter<T> and BarcodeReader<T>, so these non-generic names do not clash.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }

        private class Color32Renderer : IBarcodeRenderer<Color32[]>
        {
            public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
            {
                return Render(matrix, format, content, null);
            }

            public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
            {
                Color32[] pixels = new Color32[matrix.Width * matrix.Height];
                for (int y = 0; y < matrix.Height; y++)
                {
                    for (int x = 0; x < matrix.Width; x++)
                    {
                        byte value = matrix[x, y] ? (byte)0 : (byte)255;
                        pixels[y * matrix.Width + x] = new Color32(value, value, value, 255);
                    }
                }
                return pixels;
            }
        }
    }

    public class BarcodeReader : BarcodeReaderGeneric
    {
        public Result Decode(Color32[] pixels, int width, int height)
        {
            byte[] bytes = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                bytes[i * 4] = pixels[i].r;
                bytes[i * 4 + 1] = pixels[i].g;
                bytes[i * 4 + 2] = pixels[i].b;
                bytes[i * 4 + 3] = pixels[i].a;
            }
            return Decode(bytes, width, height, RGBLuminanceSource.BitmapFormat.RGBA32);
        }
    }
}
