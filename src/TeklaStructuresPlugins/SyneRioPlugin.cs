/*
 * Adds a detail and up to four sets of connections to a model from one picked beam, as a Tekla
 * Structures plugin whose dialog settings arrive in StructuresData. Run saves the work plane, asks
 * the Security instance for permission, and passes a picked Beam to CS_do_all. CS_do_all fills
 * negative settings with defaults, inserts a detail on the beam, then gathers the Beam children of
 * the picked beam's father component. For each enabled connection set, one beam is found by class,
 * name or selection filter, first among the detail's children and then among the gathered beams.
 * Connections are then inserted between it and matching beams that lie along it. The detail is
 * kept in a field and must be inserted before those searches read its children.
 */
using cs_net_lib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Plugins;

namespace TeklaStructuresPlugins
{
	[Plugin("SyneRio")]
	[PluginUserInterface("SyneRio")]
	[SecondaryType(ConnectionBase.SecondaryType.SECONDARY_NONE)]
	[PositionType(PositionTypeEnum.BOX_PLANE)]
	[AutoDirectionType(AutoDirectionTypeEnum.AUTODIR_DETAIL)]
	public class SyneRioPlugin : ConnectionBase
	{
		#region Fields
		/// <summary>
		/// Model handle used to select the picked part and to read and restore the work plane.
		/// </summary>
		private readonly Model m_Model;
		/// <summary>
		/// Dialog values. SetDefaults writes into its fields by ref, so the defaults stay in place
		/// for the rest of the run.
		/// </summary>
		private  readonly StructuresData m_Data;
        /// <summary>
        /// Localized message lookup, created again at the start of each Run.
        /// </summary>
        CSLocalization cs_loc;
        /// <summary>
        /// Detail inserted by CS_cs_connbetweenjoists. GetBeamByFilter searches its children, so it
        /// must be set before any connection set runs.
        /// </summary>
        Detail dt;
		#endregion

		#region Constructor
		/// <summary>
		/// The host creates the plugin with the dialog data. The model handle opened here is reused
		/// by Run.
		/// </summary>
		public SyneRioPlugin(StructuresData data)
		{
			m_Model = new Model();
            m_Data = data;			
		}
		#endregion

		#region Overrides
		public override bool Run()
		{
            
            cs_loc = new CSLocalization("LANNOTRO_locale");
            // Saved before anything can change the work plane, so that the finally block can put
            // it back.
            TransformationPlane current = this.m_Model.GetWorkPlaneHandler().GetCurrentTransformationPlane();
            try
            {

                #region Security
                Security security = Security.GetInstance();
                security.SecretProgramNameString = "quobo";
                security.SecretVersionNumberString = "0.0.2.8";
                // A refusal ends Run with false before the model is touched.
                if (security.ObtainPermission(true) == false)
                {
                    
                    return false;
                }
                #endregion

                // Selects the object behind the host's primary identifier. Anything that is not a
                // Part gives null here.
                Part prim = this.m_Model.SelectModelObject(base.Primary) as Part;

                // Only a part whose ToString text is exactly the Beam type name goes on. Any other
                // part only gets a prompt, and Run still returns true.
                if ((prim.ToString() == "Tekla.Structures.Model.Beam"))
                {
                    CS_do_all(prim, current);
                }
                else
                {
                    Tekla.Structures.Model.Operations.Operation.DisplayPrompt(cs_loc.GetText("select_a_Beam"));
                }
            }
            catch
            {
                // A step that failed part way is reported to the host.
                return false;
            }
            finally
            {
                // Puts back the work plane saved before any SetPlane changes were made.
                // It also runs when a step failed part way and left its own plane set.
                m_Model.GetWorkPlaneHandler().SetCurrentTransformationPlane(current);
            }
			// Also reached when the picked part was not a beam.
			return true;
		}

