// Stand-in for the bank's web service (Galridex WBS): its report renderer, reduced to plain generated files:
// receipts and the avatar as small PNG pictures (5x7 pixel font, Persian letters transliterated; the exact
// fields also in an iTXt chunk "Receipt"), the account statement as a small text PDF.
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace BankServer;

public class Reception { public string From, To, ToName, Money, PDate, TransferRefrence, TransferDatetime, karmozd, Description, CustomerFullName; }

public static class Reports
{
    const string Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ:/-,.#()+?=_*%'";
    static readonly string[] Glyphs =
    {
        "0E11131519110E", "040C040404040E", "0E11010204081F", "1F02040201110E", "02060A121F0202", "1F101E0101110E", "0608101E11110E",
        "1F010204080808", "0E11110E11110E", "0E11110F01020C", "0E11111F111111", "1E11111E11111E", "0E11101010110E", "1C12111111121C",
        "1F10101E10101F", "1F10101E101010", "0E11101711110F", "1111111F111111", "0E04040404040E", "0702020202120C", "11121418141211",
        "1010101010101F", "111B1515111111", "11111915131111", "0E11111111110E", "1E11111E101010", "0E11111115120D", "1E11111E141211",
        "0F10100E01011E", "1F040404040404", "1111111111110E", "11111111110A04", "1111111515150A", "11110A040A1111", "1111110A040404",
        "1F01020408101F", "000C0C000C0C00", "00010204081000", "0000001F000000", "000000000C0408", "00000000000C0C", "0A0A1F0A1F0A0A",
        "02040808080402", "08040202020408", "0004041F040400", "0E110102040004", "00001F001F0000", "0000000000001F", "0004150E150400",
        "18190204081303", "04040800000000",
    };
    const string Fa = "ابپتثجچحخدذرزژسشصضطظعغفقکكگلمنوهیيئآأؤءة";
    static readonly string[] Latin = { "A", "B", "P", "T", "S", "J", "CH", "H", "KH", "D", "Z", "R", "Z", "ZH", "S", "SH", "S", "Z", "T", "Z", "'", "GH", "F", "GH", "K", "K", "G", "L", "M", "N", "V", "H", "I", "I", "E", "A", "A", "O", "'", "H" };

    /// <summary>Upper-case Latin text the 5x7 font can draw: Persian letters transliterated, digits made ASCII.</summary>
    public static string Latinize(string s) => string.Concat(Bank.En(s ?? "").Select(ch =>
    {
        int i = Fa.IndexOf(ch);
        char u = char.ToUpperInvariant(ch);
        return i >= 0 ? Latin[i] : ch == '\u200c' ? "" : u == ' ' || Chars.Contains(u) ? u.ToString() : "?";
    }));

