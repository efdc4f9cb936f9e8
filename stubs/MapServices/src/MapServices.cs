// Stands in for the Google Maps and OpenStreetMap web services, which cannot be reached (no network
// here). The program keeps its own URLs and reaches this server through the http_proxy environment
// variable (Mono then sends the whole URL in the request line). Every answer is made from the
// request's own parameters:
//   http://{a,b,c}.tile.openstreetmap.org/{z}/{x}/{y}.png           a 256x256 PNG tile drawn for z/x/y
//   http://maps.googleapis.com/maps/api/staticmap?center=lat,lng&zoom=z&size=WxH&maptype=t
//                                                                   a WxH PNG of the same tiles around the centre
//   http://maps.googleapis.com/maps/api/geocode/xml?address=...     a Geocoding API XML reply from the address table
//   anything else                                                   404
// Usage: mono MapServices.exe [port (8123)] [address table: "address;lat;lng[;country]" a line]
// It stops at the end of its standard input (so start it with stdin kept open, e.g. from a pipe), on
// Ctrl+C, or when killed.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

static class MapServices
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly Dictionary<string, string[]> Addresses = new Dictionary<string, string[]>();

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8123;
        if (args.Length > 1)
            foreach (var f in File.ReadAllLines(args[1]).Select(l => l.Split(';')).Where(f => f.Length >= 3))
                Addresses[Key(f[0])] = f;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        new Thread(() => { while (true) { var c = listener.AcceptTcpClient(); new Thread(() => Serve(c)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
        Console.WriteLine("MapServices listening on 127.0.0.1:" + port);
        Console.In.ReadToEnd();
    }

    static string Key(string address) => Regex.Replace(address.Trim(), @"\s*,\s*", ",").ToLowerInvariant();

    static void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            while (!string.IsNullOrEmpty(reader.ReadLine())) { }   // headers, not needed
            string type = null; byte[] body = null;
            try { body = Answer(new Uri(requestLine.Split(' ')[1]), out type); } catch (Exception) { }
            var head = Encoding.ASCII.GetBytes(body == null ? "HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"
                : "HTTP/1.0 200 OK\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            if (body != null) stream.Write(body, 0, body.Length);
        }
    }

    static byte[] Answer(Uri url, out string type)
    {
        var q = url.Query.TrimStart('?').Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2)
            .ToDictionary(p => p[0], p => Uri.UnescapeDataString(p[1].Replace('+', ' ')));
        type = "image/png";
        var tile = Regex.Match(url.AbsolutePath, @"^/(\d+)/(\d+)/(\d+)\.png$");
        if (url.Host.EndsWith("tile.openstreetmap.org") && tile.Success)
            return Png(256, 256, g => DrawTile(g, int.Parse(tile.Groups[1].Value), long.Parse(tile.Groups[2].Value), long.Parse(tile.Groups[3].Value), 0, 0));
        if (url.Host == "maps.googleapis.com" && url.AbsolutePath == "/maps/api/staticmap")
            return StaticMap(q["center"].Split(','), int.Parse(q["zoom"]), q["size"].Split('x'), q.ContainsKey("maptype") ? q["maptype"] : "roadmap");
        type = "application/xml; charset=UTF-8";
        if (url.Host == "maps.googleapis.com" && url.AbsolutePath == "/maps/api/geocode/xml")
            return Encoding.UTF8.GetBytes(Geocode(q.ContainsKey("address") ? q["address"] : ""));
        return null;
    }

    static byte[] Png(int width, int height, Action<Graphics> draw)
    {
        using (var bmp = new Bitmap(width, height))
        using (var g = Graphics.FromImage(bmp))
        using (var mem = new MemoryStream())
        {
            draw(g);
            bmp.Save(mem, ImageFormat.Png);
            return mem.ToArray();
        }
    }

    // One web-mercator tile at its place (ox, oy): a colour from x and y, a border, "z/x/y" and its bounds.
    static void DrawTile(Graphics g, int z, long x, long y, int ox, int oy)
    {
        long n = 1L << z;
        var rect = new Rectangle(ox, oy, 256, 256);
        if (y < 0 || y >= n) { g.FillRectangle(Brushes.DimGray, rect); return; }   // beyond the map's north or south edge
        x = (x % n + n) % n;
        using (var fill = new SolidBrush(Color.FromArgb(140 + (int)(x * 37 % 110), 140 + (int)(y * 59 % 110), 140 + (int)((x + y) * 23 % 110))))
            g.FillRectangle(fill, rect);
        g.DrawRectangle(Pens.DimGray, ox, oy, 255, 255);
        Func<long, string> lat = t => (Math.Atan(Math.Sinh(Math.PI * (1 - 2.0 * t / n))) * 180 / Math.PI).ToString("0.####", Inv);
        Func<long, string> lon = t => (360.0 * t / n - 180).ToString("0.####", Inv);
        using (var big = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold))
        using (var small = new Font(FontFamily.GenericSansSerif, 8))
        {
            var centre = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            g.DrawString(z + "/" + x + "/" + y, big, Brushes.Black, new RectangleF(ox, oy, 256, 256), centre);
            g.DrawString("N " + lat(y), small, Brushes.Black, new RectangleF(ox, oy + 4, 256, 14), centre);
            g.DrawString("S " + lat(y + 1), small, Brushes.Black, new RectangleF(ox, oy + 238, 256, 14), centre);
            g.DrawString("W " + lon(x), small, Brushes.Black, ox + 4, oy + 150);
            g.DrawString("E " + lon(x + 1), small, Brushes.Black, new RectangleF(ox, oy + 150, 252, 14), new StringFormat { Alignment = StringAlignment.Far });
        }
    }

    // The tiles of the centre's zoom that cover a width x height window around it, and the map type in a corner.
    static byte[] StaticMap(string[] center, int zoom, string[] size, string mapType)
    {
        double lat = double.Parse(center[0], Inv) * Math.PI / 180, lng = double.Parse(center[1], Inv), world = 256.0 * (1L << zoom);
        int width = int.Parse(size[0]), height = int.Parse(size[1]);
        double left = (lng + 180) / 360 * world - width / 2.0;
        double top = (1 - Math.Log(Math.Tan(lat) + 1 / Math.Cos(lat)) / Math.PI) / 2 * world - height / 2.0;
        return Png(width, height, g =>
        {
            for (long tx = (long)Math.Floor(left / 256); tx * 256 < left + width; tx++)
                for (long ty = (long)Math.Floor(top / 256); ty * 256 < top + height; ty++)
                    DrawTile(g, zoom, tx, ty, (int)Math.Round(tx * 256 - left), (int)Math.Round(ty * 256 - top));
            using (var font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold))
            {
                g.FillRectangle(Brushes.White, 0, 0, g.MeasureString(mapType, font).Width + 6, 20);
                g.DrawString(mapType, font, Brushes.Black, 3, 2);
            }
        });
    }

    // A Geocoding API XML reply: the table's row for the address, or ZERO_RESULTS.
    static string Geocode(string address)
    {
        string[] row;
        if (!Addresses.TryGetValue(Key(address), out row))
            return new XDocument(new XElement("GeocodeResponse", new XElement("status", "ZERO_RESULTS"))).ToString();
        double lat = double.Parse(row[1], Inv), lng = double.Parse(row[2], Inv);
        Func<string, double, double, XElement> point = (name, la, ln) => new XElement(name, new XElement("lat", la.ToString(Inv)), new XElement("lng", ln.ToString(Inv)));
        return new XDocument(new XElement("GeocodeResponse",
            new XElement("status", "OK"),
            new XElement("result",
                new XElement("formatted_address", row[0].Trim()),
                row.Length > 3 ? new XElement("address_component", new XElement("long_name", row[3].Trim()), new XElement("short_name", row[3].Trim()),
                    new XElement("type", "country"), new XElement("type", "political")) : null,
                new XElement("geometry", point("location", lat, lng),
                    new XElement("bounds", point("southwest", lat - 0.005, lng - 0.005), point("northeast", lat + 0.005, lng + 0.005)))))).ToString();
    }
}
