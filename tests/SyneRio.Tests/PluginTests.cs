using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using TeklaStructuresPlugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// DoAll swaps Console.Out for the whole process, and the tests write filter files to the working
/// directory, so the assembly turns off parallel test runs.
/// </summary>
public class PluginTests
{
    // A main beam P along X, 6000 long, class 1 name P; joists J1 and J2 of class 2 name J meet it;
    // F (class 2) lies 5000 away, B (class 2) lies near P's end but beyond it.
    private readonly Beam P = Beam(0, 0, 6000, 0, "1", "P");
    private readonly Beam J1 = Beam(1000, 0, 1000, 4000, "2", "J");
    private readonly Beam J2 = Beam(3000, -4000, 3000, 0, "2", "J");
    private readonly Beam F = Beam(1000, 5000, 1000, 9000, "2", "J");
    /// <summary>
    /// B is only 500 from P's end, but at x = 6500 it lies past P's span of 0 to 6000, so it is not
    /// between P's ends.
    /// </summary>
    private readonly Beam B = Beam(6500, 500, 6500, 4000, "2", "J");

    private static Beam Beam(double x1, double y1, double x2, double y2, string clas, string name)
    {
        return new Beam(new Point(x1, y1, 0), new Point(x2, y2, 0)) { Class = clas, Name = name };
    }

    private static void Scene(params Beam[] beams)
    {
        Component component = new Component();
        component.Insert();
        foreach (Beam beam in beams)
        {
            component.Add(beam);
        }
    }

    private static StructuresData Data(string detail = "D1")
    {
        // Slot 1 is the detail; slots 2 to 5 stay blank, so a group takes part only once Group()
        // names it.
        return new StructuresData { txtCcpd_name1 = detail, txtCcpd_file1 = "standard", txtCcpd_name2 = "", txtCcpd_name3 = "", txtCcpd_name4 = "", txtCcpd_name5 = "" };
    }

    private static void Set(StructuresData data, string field, object value)
    {
        // A misspelt field name makes GetField return null, so this throws instead of silently
        // doing nothing.
        typeof(StructuresData).GetField(field).SetValue(data, value);
    }

    // Group n finds P by class and joins it, as primary, to the class 2 beams.
    private static void Group(StructuresData data, int n, string name, int type = 1)
    {
        // Group n writes slot n + 1, because slot 1 belongs to the detail: group 1 uses
        // txtCcpd_name2.
        Set(data, "txtCcpd_name" + (n + 1), name);
        Set(data, "txtCcpd_file" + (n + 1), "file" + n);
        Set(data, "cbConnectionType" + n, type);
        Set(data, "txtCompClass" + n, "1");
        Set(data, "txtRoofClass" + n, "2");
    }

    // Does what Run() does: loads the locale, then, after the licence check, calls CS_do_all with
    // the picked beam and the current plane. Returns what was prompted.
    private static string DoAll(StructuresData data, Beam picked)
    {
        SyneRioPlugin plugin = new SyneRioPlugin(data);
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
        // Run() would refuse at the licence check, so the locale that Run() loads is set here and
        // CS_do_all is called directly.
        typeof(SyneRioPlugin).GetField("cs_loc", flags).SetValue(plugin, new cs_net_lib.CSLocalization("LANNOTRO_locale"));
        TextWriter stdout = Console.Out;
        StringWriter prompts = new StringWriter();
        Console.SetOut(prompts);
        try
        {
            typeof(SyneRioPlugin).GetMethod("CS_do_all", flags)
                .Invoke(plugin, new object[] { picked, new Model().GetWorkPlaneHandler().GetCurrentTransformationPlane() });
        }
        finally
        {
            // This is restored in finally so that a throwing call does not leave later tests
            // writing into this writer.
            Console.SetOut(stdout);
        }
        return prompts.ToString();
    }

    private static List<T> On<T>(Part part)
    {
        return part.GetComponents().OfType<T>().ToList();
    }

    [Fact]
    public void Run_LicenceRefuses_NothingIsInserted()
    {
        Scene(P, J1);
        StructuresData data = Data();
        Group(data, 1, "144");
        SyneRioPlugin plugin = new SyneRioPlugin(data) { Primary = P.Identifier };

        Assert.False(plugin.Run());
        Assert.Empty(On<BaseComponent>(P));
    }

    [Theory]
    [InlineData(0, DetailTypeEnum.END)]
    [InlineData(2, DetailTypeEnum.INTERMEDIATE_REVERSE)]
    [InlineData(-1, DetailTypeEnum.INTERMEDIATE)]
    public void Detail_IsInsertedOnThePickedBeam(int detailType, DetailTypeEnum expected)
    {
        Scene(P, J1);
        StructuresData data = Data();
        data.cbDetailType = detailType;

        DoAll(data, J1);

        Detail detail = Assert.Single(On<Detail>(J1));
        Assert.Equal(new object[] { "D1", -1, expected, "standard", J1.Identifier.ID }, new object[] { detail.Name, detail.Number, detail.DetailType, detail.AttributesFile, detail.PrimaryID });
    }

