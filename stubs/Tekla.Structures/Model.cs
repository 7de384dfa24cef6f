// Stand-in for Tekla Structures' model (Tekla.Structures.Model): one model in memory, shared by
// every Model, that keeps its objects in global coordinates and reports them in the current plane.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tekla.Structures.Geometry3d;

namespace Tekla.Structures.Model
{
    public class Model
    {
        internal static readonly SortedDictionary<int, ModelObject> Objects = new SortedDictionary<int, ModelObject>();
        internal static TransformationPlane Plane = new TransformationPlane();

        public WorkPlaneHandler GetWorkPlaneHandler()
        {
            return new WorkPlaneHandler();
        }

        public ModelObject SelectModelObject(Identifier id)
        {
            ModelObject stored;
            return Objects.TryGetValue(id.ID, out stored) ? stored.Copy(false) : null;
        }
    }

    public class WorkPlaneHandler
    {
        public TransformationPlane GetCurrentTransformationPlane()
        {
            return Model.Plane;
        }

        public bool SetCurrentTransformationPlane(TransformationPlane plane)
        {
            Model.Plane = plane;
            return true;
        }
    }

    /// <summary>
    /// A work plane given in global coordinates; new TransformationPlane() is the global system.
    /// </summary>
    public class TransformationPlane
    {
        private readonly Point origin = new Point();
        private readonly Vector x = new Vector(1, 0, 0), y = new Vector(0, 1, 0), z = new Vector(0, 0, 1);

        public TransformationPlane() { }

        public TransformationPlane(CoordinateSystem system) : this(system.Origin, system.AxisX, system.AxisY) { }

        public TransformationPlane(Point origin, Vector axisX, Vector axisY)
        {
            this.origin = new Point(origin);
            x = Unit(axisX);
            double along = Dot(axisY, x);
            y = Unit(new Vector(axisY.X - along * x.X, axisY.Y - along * x.Y, axisY.Z - along * x.Z));
            z = new Vector(x.Y * y.Z - x.Z * y.Y, x.Z * y.X - x.X * y.Z, x.X * y.Y - x.Y * y.X);
        }

        /// <summary>
        /// Turns a point or vector of this plane into global coordinates, or back; a vector is not moved.
        /// </summary>
        internal Point Convert(Point p, bool toGlobal)
        {
            Point at = p is Vector ? new Point() : origin;
            Point d = new Point(p.X - at.X, p.Y - at.Y, p.Z - at.Z);
            Point r = p is Vector ? new Vector() : new Point();
            r.X = toGlobal ? at.X + p.X * x.X + p.Y * y.X + p.Z * z.X : Dot(d, x);
            r.Y = toGlobal ? at.Y + p.X * x.Y + p.Y * y.Y + p.Z * z.Y : Dot(d, y);
            r.Z = toGlobal ? at.Z + p.X * x.Z + p.Y * y.Z + p.Z * z.Z : Dot(d, z);
            return r;
        }

        private static double Dot(Point a, Point b)
        {
            return a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        }

        private static Vector Unit(Point v)
        {
            double length = Math.Sqrt(Dot(v, v));
            return new Vector(v.X / length, v.Y / length, v.Z / length);
        }
    }

    public class ModelObjectEnumerator : IEnumerable
    {
        private readonly List<ModelObject> items;
        private int index = -1;

        internal ModelObjectEnumerator(List<ModelObject> items)
        {
            this.items = items;
        }

        public ModelObject Current
        {
            get { return items[index]; }
        }

        public bool MoveNext()
        {
            return ++index < items.Count;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public abstract class ModelObject
    {
        public Identifier Identifier = new Identifier();
        internal int Father;

        /// <summary>
        /// Adds a new object to the model, also when this object was inserted before.
        /// </summary>
        public virtual bool Insert()
        {
            Identifier = new Identifier { ID = Model.Objects.Count + 1 };
            Model.Objects[Identifier.ID] = Copy(true);
            return true;
        }

        /// <summary>
        /// Reads the object again from the model, in the current plane.
        /// </summary>
        public bool Select()
        {
            ModelObject stored;
            if (!Model.Objects.TryGetValue(Identifier.ID, out stored))
            {
                return false;
            }
            ModelObject copy = stored.Copy(false);
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(this, field.GetValue(copy));
                }
            }
            return true;
        }