        /// <summary>
        /// Replaces only values below zero; 0 and positive choices stay. For example, -1 with def 1
        /// becomes 1, while 0 stays 0.
        /// </summary>
        private void SetDefaultIfNegative(ref int value, int def)
        {
            if (value < 0)
            {
                value = def;
            }
        }
        /// <summary>
        /// Gives the numeric combo-box settings a default when they are negative. The detail type
        /// falls back to 1, which CS_cs_connbetweenjoists maps to an intermediate detail. A
        /// connection type of 0 turns that set off, an up-direction code of 0 leaves the up vector
        /// unset, a plane code of 0 uses the connection primary's axes, and a search code of 0
        /// matches by class.
        /// </summary>
        private void SetDefaults()
        {
            SetDefaultIfNegative(ref m_Data.cbDetailType, 1);
            SetDefaultIfNegative(ref m_Data.cbConnectionType1, 0);
            SetDefaultIfNegative(ref m_Data.cbConnectionType2, 0);
            SetDefaultIfNegative(ref m_Data.cbConnectionType3, 0); 
            SetDefaultIfNegative(ref m_Data.cbConnectionType4, 0);
            SetDefaultIfNegative(ref m_Data.cbConnUpv1,0);
            SetDefaultIfNegative(ref m_Data.cbConnUpv2, 0);
            SetDefaultIfNegative(ref m_Data.cbConnUpv3, 0);
            SetDefaultIfNegative(ref m_Data.cbConnUpv4, 0);
            SetDefaultIfNegative(ref m_Data.cbConn1ConnByPrim, 0);
            SetDefaultIfNegative(ref m_Data.cbConn1ConnBySec, 0);
            SetDefaultIfNegative(ref m_Data.cbConn2ConnByPrim, 0);
            SetDefaultIfNegative(ref m_Data.cbConn2ConnBySec, 0);
            SetDefaultIfNegative(ref m_Data.cbConn3ConnByPrim, 0);
            SetDefaultIfNegative(ref m_Data.cbConn3ConnBySec, 0);
            SetDefaultIfNegative(ref m_Data.cbConn4ConnByPrim, 0);
            SetDefaultIfNegative(ref m_Data.cbConn4ConnBySec, 0);
            SetDefaultIfNegative(ref m_Data.cbConnUpvPSW1, 0);
            SetDefaultIfNegative(ref m_Data.cbConnUpvPSW2, 0);
            SetDefaultIfNegative(ref m_Data.cbConnUpvPSW3, 0);
            SetDefaultIfNegative(ref m_Data.cbConnUpvPSW4, 0);
        }
        /// <summary>
        /// Теперь функция для получение балок выбранных по случайному свойству
        /// Если данная функция не может выбрать балку, то объект должен быть равным 0
        /// </summary>
        private Beam GetBeamByFilter(string clas, string name, string filterName, int filterType)
        {
            // Selects the detail so that its children can be read.
            dt.Select();
            ModelObjectEnumerator componentsEnumerator = dt.GetChildren();
            Beam compar = new Beam();
            bool isFound = false;
            // Ends at the first match in enumeration order, so later children that also match are
            // ignored.
            while (componentsEnumerator.MoveNext() && !isFound)
            {
                Beam current = componentsEnumerator.Current as Beam;
                // Children that are not Beam objects are skipped.
                if (current == null)
                {
                    continue;
                }
                // filterType picks the key: 0 compares the class, 1 compares the name, and 2 tests
                // the named selection filter. Any other value matches nothing and leaves the empty
                // beam.
                if ((current.Class.Equals(clas) && filterType == 0)
                    || (current.Name.Equals(name) && filterType == 1)
                    || (Operation.ObjectMatchesToFilter(current, filterName) && filterType == 2))
                {
                    isFound = true;
                    compar = current;
                }
            }
            // When nothing matched, this is the empty Beam created above, and callers read its ID
            // of 0 as not found.
            return compar;
        }

