/*
 * Finds a regular and a bold TrueType file for one sans-serif family on disk and serves them to
 * PDFsharp. PDFsharp asks for a face through ResolveTypeface and then for its bytes through
 * GetFont. The first call to Font builds the single instance and registers it as the global
 * resolver if none is set yet. Building it also records the family name used for the PDF fonts and
 * for the XPS output. Fonts are cached per weight and size in static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;

namespace FilterPro.DesignReport
{
    /// <summary>
    /// Gives PDFsharp the report's one sans-serif family, regular and bold, from the fonts
    /// installed on the machine: Arial on Windows, DejaVu Sans or Liberation Sans elsewhere.
    /// </summary>
    internal sealed class ReportFontResolver : IFontResolver
    {
        private static readonly string[][] Candidates =
        {
            new[] { "Arial", "arial.ttf", "arialbd.ttf" },
            new[] { "DejaVu Sans", "DejaVuSans.ttf", "DejaVuSans-Bold.ttf" },
            new[] { "Liberation Sans", "LiberationSans-Regular.ttf", "LiberationSans-Bold.ttf" }
        };

        private static readonly Dictionary<(bool, double), XFont> Fonts = new Dictionary<(bool, double), XFont>();
        private static ReportFontResolver _instance;

        private readonly string _regular;
        private readonly string _bold;

        private ReportFontResolver()
        {
            // Indexes every .ttf file under the system fonts folder and two Unix font roots by
            // file name, ignoring case; when a name occurs in several folders, the first file
            // found wins. An empty folder path, which GetFolderPath can return, is dropped before
            // the existence check.
            Dictionary<string, string> files = new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts" }
                .Where(d => d.Length > 0 && Directory.Exists(d))
                .SelectMany(d => Directory.EnumerateFiles(d, "*.ttf", SearchOption.AllDirectories))
                .GroupBy(Path.GetFileName, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            foreach (string[] candidate in Candidates)
            {
                // Families are tried in Candidates order, and one is chosen only when both its
                // regular and bold files are present, so Arial wins over the others when it is
                // installed.
                if (files.TryGetValue(candidate[1], out _regular) && files.TryGetValue(candidate[2], out _bold))
                {
                    FamilyName = candidate[0];
                    return;
                }
            }
            throw new InvalidOperationException("The design report needs the Arial, DejaVu Sans or Liberation Sans font, and none is installed.");
        }

        /// <summary>
        /// The family found, which the XPS output names too.
        /// </summary>
        internal static string FamilyName { get; private set; }

        internal static XFont Font(bool bold, double size)
        {
            if (_instance == null)
            {
                _instance = new ReportFontResolver();
                // An already installed resolver is left in place; the instance is still created so
                // that FamilyName gets set.
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = _instance;
                }
            }
            if (!Fonts.TryGetValue((bold, size), out XFont font))
            {
                font = new XFont(FamilyName, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
                Fonts.Add((bold, size), font);
            }
            return font;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // The face name returned is the full file path, which GetFont later reads as is. The
            // requested family name and the italic flag are not consulted.
            return new FontResolverInfo(bold ? _bold : _regular);
        }

        public byte[] GetFont(string faceName)
        {
            return File.ReadAllBytes(faceName);
        }
    }
}