        public ModelObjectEnumerator GetChildren()
        {
            int id = Identifier.ID;
            return Find(o => o.Father == id);
        }

        public BaseComponent GetFatherComponent()
        {
            ModelObject father;
            return Model.Objects.TryGetValue(Father, out father) ? (BaseComponent)father.Copy(false) : null;
        }

        internal ModelObject Copy(bool toGlobal)
        {
            ModelObject copy = (ModelObject)MemberwiseClone();
            copy.Move(p => Model.Plane.Convert(p, toGlobal));
            return copy;
        }

        internal ModelObjectEnumerator Find(Func<ModelObject, bool> match)
        {
            bool stored = Model.Objects.ContainsKey(Identifier.ID);
            return new ModelObjectEnumerator(Model.Objects.Values.Where(o => stored && match(o)).Select(o => o.Copy(false)).ToList());
        }

        protected virtual void Move(Func<Point, Point> convert) { }
    }

    public class Part : ModelObject
    {
        public string Class = string.Empty, Name = string.Empty;

        /// <summary>
        /// The components inserted on this part, as primary or secondary.
        /// </summary>
        public ModelObjectEnumerator GetComponents()
        {
            int id = Identifier.ID;
            return Find(o => o is BaseComponent c && (c.PrimaryID == id || c.SecondaryID == id));
        }
    }

    public class Beam : Part
    {
        public Point StartPoint = new Point(), EndPoint = new Point();

        public Beam() { }

        public Beam(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        /// <summary>
        /// Read from the model, so a beam that is not in it has none.
        /// </summary>
        public ArrayList GetCenterLine(bool withCutsFittings)
        {
            return Model.Objects.ContainsKey(Identifier.ID) ? new ArrayList { new Point(StartPoint), new Point(EndPoint) } : new ArrayList();
        }

        /// <summary>
        /// Origin at the start, AxisX along the beam, AxisY square to it towards Z.
        /// </summary>
        public CoordinateSystem GetCoordinateSystem()
        {
            Vector x = new Vector(EndPoint.X - StartPoint.X, EndPoint.Y - StartPoint.Y, EndPoint.Z - StartPoint.Z);
            return new CoordinateSystem(new Point(StartPoint), x, new Vector(-x.Z * x.X, -x.Z * x.Y, x.X * x.X + x.Y * x.Y));
        }

        protected override void Move(Func<Point, Point> convert)
        {
            StartPoint = convert(StartPoint);
            EndPoint = convert(EndPoint);
        }
    }

    public class BaseComponent : ModelObject
    {
        public string Name = string.Empty;
        public int Number;
        public string AttributesFile;
        public AutoDirectionTypeEnum AutoDirectionType;
        public Vector UpVector = new Vector();

        public int PrimaryID { get; private set; }

        public int SecondaryID { get; protected set; }

        public bool LoadAttributesFromFile(string filename)
        {
            AttributesFile = filename;
            return true;
        }

        public bool SetPrimaryObject(ModelObject primary)
        {
            PrimaryID = primary.Identifier.ID;
            return true;
        }

        /// <summary>
        /// A component can be inserted when it has a name or a number and its primary is in the model.
        /// </summary>
        protected bool CanInsert()
        {
            return (!string.IsNullOrEmpty(Name) || Number != -1) && Model.Objects.ContainsKey(PrimaryID);
        }

        protected override void Move(Func<Point, Point> convert)
        {
            UpVector = (Vector)convert(UpVector);
        }
    }

    /// <summary>
    /// A component that holds parts; Add is this stand-in's plain way to put a part under it.
    /// </summary>
    public class Component : BaseComponent
    {
        public bool Add(Part part)
        {
            part.Father = Identifier.ID;
            return part.Insert();
        }
    }

    public class Detail : BaseComponent
    {
        public DetailTypeEnum DetailType;

        public override bool Insert()
        {
            return CanInsert() && base.Insert();
        }
    }

    public class Connection : BaseComponent
    {
        public bool SetSecondaryObject(ModelObject secondary)
        {
            SecondaryID = secondary.Identifier.ID;
            return true;
        }

        public override bool Insert()
        {
            return CanInsert() && Model.Objects.ContainsKey(SecondaryID) && SecondaryID != PrimaryID && base.Insert();
        }
    }
}
