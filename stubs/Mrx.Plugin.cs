// A stand-in for the CAD host's plug-in API: the host is not here, so this keeps the objects in
// memory and does to them what the plug-in asks.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Mrx.Plugin
{
    public struct Point
    {
        public double x, y, z;

        public Point(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    // A polyline has points; a loft has the ids of the sections it goes through.
    public class CadObject
    {
        public Point[] points;
        public bool closed;
        public ulong[] loft;
        public Dictionary<string, string> xdata = new Dictionary<string, string>();
    }

    public static class CCreateObject
    {
        public static Dictionary<ulong, CadObject> objects = new Dictionary<ulong, CadObject>();

        // Ids count from 1, because 0 separates objects in tempIds.
        private static ulong Add(CadObject o)
        {
            var id = (ulong)objects.Count + 1;
            objects[id] = o;
            return id;
        }

        // The host takes an array as its first element and a count.
        public static ulong CreatePline(ref Point first, int count, bool closed)
        {
            return Add(new CadObject { points = MemoryMarshal.CreateSpan(ref first, count).ToArray(), closed = closed });
        }

        public static ulong CreateLoft(ref ulong first, int count)
        {
            return Add(new CadObject { loft = MemoryMarshal.CreateSpan(ref first, count).ToArray() });
        }

        // Turns clockwise seen from above, from north (+y) toward east (+x), as a 北偏角 does.
        public static void ObjectTransform_Z(ulong id, double angle)
        {
            var a = angle / 180 * Math.PI;
            var p = objects[id].points;
            for (var i = 0; i < p.Length; i++)
            {
                p[i] = new Point(p[i].x * Math.Cos(a) + p[i].y * Math.Sin(a), p[i].y * Math.Cos(a) - p[i].x * Math.Sin(a), p[i].z);
            }
        }

        public static void ObjectMove(ulong id, Point from, Point to)
        {
            var p = objects[id].points;
            for (var i = 0; i < p.Length; i++)
            {
                p[i] = new Point(p[i].x + to.x - from.x, p[i].y + to.y - from.y, p[i].z + to.z - from.z);
            }
        }
    }

    public static class Tools
    {
        public static void AddXData(ulong id, string key, string value)
        {
            CCreateObject.objects[id].xdata[key] = value;
        }
    }
}
