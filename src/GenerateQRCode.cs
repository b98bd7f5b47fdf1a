/*
 * Encodes a text string into a 256-by-256 QR code texture at startup, draws that texture in the
 * screen's top-left corner on every GUI pass, then decodes the same pixels and logs the result.
 * Start must create the texture, set the text and create the reader before Generateimages fills
 * qrPixels, because Recognition reads those pixels.
 */
using UnityEngine;
using ZXing;
using ZXing.QrCode;

public class GenerateQRCode : MonoBehaviour
{
    public Texture2D _texture;
    public string content;

    Color32[] qrPixels;
    BarcodeReader barcodeReader;
    // Use this for initialization
    void Start()
    {
        _texture = new Texture2D(256, 256);
        content = "http://www.baidu.com";
        barcodeReader = new BarcodeReader();
        Generateimages();
        Recognition();
    }
    void Generateimages()
    {
        var textForEncoding = content;
        if (textForEncoding != null)
        {
            // The code is sized to the texture, so the returned array has exactly the pixel count
            // that SetPixels32 needs.
            var pixels = Encode(textForEncoding, _texture.width, _texture.height);
            _texture.SetPixels32(pixels);
            // Apply uploads the new pixels; without it the drawn texture would not show the code.
            _texture.Apply();
            qrPixels = pixels;
        }
    }

    private static Color32[] Encode(string textForEncoding, int width, int height)
    {
        var writer = new BarcodeWriter
        {
            Format = BarcodeFormat.QR_CODE,
            Options = new QrCodeEncodingOptions
            {
                Height = height,
                Width = width
            }
        };
        return writer.Write(textForEncoding);
    }
    private void OnGUI()
    {
        GUI.DrawTexture(new Rect(0, 0, 256, 256), _texture);
    }
    /// <summary>
    /// 识别
    /// </summary>
    public void Recognition()
    {
        Result result = barcodeReader.Decode(qrPixels, _texture.width, _texture.height);
        Debug.Log(result);
    }

}
