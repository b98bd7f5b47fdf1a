using UnityEngine;

/// <summary>
/// The QR code page (Main.ShowErWeiMa): GenerateQRCode, on an object of its own, makes the code's
/// texture (and decodes it back); the page shows that texture between its bands, as big as the
/// screen allows, and goes back as the other PageNav pages do. The object goes with the page.
/// </summary>
public class PageShop : PageNav
{
    protected GenerateQRCode _generator;
    protected FSprite _qrCode;

    public PageShop()
    {
    }

    public override void Bye()
    {
        Object.Destroy(_generator.gameObject);
        base.Bye();
    }

    /// <summary>
    /// GenerateQRCode makes its texture in its Start, on the frame after the page's Start.
    /// </summary>
    protected override void HandleUpdate()
    {
        if (_qrCode == null && _generator._texture != null)
        {
            Futile.atlasManager.LoadAtlasFromTexture("qrcode", _generator._texture);
            _qrCode = new FSprite("qrcode");
            _scrollContainer.contentContainer.AddChild(_qrCode);
            SetNeedLayout(false);
        }
        base.HandleUpdate();
    }

    public override bool Layout()
    {
        float size = Mathf.Min(Futile.screen.width, Futile.screen.height - 2 * PageNav.bandSize) - 2 * _sideMargin;
        if (_qrCode != null)
        {
            _qrCode.scale = size / _qrCode.textureRect.width;
        }
        _scrollContainer.SetContentSize(Futile.screen.width, size);
        base.Layout();
        return false;
    }

    public override void Start()
    {
        base.Start();
        _generator = new GameObject("GenerateQRCode").AddComponent<GenerateQRCode>();
        _title.text = "QR code";
    }
}
