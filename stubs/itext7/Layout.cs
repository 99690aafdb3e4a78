// Stands in for itext7's layout: iText.Layout.Document, iText.Layout.Element (Table, Cell, Paragraph) and
// iText.Layout.Borders (Border, SolidBorder). A table gets equal column widths across the page inside 36pt
// margins; a row taller than the space left goes to a new page, which repeats the header row.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using iText.Kernel.Colors;
using iText.Kernel.Pdf;
using iText.Layout.Borders;
using iText.Layout.Element;

namespace iText.Layout.Borders
{
    public abstract class Border
    {
        protected Border(float width)
        {
            Width = width;
        }

        public float Width { get; }
    }

    public class SolidBorder : Border
    {
        public SolidBorder(float width) : base(width)
        {
        }
    }
}

namespace iText.Layout.Element
{
    public interface IElement
    {
    }

    public abstract class ElementPropertyContainer<T> where T : ElementPropertyContainer<T>
    {
        internal Color BackgroundColor { get; private set; }
        internal Border Border { get; private set; }

        public T SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
            return (T)this;
        }

        public T SetBorder(Border border)
        {
            Border = border;
            return (T)this;
        }
    }

    public class Paragraph : ElementPropertyContainer<Paragraph>, IElement
    {
        public Paragraph(string text)
        {
            Text = text ?? string.Empty;
        }

        internal string Text { get; }
        internal float FontSize { get; private set; } = 12f;
        internal bool Bold { get; private set; }

        public Paragraph SetFontSize(float fontSize)
        {
            FontSize = fontSize;
            return this;
        }

        public Paragraph SetBold()
        {
            Bold = true;
            return this;
        }
    }

    public class Cell : ElementPropertyContainer<Cell>, IElement
    {
        internal List<Paragraph> Paragraphs { get; } = new List<Paragraph>();

        public Cell Add(Paragraph paragraph)
        {
            Paragraphs.Add(paragraph);
            return this;
        }
    }

    public class Table : ElementPropertyContainer<Table>, IElement
    {
        private Table header;

        public Table(int numColumns)
        {
            NumberOfColumns = numColumns;
        }

        internal int NumberOfColumns { get; }
        internal List<Cell> Cells { get; } = new List<Cell>();

        public Table AddHeaderCell(Cell cell)
        {
            GetHeader().Cells.Add(cell);
            return this;
        }

        public Table AddCell(Cell cell)
        {
            Cells.Add(cell);
            return this;
        }

        public Table GetHeader()
        {
            return header ?? (header = new Table(NumberOfColumns));
        }

        internal IEnumerable<List<Cell>> Rows(List<Cell> cells)
        {
            for (var i = 0; i < cells.Count; i += NumberOfColumns)
            {
                yield return cells.Skip(i).Take(NumberOfColumns).ToList();
            }
        }

        internal Table HeaderOrNull => header;
    }
}

namespace iText.Layout
{
    public class Document : IDisposable
    {
        private const float Margin = 36f;
        private const float Padding = 3f;
        private readonly PdfDocument pdfDocument;
        private readonly List<IElement> elements = new List<IElement>();
        private bool closed;

        public Document(PdfDocument pdfDocument)
        {
            this.pdfDocument = pdfDocument;
        }

        /// <summary>
        /// Only stores the element; unlike iText, which lays content out as it is added, all
        /// drawing happens in Close.
        /// </summary>
        public Document Add(IElement element)
        {
            elements.Add(element);
            return this;
        }