        private void CS_do_all(Part primary, TransformationPlane old_tp)
        {            
            // Defaults come first, because the detail type and every connection setting read later
            // depend on them.
            SetDefaults();
            Beam PrimeBeam = primary as Beam;
            // The detail must exist before querryBeams runs, since the beam searches look in its
            // children first.
            CS_cs_connbetweenjoists(PrimeBeam);
            querryBeams(PrimeBeam);
        }
        #endregion
        #region cs_connbetweenjoists
        private void CS_cs_connbetweenjoists(Beam prim)
        {
            // A new detail on each run replaces the one kept from the previous run.
            this.dt = new Detail();
            dt.Name = this.m_Data.txtCcpd_name1; // name of created detail
            dt.Number = -1; // connection number -1 be default means detail number depends on creation of number
            // Values 0, 1 and 2 choose end, intermediate and reverse intermediate. Any other value
            // leaves DetailType as the new object had it.
            if (m_Data.cbDetailType == 0)
            {
                dt.DetailType = DetailTypeEnum.END;
            }
            else if (m_Data.cbDetailType == 1)
            {
                dt.DetailType = DetailTypeEnum.INTERMEDIATE;
            }
            else if (m_Data.cbDetailType == 2)
            {
                dt.DetailType = DetailTypeEnum.INTERMEDIATE_REVERSE;
            }
            // Attributes come from the saved file named in the dialog. The primary is set after
            // them, and Insert then places the detail on the picked beam.
            dt.LoadAttributesFromFile(this.m_Data.txtCcpd_file1);
            dt.SetPrimaryObject(prim);
            // A failed insert only shows a prompt; the run still goes on to the connections.
            if (!dt.Insert())
            {
                Tekla.Structures.Model.Operations.Operation.DisplayPrompt(cs_loc.GetText("detail_not_inserted") + dt.Name);
            }
            
        }
        #endregion
        #region CS_querry_beams             
        /// <summary>
        /// Narrows beamList to the beams that lie along prim, in two passes. The first pass keeps
        /// beams with an end near prim's centre line. The second pass keeps those with an end whose
        /// position along prim falls within its length. Duplicates are dropped in both passes.
        /// </summary>
        private List<Beam> CS_Get_lst(List<Beam> beamList, Beam prim)
        {
            List<Beam> res = new List<Beam>();
            List<Beam> fnd = new List<Beam>();
                       
            // A primary that was not found (ID 0) has no centre line, so no beam lies near it.
            if (prim.Identifier.ID == 0)
                return res;
            // The first two points of the centre line give the segment that distances are measured
            // to.
            ArrayList cent = prim.GetCenterLine(true);

            LineSegment ls = new LineSegment((Point)cent[0], (Point)cent[1]);
            foreach (Beam bm in beamList)
            {

                Point p1 = bm.StartPoint;
                Point p2 = bm.EndPoint;
                Point ps = cs_net_lib.Geo.GetClosestPointBetweenPointAndLineSegment3D(p1, ls.Point1, ls.Point2, false);
                Point pe = cs_net_lib.Geo.GetClosestPointBetweenPointAndLineSegment3D(p2, ls.Point1, ls.Point2, false);
                double dst_p1 = cs_net_lib.Geo.GetDistanceBeetveenTwoPoints3D(p1, ps);
                double dst_p2 = cs_net_lib.Geo.GetDistanceBeetveenTwoPoints3D(p2, pe);
                // A beam passes when either its start or its end is closer than 1000 to the
                // segment. For example, a beam ending 400 from the line passes even when its other
                // end is far away.
                if (
                        (Compare.LT(dst_p1, 1000)
                        || Compare.LT(dst_p2, 1000)
                        )
                        )
                {

                    if (!fnd.Contains(bm))
                        fnd.Add(bm);
                }
            }
            // Measured before the plane changes, since a distance is the same in any plane.
            double prim_len = cs_net_lib.Geo.GetDistanceBeetveenTwoPoints3D(prim.StartPoint, prim.EndPoint);
            SetPlane setPlane = new SetPlane(new Model());
            setPlane.AddList(fnd);
            // The check below reads X as the distance along prim from its coordinate system's
            // origin. For that reason the plane is begun in prim's coordinate system, with the
            // near beams added to it.
            setPlane.Begin(prim.GetCoordinateSystem());
            foreach (Beam b in fnd)
            {
                Point p1 = b.StartPoint;
                Point p2 = b.EndPoint;
                // With prim 6000 long, a beam whose start has X = -300 and whose end has X = 2500
                // is kept because of its end. One with both ends at X = 6500 is dropped, even
                // though it passed the distance test.
                if (
                    (Compare.GE(p1.X, 0) && Compare.LE(p1.X, prim_len))
                    || (Compare.GE(p2.X, 0) && Compare.LE(p2.X, prim_len))
                    )
                {

                    if (!res.Contains(b))
                        res.Add(b);
                }
            }
            // Paired with the Begin above and called before the list is returned.
            setPlane.End();
            return res;
        }
        //
        private Beam GetBeamByClassOrNameOrFilter(List<Beam> beamList, int filterType, string clas, string name, string filterName)
        {
            Beam beam = GetBeamByFilter(clas, name, filterName, filterType);
            if (beam.Identifier.ID == 0)
            {
                beam = queryBeam(beamList, clas, name, filterName, filterType);
            }
            return beam;           

        }
        //
        private Beam queryBeam(List<Beam> beamList, string c_name, string name, string filterName, int filterType)
        {
            Beam result = new Beam();
            bool flag = false;
            for (int num = 0; num < beamList.Count && !flag; num++)
            {
                if ((beamList[num].Class.Equals(c_name) && filterType == 0)
                    || (beamList[num].Name.Equals(name) && filterType == 1)
                    || (Operation.ObjectMatchesToFilter(beamList[num], filterName) && filterType == 2))
                {
                    flag = true;
                    result = beamList[num];
                }
            }
            return result;
        }
        //
        private Vector getUpVector(SetPlane setplane, Beam ConnectedBeam, Beam PrimeBeam, int upDirection, int upPlane, int connectionType)
        {
            if (connectionType == 1)
            {
                if (upPlane == 0)
                {
                    Vector vector = new Vector(PrimeBeam.GetCoordinateSystem().AxisX);
                    // The second axis is the first one turned within the XY plane, with Z dropped.
                    // An axis of (1, 0, 0) gives (0, -1, 0), and an axis of (0, 1, 0) gives (1, 0,
                    // 0).
                    Vector vector2 = new Vector(vector.Y, -vector.X, 0.0);
                    setplane.Begin(PrimeBeam.StartPoint, vector, vector2);
                }
                else if (upPlane == 1)
                {
                    Vector vector3 = new Vector(ConnectedBeam.GetCoordinateSystem().AxisX);
                    Vector vector4 = new Vector(vector3.Y, -vector3.X, 0.0);
                    setplane.Begin(ConnectedBeam.StartPoint, vector3, vector4);
                }
                else if (upPlane == 2)
                {
                    setplane.Begin();
                }
            }
            else if (connectionType == 2)
            {
                if (upPlane == 0)
                {
                    Vector vector = new Vector(ConnectedBeam.GetCoordinateSystem().AxisX);
                    Vector vector2 = new Vector(vector.Y, -vector.X, 0.0);
                    setplane.Begin(ConnectedBeam.StartPoint, vector, vector2);
                }
                else if (upPlane == 1)
                {
                    Vector vector3 = new Vector(PrimeBeam.GetCoordinateSystem().AxisX);
                    Vector vector4 = new Vector(vector3.Y, -vector3.X, 0.0);
                    setplane.Begin(PrimeBeam.StartPoint, vector3, vector4);
                }
                else if (upPlane == 2)
                {
                    setplane.Begin();
                }
            }
            // Used when upDirection is outside 1 to 6. Callers only ask for a vector when their
            // up-direction setting is non-zero.
            Vector result = new Vector(0.0, 0.0, 100.0);
            // Codes 1 and 2 point along +Y and -Y, 3 and 4 along -X and +X, and 5 and 6 along +Z
            // and -Z, each 1000 long.
            switch (upDirection)
            {
                case 1:
                    result = new Vector(0.0, 1000.0, 0.0);
                    break;
                case 2:
                    result = new Vector(0.0, -1000.0, 0.0);
                    break;
                case 3:
                    result = new Vector(-1000.0, 0.0, 0.0);
                    break;
                case 4:
                    result = new Vector(1000.0, 0.0, 0.0);
                    break;
                case 5:
                    result = new Vector(0.0, 0.0, 1000.0);
                    break;
                case 6:
                    result = new Vector(0.0, 0.0, -1000.0);
                    break;
            }
            return result;
        }
        //
        private List<Beam> queryBeamInMemmory(List<Beam> beamList, Beam prim, int filterType, string c_name, string f_name, string filterName)
        {
            List<Beam> list = new List<Beam>();
            foreach (Beam current in beamList)
            {
                if ((current.Class.Equals(c_name) && filterType == 0)
                    || (current.Name.Equals(f_name) && filterType == 1)
                    || (Operation.ObjectMatchesToFilter(current, filterName) && filterType == 2))
                {
                    list.Add(current);
                }
            }
            return CS_Get_lst(list, prim);
        }
        //
        private void querryBeams(Beam prim)
        {
            // The Beam children of the father component are gathered once and shared by all four
            // connection sets.
            List<Beam> componentsToSurface = new List<Beam>();
            ModelObject fatherComponent = prim.GetFatherComponent();
            // The father component is selected so that its children can be listed.
            fatherComponent.Select();
            ModelObjectEnumerator componentsEnumerator = fatherComponent.GetChildren();
            while (componentsEnumerator.MoveNext())
            {
                Beam beam = componentsEnumerator.Current as Beam;
                if (beam != null)
                {
                    componentsToSurface.Add(beam);
                }
            }

            // Each set runs only when its name text is not empty and its connection type is
            // non-zero. The sets run in order from 1 to 4.
            if (this.m_Data.txtCcpd_name2 != string.Empty && this.m_Data.cbConnectionType1 != 0)
            {
                CS_Connection_1(componentsToSurface);
            }

            if (this.m_Data.txtCcpd_name3 != string.Empty && this.m_Data.cbConnectionType2 != 0)
            {
                CS_Connection_2(componentsToSurface);
            }

            if (this.m_Data.txtCcpd_name4 != string.Empty && this.m_Data.cbConnectionType3 != 0)
            {
                CS_Connection_3(componentsToSurface);
            }

            if (this.m_Data.txtCcpd_name5 != string.Empty)
            {
                if (this.m_Data.cbConnectionType4 != 0)
                {
                    CS_Connection_4(componentsToSurface);
                }
            }
        }
        #endregion

