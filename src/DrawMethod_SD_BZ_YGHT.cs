/*
 * Builds a closed cross-section outline of the part of a tunnel lining below a road surface, then
 * places it in the drawing. DrawMethod registers "SD_BZ_YGHT" with RebarGraph as the callback.
 * RebarGraph reads shape values from config using the "族名" entry of s, and reads slope and
 * placement from d. It samples four arcs for the left half and mirrors them for the right. It
 * joins them with the surface line and a channel outline, creates the polyline, rotates and moves
 * it, and adds its id to tempIds.
 */
using MainFormWithIterface;
using Mrx.Plugin;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DrawMethod_Tunnel
{
    public class DrawMethod_SD_BZ_YGHT : IDrawMethod
    {

        /// <summary>
        /// The caller gets the handled names together with the handler, and later calls the handler
        /// with string parameters, numeric parameters and a shared id list.
        /// </summary>
        public (string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>) DrawMethod()
        {
            return (new string[] { "SD_BZ_YGHT" }, RebarGraph);
        }
        private void RebarGraph(Dictionary<string, string> s, Dictionary<string, double> d, List<ulong> tempIds)
        {
            // When no numeric parameters are given, drawing is handed to BuildTunnel and no
            // profile is built.
            if (d.Count() == 0)
            {
                this.BuildTunnel(tempIds);
                return;
            }
            var p = this.config(s["族名"]);
            double lmtop = p.d["lmtop"];
            double lm1h = p.d["lm1h"];
            double lm2h = p.d["lm2h"];
            double lm3h = p.d["lm3h"];
            double lmw = p.d["lmw"];
            double O1x = p.d["O1x"];
            double O1y = p.d["O1y"];

            double r1 = p.d["r1"];
            // Config stores angles in degrees, so they are converted to radians.
            double A1 = p.d["A1"] / 180 * Math.PI;
            double r2 = p.d["r2"];
            double A2 = p.d["A2"] / 180 * Math.PI;
            double r3 = p.d["r3"];
            double A3 = p.d["A3"] / 180 * Math.PI;
            double r4 = p.d["r4"];
            // A4 is the bottom arc angle that completes a full turn, for example A1=60°, A2=30°,
            // A3=45° gives A4=150°.
            double A4 = 2 * Math.PI - A1 - 2 * A2 - 2 * A3;
            // Each next centre is moved along the previous arc's end radius by the radius
            // difference, so neighbouring arcs meet tangentially.
            double O2x = Math.Sin(0.5 * A1) * (r1 - r2) + O1x;
            double O2y = Math.Cos(0.5 * A1) * (r1 - r2) + O1y;
            double O3x = Math.Sin(0.5 * A1 + A2) * (r2 - r3) + O2x;
            double O3y = Math.Cos(0.5 * A1 + A2) * (r2 - r3) + O2y;

            double O4x = p.d["O4x"];
            double O4y = Math.Cos(0.5 * A1 + A2 + A3) * (r3 - r4) + O3y;

            double step = p.d["step"];

            double P = d["P"];
            double x = d["x"];
            double y = d["y"];
            double z = d["z"];
            double beizhuangle = d["北偏角"];
            double yinhao = 0;

            double x0 = -1.13032;
            double d1 = 1.595;
            double d2 = 1.38992;
            double d3 = 0.90;
            double d4 = 0.550;
            double xiuzhengzhi = -0.009150;

            // P tilts the outer channel points: they move by -0.5*P*d1 and +0.5*P*d1 vertically.
            var plist_channel = new List<Point>()
            {
                new Point(O1x + yinhao - 0.5 * d1, 0, O1y + x0 + d2 - d4 - 0.5 * P * d1),
                new Point(O1x + yinhao - 0.5 * d3, 0, O1y + x0 - d4),
                new Point(O1x + yinhao + 0.5 * d3, 0, O1y + x0 - d4),
                new Point(O1x + yinhao + 0.5 * d1, 0, O1y + x0 + d2 - d4 + 0.5 * P * d1)
            };
            // Sorting by x makes the channel run left to right between the two surface points.
            plist_channel.Sort((m, n) => m.x - n.x > 0 ? 1 : -1);
            var plist_lm = new List<Point>()
            {
                new Point(O1x + xiuzhengzhi - lmw * 0.5, 0, O1y + lmtop - lm1h - lm2h - lm3h - 0.5 * lmw * P),
                new Point(O1x + xiuzhengzhi + lmw * 0.5, 0, O1y + lmtop - lm1h - lm2h - lm3h + 0.5 * lmw * P),
            };
            var plist = new List<Point>();
            double tset = 0;
            // The angle is measured from the bottom, and each step of step/r gives about step of
            // arc length, so the exact end angle may be skipped.
            while (tset <= 0.5 * A4)
            {
                plist.Add(new Point(-r4 * Math.Sin(tset) - O4x, 0, -r4 * Math.Cos(tset) + O4y));
                tset += step / r4;
            }

            tset = 0.5 * A4;
            while (tset <= 0.5 * A4 + A3)
            {
                plist.Add(new Point(-r3 * Math.Sin(tset) - O3x, 0, -r3 * Math.Cos(tset) + O3y));
                tset += step / r3;
            }

            tset = 0.5 * A4 + A3;
            while (tset <= 0.5 * A4 + A3 + A2)
            {
                plist.Add(new Point(-r2 * Math.Sin(tset) - O2x, 0, -r2 * Math.Cos(tset) + O2y));
                tset += step / r2;
            }

            tset = 0.5 * A4 + A3 + A2;
            while (tset <= 0.5 * A4 + A3 + A2 + 0.5 * A1)
            {
                plist.Add(new Point(-r1 * Math.Sin(tset) - O1x, 0, -r1 * Math.Cos(tset) + O1y));
                tset += step / r1;
            }

            // The mirrored right half is reversed to run downward, and only points at or below the
            // surface are kept, as on the left.
            var plist2 = plist.Select(n => new Point(-n.x, n.y, n.z)).Reverse().Where(n => n.z <= plist_lm[1].z).ToList();
            var plist1 = plist.Where(n => n.z <= plist_lm[0].z).ToList();
            plist1.Add(plist_lm[0]);
            plist1.AddRange(plist_channel);
            plist1.Add(plist_lm[1]);
            plist1.AddRange(plist2);
            var x1 = plist1.ToArray();
            var LID = CCreateObject.CreatePline(ref x1[0], plist1.Count, true);
            // The outline is rotated about Z by 北偏角 before it is moved from the origin to (x, y,
            // z).
            CCreateObject.ObjectTransform_Z(LID, beizhuangle);
            CCreateObject.ObjectMove(LID, new Point(), new Point(x, y, z));
            // Every input parameter is stored as XData on the entity, with numbers written as
            // strings.
            foreach (var item in s)
            {
                Tools.AddXData(LID, item.Key, item.Value);
            }
            foreach (var item in d)
            {
                Tools.AddXData(LID, item.Key, item.Value.ToString());
            }
            tempIds.Add(LID);
            tempIds.Add(0);
        }
    }
}
