using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace MainFormWithIterface
{
    public interface IDrawMethod
    {
        (string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>) DrawMethod();
    }

    public class DrawConfig
    {
        public Dictionary<string, double> d = new Dictionary<string, double>();
    }

    public static class DrawMethodExtensions
    {
        // A family's parameters ship beside the draw method's assembly, one name=value a line; the
        // numbers are in the invariant culture, so they read the same on every machine.
        public static DrawConfig config(this IDrawMethod m, string name)
        {
            var p = new DrawConfig();
            var path = Path.Combine(Path.GetDirectoryName(m.GetType().Assembly.Location), "config", name + ".txt");
            foreach (var line in File.ReadAllLines(path))
            {
                var kv = line.Split('=');
                p.d[kv[0]] = double.Parse(kv[1], CultureInfo.InvariantCulture);
            }
            return p;
        }

        // Each section in tempIds is followed by 0; the tunnel is lofted through the sections in
        // the order they were drawn, and needs two of them at least.
        public static void BuildTunnel(this IDrawMethod m, List<ulong> tempIds)
        {
            var ids = tempIds.Where(n => n != 0).ToArray();
            if (ids.Length < 2)
            {
                return;
            }
            var LID = CCreateObject.CreateLoft(ref ids[0], ids.Length);
            tempIds.Add(LID);
            tempIds.Add(0);
        }
    }
}
