/*
 * Pulls the displayed text out of a PDF. Every stream is decoded as Latin-1, and the ToUnicode
 * bfchar entries give a map from four-digit glyph codes to characters. Each Tj operand is then
 * taken either as a literal string or as a hex string cut into four-digit codes and looked up in
 * that map. The strings are joined by newlines in stream order.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Tests
{
    /// <summary>Reads a PDF back through PDFsharp's reader: the strings its pages show, the glyph ones through the font's ToUnicode map.</summary>
    internal static class Pdf
    {
        internal static string Text(string file)
        {
            var streams = PdfReader.Open(file, PdfDocumentOpenMode.Import).Internals.GetAllObjects().OfType<PdfDictionary>()
                .Where(d => d.Stream != null).Select(d => Encoding.GetEncoding(28591).GetString(d.Stream.UnfilteredValue)).ToList();
            // When a code is mapped more than once, only its first mapping is kept.
            var unicode = streams.SelectMany(s => Regex.Matches(s, @"<(\w{4})><\w{4}><(\w{4})>").Cast<Match>())
                .GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => (char)Convert.ToInt32(g.First().Groups[2].Value, 16));
            return string.Join("\n", streams.SelectMany(s => Regex.Matches(s, @"(?:\((.*?)\)|<(\w*)>) Tj").Cast<Match>()).Select(m => m.Groups[1].Success
                ? m.Groups[1].Value : string.Concat(Enumerable.Range(0, m.Groups[2].Length / 4).Select(i => unicode[m.Groups[2].Value.Substring(i * 4, 4)]))));
        }
    }
}
