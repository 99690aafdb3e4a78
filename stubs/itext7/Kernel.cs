// Stands in for itext7's kernel: iText.Kernel.Colors (Color, DeviceRgb, ColorConstants), iText.Kernel.Geom.PageSize,
// iText.Kernel.Pdf (PdfWriter, PdfDocument) and the PDF file writing itself (pages, content streams, the standard
// Helvetica fonts, cross-reference table).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace iText.Kernel.Pdf.Colorspace
{
    public class PdfColorSpace
    {
        internal static readonly PdfColorSpace DeviceRgb = new PdfColorSpace();
    }
}

namespace iText.Kernel.Colors
{
    using iText.Kernel.Pdf.Colorspace;

    public class Color
    {
        protected Color(PdfColorSpace colorSpace, float[] colorValue)
        {
            ColorSpace = colorSpace;
            ColorValue = colorValue;
        }

        internal PdfColorSpace ColorSpace { get; }

        internal float[] ColorValue { get; }

        public PdfColorSpace GetColorSpace() => ColorSpace;

        /// <summary>
        /// Ignores colorSpace and always builds a DeviceRgb from the first three values, unlike
        /// iText, which builds a color for the given space.
        /// </summary>
        public static Color MakeColor(PdfColorSpace colorSpace, float[] colorValue) => new DeviceRgb(colorValue[0], colorValue[1], colorValue[2]);
    }

    public class DeviceRgb : Color
    {
        public DeviceRgb(float r, float g, float b) : base(PdfColorSpace.DeviceRgb, new[] { r, g, b })
        {
        }

        public DeviceRgb(int r, int g, int b) : this(r / 255f, g / 255f, b / 255f)
        {
        }
    }

    public static class ColorConstants
    {
        public static readonly Color BLACK = new DeviceRgb(0, 0, 0);
        public static readonly Color LIGHT_GRAY = new DeviceRgb(192, 192, 192);
        public static readonly Color WHITE = new DeviceRgb(255, 255, 255);
    }
}

namespace iText.Kernel.Geom
{
    public class PageSize
    {
        public static readonly PageSize A4 = new PageSize(595f, 842f);

        public PageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }

        public float Height { get; }

        public float GetWidth() => Width;

        public float GetHeight() => Height;

        public PageSize Rotate() => new PageSize(Height, Width);
    }
}

namespace iText.Kernel.Pdf
{
    using iText.Kernel.Geom;

    public class PdfWriter : IDisposable
    {
        public PdfWriter(Stream stream)
        {
            Stream = stream;
        }

        internal Stream Stream { get; }

        /// <summary>
        /// Does nothing, so the stream stays open; iText's PdfWriter closes it by default.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class PdfDocument : IDisposable
    {
        private readonly PdfWriter writer;
        private readonly List<(PageSize Size, string Content)> pages = new List<(PageSize, string)>();
        private bool closed;

        public PdfDocument(PdfWriter writer)
        {
            this.writer = writer;
        }

        public PageSize GetDefaultPageSize() => DefaultPageSize;

        public void SetDefaultPageSize(PageSize pageSize) => DefaultPageSize = pageSize;

        internal PageSize DefaultPageSize { get; private set; } = PageSize.A4;

        /// <summary>Adds a page whose content stream the layout has drawn.</summary>
        internal void AddPage(string content) => pages.Add((DefaultPageSize, content));

        public void Close()
        {
            if (closed)
            {
                return;
            }

            closed = true;
            // iText throws when a document with no pages is closed; this stub writes one blank
            // page instead.
            if (pages.Count == 0)
            {
                AddPage(string.Empty);
            }

            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                null,
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>"
            };
            var kids = new StringBuilder();
            foreach (var page in pages)
            {
                var contentNumber = objects.Count + 2;
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {Number(page.Size.Width)} {Number(page.Size.Height)}] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents {contentNumber} 0 R >>");
                objects.Add($"<< /Length {Encoding.Latin1.GetByteCount(page.Content)} >>\nstream\n{page.Content}\nendstream");
                kids.Append($"{objects.Count - 1} 0 R ");
            }

            objects[1] = $"<< /Type /Pages /Kids [{kids.ToString().Trim()}] /Count {pages.Count} >>";

            var output = new MemoryStream();
            void Write(string text)
            {
                var bytes = Encoding.Latin1.GetBytes(text);
                output.Write(bytes, 0, bytes.Length);
            }

            Write("%PDF-1.4\n");
            var offsets = new List<long>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                Write($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = output.Position;
            Write($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                Write($"{offset:D10} 00000 n \n");
            }

            Write($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            output.Position = 0;
            // Only copies the bytes; iText's Close also closes the writer and its stream.
            output.CopyTo(writer.Stream);
        }

        public void Dispose() => Close();

        internal static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
