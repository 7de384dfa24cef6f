// Small working replacement for cs_net_lib: only the members that SyneRio calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace cs_net_lib
{
    /// <summary>
    /// The licence check. No licence server can be had here, so permission is always refused.
    /// </summary>
    public class Security
    {
        private static readonly Security instance = new Security();

        public string SecretProgramNameString, SecretVersionNumberString;

        public static Security GetInstance()
        {
            return instance;
        }

        public bool ObtainPermission(bool showMessage)
        {
            if (showMessage)
            {
                Console.WriteLine("No licence for " + SecretProgramNameString + " " + SecretVersionNumberString + ": permission refused.");
            }
            return false;
        }
    }

    /// <summary>
    /// Texts from the locale file of the given name beside the assembly, one key=text a line.
    /// </summary>
    public class CSLocalization
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public CSLocalization(string name)
        {
            string file = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath), name);
            foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
            {
                int split = line.IndexOf('=');
                if (split > 0)
                {
                    texts[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }

        /// <summary>
        /// The text for key; an unknown key gives the key.
        /// </summary>
        public string GetText(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }

    public static class Geo
    {
        /// <summary>
        /// The point of the segment start-end nearest to point; with onLine, of the whole line.
        /// </summary>
        public static Point GetClosestPointBetweenPointAndLineSegment3D(Point point, Point start, Point end, bool onLine)
        {
            Vector d = new Vector(end.X - start.X, end.Y - start.Y, end.Z - start.Z);
            double length2 = d.X * d.X + d.Y * d.Y + d.Z * d.Z;
            double t = length2 > 0 ? ((point.X - start.X) * d.X + (point.Y - start.Y) * d.Y + (point.Z - start.Z) * d.Z) / length2 : 0;
            if (!onLine)
            {
                t = Math.Max(0, Math.Min(1, t));
            }
            return new Point(start.X + t * d.X, start.Y + t * d.Y, start.Z + t * d.Z);
        }

        public static double GetDistanceBeetveenTwoPoints3D(Point a, Point b)
        {
            return Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y) + (a.Z - b.Z) * (a.Z - b.Z));
        }
    }

    /// <summary>
    /// Comparisons of lengths with a small tolerance.
    /// </summary>
    public static class Compare
    {
        private const double Tolerance = 0.001;

        public static bool LT(double a, double b)
        {
            return a < b - Tolerance;
        }

        public static bool GE(double a, double b)
        {
            return a > b - Tolerance;
        }

        public static bool LE(double a, double b)
        {
            return a < b + Tolerance;
        }
    }

    /// <summary>
    /// Sets a work plane for a while and selects the listed objects again, so that their points are
    /// in it; End() puts the kept plane back.
    /// </summary>
    public class SetPlane
    {
        private readonly Model model;
        private readonly List<ModelObject> objects = new List<ModelObject>();
        private TransformationPlane kept;

        public SetPlane(Model model)
        {
            this.model = model;
        }

        public void AddList(IEnumerable<ModelObject> list)
        {
            objects.AddRange(list);
        }

        public void Begin(CoordinateSystem system)
        {
            Begin(new TransformationPlane(system));
        }

        public void Begin(Point origin, Vector axisX, Vector axisY)
        {
            Begin(new TransformationPlane(origin, axisX, axisY));
        }

        public void Begin()
        {
            Begin(new TransformationPlane());
        }

        /// <summary>
        /// Puts back the plane kept by Begin; without a Begin before it, changes nothing.
        /// </summary>
        public void End()
        {
            if (kept != null)
            {
                Set(kept);
                kept = null;
            }
        }

        private void Begin(TransformationPlane plane)
        {
            kept = kept ?? model.GetWorkPlaneHandler().GetCurrentTransformationPlane();
            Set(plane);
        }

        private void Set(TransformationPlane plane)
        {
            model.GetWorkPlaneHandler().SetCurrentTransformationPlane(plane);
            foreach (ModelObject modelObject in objects)
            {
                modelObject.Select();
            }
        }
    }
}