    [Fact]
    public void Detail_WithoutName_IsReportedAndConnectionsStillRun()
    {
        Scene(P, J1);
        StructuresData data = Data("");
        Group(data, 1, "144");

        // An empty detail name is reported with the name after the colon, and the groups still
        // run.
        Assert.Equal("Detail not inserted: " + Environment.NewLine, DoAll(data, P));
        Assert.Empty(On<Detail>(P));
        Assert.Single(On<Connection>(J1));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void Group_JoinsTheFoundBeamToTheNearBeamsBetweenItsEnds(int n)
    {
        Scene(P, J1, J2, F, B);
        StructuresData data = Data();
        for (int other = 1; other <= 4; other++)
        {
            Set(data, "cbConnectionType" + other, 1);
        }
        Group(data, n, "144");
        // Every type is 1, but only groups with a name insert anything; the neighbour group (for n
        // = 4 this is group 1) has type 0, None, so its "7" is never inserted.
        Group(data, n % 4 + 1, "7", 0);

        DoAll(data, P);

        List<Connection> connections = On<Connection>(P);
        Assert.Equal(new[] { J1.Identifier.ID, J2.Identifier.ID }, connections.Select(c => c.SecondaryID));
        // A numeric connection name also becomes its number: "144" gives 144.
        Assert.All(connections, c => Assert.Equal(new object[] { P.Identifier.ID, "144", 144, "file" + n }, new object[] { c.PrimaryID, c.Name, c.Number, c.AttributesFile }));
        Assert.Empty(On<Connection>(F));
        Assert.Empty(On<Connection>(B));
    }

    [Fact]
    public void Group_FindsBeamsByNameOrFilter_AndTypeTwoSwapsTheRoles()
    {
        Beam other = Beam(2000, 0, 2000, 3000, "2", "K");
        Scene(P, J1, other);
        StructuresData data = Data();
        // Type 2 swaps the roles, so P, found by name, becomes the secondary and J1, found by the
        // joists filter, becomes the primary.
        Group(data, 1, "ANGLE", 2);
        data.cbConn1ConnByPrim = 1;
        data.txtConn1PrimName = "P";
        data.cbConn1ConnBySec = 2;
        data.cbFilter1Sec = "joists";
        Group(data, 2, "9");
        data.cbConn2ConnByPrim = 2;
        data.cbFilter2Prim = "main";
        data.cbConn2ConnBySec = 1;
        data.txtConn2SecName = "K";
        // Filter files are read from the working directory as "<filter>.SObjGrp", one Key=Value
        // line per rule.
        File.WriteAllText("joists.SObjGrp", "Class=2\nName=J\n");
        File.WriteAllText("main.SObjGrp", "Name=P\n");

        DoAll(data, P);

        Connection swapped = Assert.Single(On<Connection>(J1));
        // The connection is stored on its primary, J1; a name that is not a number, "ANGLE", gives
        // -1.
        Assert.Equal(new object[] { J1.Identifier.ID, P.Identifier.ID, -1 }, new object[] { swapped.PrimaryID, swapped.SecondaryID, swapped.Number });
        Connection byName = Assert.Single(On<Connection>(other));
        Assert.Equal(new object[] { P.Identifier.ID, other.Identifier.ID, 9 }, new object[] { byName.PrimaryID, byName.SecondaryID, byName.Number });
    }

    [Fact]
    public void Group_WhoseFoundBeamMatchesNothing_InsertsNothing_AndTheNextGroupRuns()
    {
        Scene(P, J1);
        StructuresData data = Data();
        Group(data, 1, "144");
        // A class that matches no beam produces no prompt, and group 2 still inserts.
        data.txtCompClass1 = "none";
        Group(data, 2, "77");

        Assert.Equal(string.Empty, DoAll(data, P));
        Assert.Equal(77, Assert.Single(On<Connection>(J1)).Number);
    }

    [Theory]
    [InlineData(5, 2, 1, 0, 0, 1000)]
    [InlineData(6, 2, 2, 0, 0, -1000)]
    [InlineData(1, 0, 1, 0, -1000, 0)]
    [InlineData(4, 1, 1, 0, 1000, 0)]
    [InlineData(4, 0, 2, 0, 1000, 0)]
    [InlineData(3, 1, 2, -1000, 0, 0)]
    public void UpVector_IsReadInThePickedPlane(int up, int plane, int type, double x, double y, double z)
    {
        Scene(P, J1);
        StructuresData data = Data();
        Group(data, 1, "144", type);
        data.cbConnUpv1 = up;
        data.cbConnUpvPSW1 = plane;

        DoAll(data, P);

        Connection connection = Assert.Single(On<Connection>(J1));
        // Setting an up vector turns off automatic direction.
        Assert.Equal(AutoDirectionTypeEnum.AUTODIR_NA, connection.AutoDirectionType);
        Assert.Equal(new[] { x, y, z }, new[] { connection.UpVector.X, connection.UpVector.Y, connection.UpVector.Z }.Select(v => Math.Round(v, 6)));
    }

    [Fact]
    public void UpVector_Auto_KeepsTheAutomaticDirection()
    {
        Scene(P, J1);
        StructuresData data = Data();
        Group(data, 1, "144");

        DoAll(data, P);

        // Up index 0 (Auto) is the int default, and it keeps the detail's automatic direction.
        Assert.Equal(AutoDirectionTypeEnum.AUTODIR_DETAIL, Assert.Single(On<Connection>(J1)).AutoDirectionType);
    }

    [Fact]
    public void Connection_ThatFails_IsRetriedThenReported_AndTheOthersGoOn()
    {
        Beam twin = Beam(0, 500, 6000, 500, "1", "T");
        Scene(P, twin, J1);
        StructuresData data = Data();
        Group(data, 1, "144");
        data.txtRoofClass1 = "1";
        Group(data, 2, "77");

        // Including the class 1 twin makes group 1's connection to it fail; that failure is
        // reported once, and group 2 still joins J1.
        Assert.Equal("Connection not inserted: 144" + Environment.NewLine, DoAll(data, P));

        Assert.Equal(-100000, Assert.Single(On<Connection>(twin)).Number);
        Assert.Equal(77, Assert.Single(On<Connection>(J1)).Number);
    }
}