    /// <summary>A grey-scale PNG with the lines drawn at scale, and a UTF-8 iTXt chunk (keyword "Receipt") holding text.</summary>
    public static byte[] Png(IList<string> lines, int scale, string text = null, int minWidth = 0)
    {
        int cw = 6 * scale, lh = 10 * scale, pad = 4 * scale;
        int w = Math.Max(minWidth, lines.Max(l => l.Length) * cw + 2 * pad), h = lines.Count * lh + 2 * pad;
        var px = new byte[h, w];
        for (int y = 0; y < h; y++) for (int x = 0; x < w; x++) px[y, x] = 255;
        for (int li = 0; li < lines.Count; li++)
            for (int ci = 0; ci < lines[li].Length; ci++)
            {
                int g = Chars.IndexOf(lines[li][ci]);
                if (g < 0) continue;
                for (int row = 0; row < 7; row++)
                {
                    int bits = Convert.ToInt32(Glyphs[g].Substring(row * 2, 2), 16);
                    for (int col = 0; col < 5; col++)
                        if ((bits & (0x10 >> col)) != 0)
                            for (int dy = 0; dy < scale; dy++) for (int dx = 0; dx < scale; dx++)
                                px[pad + li * lh + row * scale + dy, pad + ci * cw + col * scale + dx] = 20;
                }
            }
        var raw = new MemoryStream();
        using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            for (int y = 0; y < h; y++) { z.WriteByte(0); for (int x = 0; x < w; x++) z.WriteByte(px[y, x]); }
        var o = new MemoryStream();
        o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var ihdr = new byte[13];
        Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 0;
        Chunk(o, "IHDR", ihdr);
        if (text != null) Chunk(o, "iTXt", Encoding.UTF8.GetBytes("Receipt\0\0\0\0\0").Concat(Encoding.UTF8.GetBytes(text)).ToArray());
        Chunk(o, "IDAT", raw.ToArray());
        Chunk(o, "IEND", Array.Empty<byte>());
        return o.ToArray();
    }
    static void Be(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
    static void Chunk(Stream o, string type, byte[] data)
    {
        var len = new byte[4]; Be(len, 0, data.Length); o.Write(len);
        var td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        o.Write(td);
        uint c = 0xFFFFFFFF;
        foreach (var b in td) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
        var crc = new byte[4]; Be(crc, 0, (int)~c); o.Write(crc);
    }
    static IEnumerable<string> Wrap(string s, int n) { for (int i = 0; i < s.Length; i += n) yield return s.Substring(i, Math.Min(n, s.Length - i)); }

    /// <summary>A receipt picture. The fields come from the bank's log row when TransferRefrence names one of
    /// the customer's confirmed transfers, otherwise from what the app sent.</summary>
    public static byte[] Receipt(Bank bank, Customer c, string title, Reception m)
    {
        long.TryParse(Bank.Digits(m.TransferRefrence), out var sanad);
        var r = bank.Data.TransferLog.FirstOrDefault(x => x.CustomerCode == c.Code && x.BankDbconfirm == true && x.SanadId == sanad && sanad > 0);
        var f = new Dictionary<string, string>
        {
            ["TITLE"] = title,
            ["FROM"] = r?.SourceId ?? m.From, ["TO"] = r?.DestinationId ?? m.To, ["NAME"] = r?.DestinationName ?? m.ToName,
            ["AMOUNT"] = r != null ? Bank.N(r.Price ?? 0) : m.Money, ["FEE"] = r != null ? Bank.N(r.Charge ?? 0) : m.karmozd,
            ["DATE"] = r?.BankDbconfirmDate is { } d ? Bank.PDate(d) + " " + Bank.PTime(d) : m.PDate ?? m.TransferDatetime,
            ["REF"] = r?.SanadId?.ToString() ?? m.TransferRefrence, ["DESC"] = r?.Description ?? m.Description,
            ["CUSTOMER"] = m.CustomerFullName ?? c.Name, ["STATUS"] = r != null ? "CONFIRMED" : "NOT IN BANK LOG",
        };
        var lines = new List<string> { "GALRIDEX BANK", title, "" };
        foreach (var kv in f.Skip(1)) lines.AddRange(Wrap(kv.Key + ": " + Latinize(kv.Value), 40));
        return Png(lines, 2, JsonSerializer.Serialize(f, Bank.Js));
    }

    public static byte[] Avatar(Customer c) =>
        Png(new[] { Latinize((c.FirstName ?? " ")[..1] + (c.LastName ?? " ")[..1]) }, 8, JsonSerializer.Serialize(new { c.Code, c.FirstName, c.LastName }, Bank.Js));

    /// <summary>A text PDF (Courier) of the account's statement rows, several pages when needed.</summary>
    public static byte[] StatementPdf(Bank bank, Account a, string period, IList<Row> rows)
    {
        var owner = bank.CustomerOf(a.CustomerCode);
        var lines = new List<string>
        {
            "GALRIDEX BANK - ACCOUNT STATEMENT", $"ACCOUNT: {a.Id}   SHEBA: {a.Sheba}", $"OWNER: {Latinize(owner?.Name)}   TYPE: {Latinize(a.TypeName)}",
            $"PERIOD: {period}   ROWS: {rows.Count}   BALANCE: {Bank.N(a.Balance)} RIAL   PRINTED: {Bank.PDate(DateTime.Now)} {Bank.PTime(DateTime.Now)}", "",
            $"{"DATE",-10} {"TIME",-5} {"SANAD",8} {"WITHDRAWAL",14} {"DEPOSIT",14} {"BALANCE",15} DESCRIPTION",
        };
        foreach (var r in rows)
        {
            var desc = Latinize(r.Description);
            lines.Add($"{Bank.PDate(r.At),-10} {Bank.PTime(r.At),-5} {r.SanadId,8} {Bank.N(r.Bardasht),14} {Bank.N(r.Variz),14} {Bank.N(r.Mandeh),15} {desc[..Math.Min(24, desc.Length)]}");
        }
        var pages = lines.Chunk(62).ToList();
        var objs = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>",
            $"<< /Title (Statement {a.Id}) /Producer (Galridex bank stand-in) >>" };
        var kids = new List<string>();
        foreach (var p in pages)
        {
            var s = new StringBuilder("BT /F1 7.5 Tf 10 TL 28 810 Td\n");
            foreach (var l in p) s.Append('(').Append(l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") Tj T*\n");
            s.Append("ET");
            objs.Add($"<< /Length {s.Length} >>\nstream\n{s}\nendstream");
            objs.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {objs.Count} 0 R >>");
            kids.Add($"{objs.Count} 0 R");
        }
        objs[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {kids.Count} >>";
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offs = new List<int>();
        for (int i = 0; i < objs.Count; i++) { offs.Add(pdf.Length); pdf.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n"); }
        int xref = pdf.Length;
        pdf.Append($"xref\n0 {objs.Count + 1}\n0000000000 65535 f \n");
        foreach (var off in offs) pdf.Append($"{off:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objs.Count + 1} /Root 1 0 R /Info 4 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }
}