        public void Close()
        {
            if (closed)
            {
                return;
            }

            closed = true;
            var size = pdfDocument.GetDefaultPageSize();
            var page = new StringBuilder();
            var y = size.Height - Margin;

            void NewPage()
            {
                pdfDocument.AddPage(page.ToString());
                page.Clear();
                y = size.Height - Margin;
            }

            foreach (var element in elements)
            {
                if (element is Paragraph paragraph)
                {
                    // A paragraph always takes one line of 1.4 times its font size, because its
                    // text is never wrapped; its background and border are not drawn.
                    var height = paragraph.FontSize * 1.4f;
                    if (y - height < Margin)
                    {
                        NewPage();
                    }

                    DrawText(page, paragraph, Margin, y - paragraph.FontSize, size.Width - 2 * Margin);
                    y -= height;
                }
                else if (element is Table table)
                {
                    var columnWidth = (size.Width - 2 * Margin) / table.NumberOfColumns;
                    // Every cell is stroked with the table's border width, else the header's, else
                    // 0.5; a border set on a cell is ignored, unlike iText, which draws each
                    // cell's own border.
                    var borderWidth = (table.Border ?? table.HeaderOrNull?.Border)?.Width ?? 0.5f;
                    var headerRows = table.HeaderOrNull == null ? new List<List<Cell>>() : table.Rows(table.HeaderOrNull.Cells).ToList();
                    foreach (var row in headerRows)
                    {
                        DrawRow(page, row, columnWidth, borderWidth, ref y);
                    }

                    foreach (var row in table.Rows(table.Cells))
                    {
                        if (y - RowHeight(row) < Margin)
                        {
                            NewPage();
                            foreach (var headerRow in headerRows)
                            {
                                DrawRow(page, headerRow, columnWidth, borderWidth, ref y);
                            }
                        }

                        DrawRow(page, row, columnWidth, borderWidth, ref y);
                    }
                }
            }

            NewPage();
            pdfDocument.Close();
        }

        public void Dispose() => Close();

        private static float RowHeight(List<Cell> row)
        {
            return row.Max(cell => cell.Paragraphs.Sum(p => p.FontSize * 1.2f) + 2 * Padding);
        }

        private static void DrawRow(StringBuilder page, List<Cell> row, float columnWidth, float borderWidth, ref float y)
        {
            var height = RowHeight(row);
            for (var i = 0; i < row.Count; i++)
            {
                var cell = row[i];
                var x = Margin + i * columnWidth;
                if (cell.BackgroundColor != null)
                {
                    var c = cell.BackgroundColor.ColorValue;
                    page.Append($"{PdfDocument.Number(c[0])} {PdfDocument.Number(c[1])} {PdfDocument.Number(c[2])} rg {PdfDocument.Number(x)} {PdfDocument.Number(y - height)} {PdfDocument.Number(columnWidth)} {PdfDocument.Number(height)} re f 0 0 0 rg\n");
                }

                page.Append($"{PdfDocument.Number(borderWidth)} w {PdfDocument.Number(x)} {PdfDocument.Number(y - height)} {PdfDocument.Number(columnWidth)} {PdfDocument.Number(height)} re S\n");
                var textY = y - Padding;
                foreach (var paragraph in cell.Paragraphs)
                {
                    textY -= paragraph.FontSize;
                    DrawText(page, paragraph, x + Padding, textY, columnWidth - 2 * Padding);
                    textY -= paragraph.FontSize * 0.2f;
                }
            }

            y -= height;
        }

        /// <summary>Writes one line of text, cut to what fits the width (Helvetica averages half an em a character).</summary>
        private static void DrawText(StringBuilder page, Paragraph paragraph, float x, float y, float width)
        {
            // Text past the estimated width is cut off rather than wrapped onto more lines as
            // iText does; for example, on A4 the width is 595 - 72 = 523, and at 12pt regular that
            // is 523 / 6.24, so 83 characters.
            var fits = Math.Max(1, (int)(width / (paragraph.FontSize * (paragraph.Bold ? 0.58f : 0.52f))));
            var text = paragraph.Text.Length > fits ? paragraph.Text.Substring(0, fits) : paragraph.Text;
            var escaped = new StringBuilder();
            foreach (var character in text)
            {
                escaped.Append(character == '(' || character == ')' || character == '\\' ? "\\" + character : character > 255 ? "?" : character.ToString());
            }

            page.Append($"BT /{(paragraph.Bold ? "F2" : "F1")} {PdfDocument.Number(paragraph.FontSize)} Tf {PdfDocument.Number(x)} {PdfDocument.Number(y)} Td ({escaped}) Tj ET\n");
        }
    }
}
