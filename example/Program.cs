// Does the main form's part: draws each section read from standard input, one "P x y z 北偏角" a
// line, then builds the tunnel and prints what the host holds.
using DrawMethod_Tunnel;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

var (names, draw) = new DrawMethod_SD_BZ_YGHT().DrawMethod();
var keys = new[] { "P", "x", "y", "z", "北偏角" };
var tempIds = new List<ulong>();
string line;
while ((line = Console.ReadLine()) != null)
{
    var v = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
    var s = new Dictionary<string, string> { ["族名"] = names[0] };
    draw(s, keys.Select((k, i) => (k, v: v[i])).ToDictionary(n => n.k, n => n.v), tempIds);
}
draw(new Dictionary<string, string>(), new Dictionary<string, double>(), tempIds);
foreach (var (id, o) in CCreateObject.objects)
{
    Console.WriteLine(o.loft != null
        ? $"{id} loft through {string.Join(" ", o.loft)}"
        : $"{id} {(o.closed ? "closed " : "")}polyline " + string.Join(" ", o.points.Select(p => FormattableString.Invariant($"({p.x:F3}, {p.y:F3}, {p.z:F3})"))));
    foreach (var x in o.xdata)
    {
        Console.WriteLine($"  {x.Key}={x.Value}");
    }
}
Console.WriteLine("tempIds: " + string.Join(" ", tempIds));
