// Stand-in for the report viewer's Microsoft.Reporting.WebForms: PDFsharp finds no system fonts
// on Linux, so every typeface the stand-in asks for is Debian's DejaVu Sans.
using System;
using System.IO;
using PdfSharp.Fonts;

namespace Microsoft.Reporting.WebForms
{
    class DejaVuFontResolver : IFontResolver
    {
        public FontResolverInfo ResolveTypeface(String familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo("DejaVuSans");
        }

        public byte[] GetFont(String faceName)
        {
            return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf");
        }
    }
}
