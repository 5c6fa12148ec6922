/*
 * Drives the tunnel draw method through the in-memory host and checks what it leaves in the shared
 * objects: one station gives one closed polyline carrying the parameters as xdata, and sections
 * drawn in turn are lofted once an empty call comes after two. Counts and ids are taken relative
 * to the objects already present, because ids keep rising across tests.
 */
using DrawMethod_Tunnel;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// One class, because the stand-in's objects are shared.
public class DrawMethodTests
{
    private static Dictionary<string, string> Draw(Dictionary<string, double> d, List<ulong> tempIds)
    {
        var (names, draw) = new DrawMethod_SD_BZ_YGHT().DrawMethod();
        // An empty number dictionary goes with empty strings too; that empty call is the one the
        // tests expect to build the tunnel.
        var s = d.Count == 0 ? new Dictionary<string, string>() : new Dictionary<string, string> { ["族名"] = names[0] };
        draw(s, d, tempIds);
        return s;
    }

    private static Dictionary<string, double> Station(double x)
    {
        return new Dictionary<string, double> { ["P"] = 0.02, ["x"] = x, ["y"] = 20, ["z"] = 30, ["北偏角"] = 90 };
    }

    [Fact]
    public void DrawsSectionTurnedAndMovedToStation()
    {
        var count = CCreateObject.objects.Count;
        var tempIds = new List<ulong>();
        var d = Station(10);
        var s = Draw(d, tempIds);
        Assert.Equal(count + 1, CCreateObject.objects.Count);
        // Ids count from 1, so the new section is count + 1, followed by its 0 separator.
        Assert.Equal(new ulong[] { (ulong)count + 1, 0 }, tempIds);
        var o = CCreateObject.objects[tempIds[0]];
        Assert.True(o.closed);
        Assert.Equal(s.Concat(d.Select(n => KeyValuePair.Create(n.Key, n.Value.ToString()))), o.xdata);
        Assert.Equal(20, o.points[0].y, 0.001);
        Assert.Equal(30 - 4.266, o.points[0].z, 0.001);
        Assert.All(o.points, p => Assert.Equal(10, p.x, 0.000001));
        // Each arc is sampled about every step (0.1), so no point lies within half a step of the
        // one two places on.
        Assert.All(o.points.Zip(o.points.Skip(2)), n => Assert.True(Math.Pow(n.First.y - n.Second.y, 2) + Math.Pow(n.First.z - n.Second.z, 2) > 0.05 * 0.05));
    }

    [Fact]
    public void BuildsTunnelThroughSectionsInOrder()
    {
        var count = CCreateObject.objects.Count;
        var tempIds = new List<ulong>();
        Draw(new Dictionary<string, double>(), tempIds);
        Draw(Station(0), tempIds);
        Draw(new Dictionary<string, double>(), tempIds);
        // With no section and then only one, neither empty call may add a loft, so only the
        // section exists.
        Assert.Equal(count + 1, CCreateObject.objects.Count);

        Draw(Station(10), tempIds);
        Draw(new Dictionary<string, double>(), tempIds);
        // The two sections are count + 1 and count + 2, so the loft made by the last empty call
        // takes the next id.
        var loft = (ulong)count + 3;
        Assert.Equal(new ulong[] { loft - 2, 0, loft - 1, 0, loft, 0 }, tempIds);
        Assert.Equal(new ulong[] { loft - 2, loft - 1 }, CCreateObject.objects[loft].loft);
    }
}