        #region Connections functions
        /// <summary>
        /// Inserts the connections for set 1, joining the beam found by the primary key with each
        /// beam that the secondary key finds along it. Type 1 makes the found beam the primary and
        /// each nearby beam the secondary, and type 2 swaps these roles. One Connection object is
        /// reused, and only the other member changes for each beam.
        /// </summary>
        private void CS_Connection_1(List<Beam> componentsToSurface)
        {            
            Beam primeBeam = GetBeamByClassOrNameOrFilter(componentsToSurface, m_Data.cbConn1ConnByPrim, m_Data.txtCompClass1, m_Data.txtConn1PrimName, m_Data.cbFilter1Prim);
            List<Beam> compare = queryBeamInMemmory(componentsToSurface, primeBeam, m_Data.cbConn1ConnBySec, m_Data.txtRoofClass1, m_Data.txtConn1SecName, m_Data.cbFilter1Sec);
            Connection connection = new Connection();
            if (m_Data.cbConnectionType1 == 1)
            {
                connection.SetPrimaryObject(primeBeam);
            }
            else if (m_Data.cbConnectionType1 == 2)
            {
                connection.SetSecondaryObject(primeBeam);
            }
            int number = 0;
            try {
                // A numeric name is also used as the connection number. For example, "144" gives
                // Number 144, while a non-numeric name fails to convert, is ignored, and leaves
                // number at 0.
                number = Convert.ToInt32(m_Data.txtCcpd_name2);
            } catch {
            }
            if (number != 0)
            {
                connection.Name = m_Data.txtCcpd_name2;
                connection.Number = Convert.ToInt32(m_Data.txtCcpd_name2);
            }
            else
            {
                connection.Name = m_Data.txtCcpd_name2;
                connection.Number = -1;
            }
            // Loaded once before the loop, so every connection in this set shares the same
            // attributes file.
            connection.LoadAttributesFromFile(m_Data.txtCcpd_file2);
            // One plane helper serves the whole loop. getUpVector begins it, and End runs after
            // each insert.
            SetPlane setPlane = new SetPlane(new Model());
            foreach (Beam current in compare)
            {              
                if (m_Data.cbConnectionType1 == 1)
                {
                    connection.SetSecondaryObject(current);
                }
                else if (m_Data.cbConnectionType1 == 2)
                {
                    connection.SetPrimaryObject(current);
                }
                // A non-zero up-direction code turns off automatic direction and sets a fixed up
                // vector from getUpVector. Once set, these values stay on the reused connection
                // for the later beams in this set.
                if (m_Data.cbConnUpv1 != 0)
                {
                    connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA;
                    connection.UpVector = getUpVector(setPlane, current, primeBeam, m_Data.cbConnUpv1, m_Data.cbConnUpvPSW1, m_Data.cbConnectionType1);
                }
                // If Insert fails, Number is set to -100000 and Insert is tried once more. Only a
                // second failure shows a prompt. Number is not set back afterwards, so later beams
                // in this set keep -100000.
                if (!connection.Insert())
                {
                    connection.Number = -100000;
                    if (!connection.Insert())
                    {                 
                        Tekla.Structures.Model.Operations.Operation.DisplayPrompt(cs_loc.GetText("Connection_not_inserted") + connection.Name);
                    }
                }
                setPlane.End();
            }
        }
        /// <summary>
        /// Does the same as CS_Connection_1, using the set 2 fields and the fourth file and name
        /// texts.
        /// </summary>
        private void CS_Connection_2(List<Beam> componentsToSurface)
        {
            Beam primeBeam = GetBeamByClassOrNameOrFilter(componentsToSurface, m_Data.cbConn2ConnByPrim, m_Data.txtCompClass2, m_Data.txtConn2PrimName, m_Data.cbFilter2Prim);
            List<Beam> compare = queryBeamInMemmory(componentsToSurface, primeBeam, m_Data.cbConn2ConnBySec, m_Data.txtRoofClass2, m_Data.txtConn2SecName, m_Data.cbFilter2Sec);
            Connection connection = new Connection();
            if (m_Data.cbConnectionType2 == 1)
            {
                connection.SetPrimaryObject(primeBeam);
            }
            else if (m_Data.cbConnectionType2 == 2)
            {
                connection.SetSecondaryObject(primeBeam);
            }
            int number = 0;
            try
            {
                number = Convert.ToInt32(m_Data.txtCcpd_name3);
            }
            catch
            {
            }
            // As in set 1, a name that converts to a non-zero number also becomes the connection
            // number. Text that is not numeric, or "0", gives -1.
            if (number != 0)
            {
                connection.Name = m_Data.txtCcpd_name3;
                connection.Number = Convert.ToInt32(m_Data.txtCcpd_name3);
            }
            else
            {
                connection.Name = m_Data.txtCcpd_name3;
                connection.Number = -1;
            }
            connection.LoadAttributesFromFile(m_Data.txtCcpd_file3);
            SetPlane setPlane = new SetPlane(new Model());
            foreach (Beam current in compare)
            {
                if (m_Data.cbConnectionType2 == 1)
                {
                    connection.SetSecondaryObject(current);
                }
                else if (m_Data.cbConnectionType2 == 2)
                {
                    connection.SetPrimaryObject(current);
                }
                if (m_Data.cbConnUpv2 != 0)
                {
                    connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA;
                    connection.UpVector = getUpVector(setPlane, current, primeBeam, m_Data.cbConnUpv2, m_Data.cbConnUpvPSW2, m_Data.cbConnectionType2);
                }
                // Uses the same single retry with -100000 as set 1.
                if (!connection.Insert())
                {
                    connection.Number = -100000;
                    if (!connection.Insert())
                    {
                        Tekla.Structures.Model.Operations.Operation.DisplayPrompt(cs_loc.GetText("Connection_not_inserted") + connection.Name);
                    }
                }
                setPlane.End();
            }
        }
        /// <summary>
        /// Does the same as CS_Connection_1, using the set 3 fields.
        /// </summary>
        private void CS_Connection_3(List<Beam> componentsToSurface)
        {
            Beam primeBeam = GetBeamByClassOrNameOrFilter(componentsToSurface, m_Data.cbConn3ConnByPrim, m_Data.txtCompClass3, m_Data.txtConn3PrimName, m_Data.cbFilter3Prim);
            List<Beam> compare = queryBeamInMemmory(componentsToSurface, primeBeam, m_Data.cbConn3ConnBySec, m_Data.txtRoofClass3, m_Data.txtConn3SecName, m_Data.cbFilter3Sec);
            Connection connection = new Connection();
            if (m_Data.cbConnectionType3 == 1)
            {
                connection.SetPrimaryObject(primeBeam);
            }
            else if (m_Data.cbConnectionType3 == 2)
            {
                connection.SetSecondaryObject(primeBeam);
            }
            int number = 0;
            try {
                number = Convert.ToInt32(m_Data.txtCcpd_name4);
            } catch {
            }
            if (number != 0)
            {
                connection.Name = m_Data.txtCcpd_name4;
                connection.Number = Convert.ToInt32(m_Data.txtCcpd_name4);
            }
            else
            {
                connection.Name = m_Data.txtCcpd_name4;
                connection.Number = -1;
            }
            connection.LoadAttributesFromFile(m_Data.txtCcpd_file4);
            SetPlane setPlane = new SetPlane(new Model());
            foreach (Beam current in compare)
            {
                if (m_Data.cbConnectionType3 == 1)
                {
                    connection.SetSecondaryObject(current);
                }
                else if (m_Data.cbConnectionType3 == 2)
                {
                    connection.SetPrimaryObject(current);
                }
                if (m_Data.cbConnUpv3 != 0)
                {
                    connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA;
                    connection.UpVector = getUpVector(setPlane, current, primeBeam, m_Data.cbConnUpv3, m_Data.cbConnUpvPSW3, m_Data.cbConnectionType3);
                }
                // Uses the same single retry with -100000 as set 1. The number persists for later
                // beams.
                if (!connection.Insert())
                {
                    connection.Number = -100000;
                    if (!connection.Insert())
                    {
                        Tekla.Structures.Model.Operations.Operation.DisplayPrompt(cs_loc.GetText("Connection_not_inserted") + connection.Name);
                    }
                }
                setPlane.End();
            }
        } 
        /// <summary>
        /// Does the same as CS_Connection_1, using the set 4 fields. It runs last, after any other
        /// enabled sets have been inserted.
        /// </summary>
        private void CS_Connection_4(List<Beam> componentsToSurface)
        {
            Beam primeBeam = GetBeamByClassOrNameOrFilter(componentsToSurface, m_Data.cbConn4ConnByPrim, m_Data.txtCompClass4, m_Data.txtConn4PrimName, m_Data.cbFilter4Prim);
            List<Beam> compare = queryBeamInMemmory(componentsToSurface, primeBeam, m_Data.cbConn4ConnBySec, m_Data.txtRoofClass4, m_Data.txtConn4SecName, m_Data.cbFilter4Sec);
            Connection connection = new Connection();
            if (m_Data.cbConnectionType4 == 1)
            {
                connection.SetPrimaryObject(primeBeam);
            }
            else if (m_Data.cbConnectionType4 == 2)
            {
                connection.SetSecondaryObject(primeBeam);
            }
            int number = 0;
            try
            {
                number = Convert.ToInt32(m_Data.txtCcpd_name5);
            }
            catch
            {
            }
            if (number != 0)
            {
                connection.Name = m_Data.txtCcpd_name5;
                connection.Number = Convert.ToInt32(m_Data.txtCcpd_name5);
            }
            else
            {
                connection.Name = m_Data.txtCcpd_name5;
                connection.Number = -1;
            }
            connection.LoadAttributesFromFile(m_Data.txtCcpd_file5);
            SetPlane setPlane = new SetPlane(new Model());
            foreach (Beam current in compare)
            {
                if (m_Data.cbConnectionType4 == 1)
                {
                    connection.SetSecondaryObject(current);
                }
                else if (m_Data.cbConnectionType4 == 2)
                {
                    connection.SetPrimaryObject(current);
                }
                // Uses the set 4 up-direction and plane codes, read as described in getUpVector.
                if (m_Data.cbConnUpv4 != 0)
                {
                    connection.AutoDirectionType = AutoDirectionTypeEnum.AUTODIR_NA;
                    connection.UpVector = getUpVector(setPlane, current, primeBeam, m_Data.cbConnUpv4, m_Data.cbConnUpvPSW4, m_Data.cbConnectionType4);
                }
                if (!connection.Insert())
                {
                    connection.Number = -100000;
                    if (!connection.Insert())
                    {
                        Tekla.Structures.Model.Operations.Operation.DisplayPrompt(cs_loc.GetText("Connection_not_inserted") + connection.Name);
                    }
                }
                // Ends the plane for this beam before the next beam's getUpVector call begins it
                // again.
                setPlane.End();
            }
        }
        #endregion
    }
}
