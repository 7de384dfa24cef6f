/*
 * Holds a Tekla Structures plugin's settings as public fields, one value per field, with no logic
 * of its own. Each field carries a StructuresField attribute, and its string is the name the
 * plugin framework uses to read and store that value. Fields that are never set keep their
 * language defaults: null for strings and 0 for ints.
 */
using System.Windows.Forms;

using Tekla.Structures.Plugins;

/// <summary>
/// Values are matched by the attribute string, not by the C# field name. Renaming a field therefore
/// leaves saved data intact, but changing its attribute string loses the link to values saved under
/// the old string.
/// </summary>
public class StructuresData
{
    #region Fields

    /// <summary>
    /// Five name fields numbered 1 to 5 are followed by five file fields with the same digits.
    /// </summary>
    [StructuresField("ccpd_name1")]
    public string txtCcpd_name1;

    [StructuresField("ccpd_name2")]
    public string txtCcpd_name2;

    [StructuresField("ccpd_name3")]
    public string txtCcpd_name3;

    [StructuresField("ccpd_name4")]
    public string txtCcpd_name4;

    [StructuresField("ccpd_name5")]
    public string txtCcpd_name5;

    [StructuresField("ccpd_file1")]
    public string txtCcpd_file1;

    [StructuresField("ccpd_file2")]
    public string txtCcpd_file2;

    [StructuresField("ccpd_file3")]
    public string txtCcpd_file3;

    [StructuresField("ccpd_file4")]
    public string txtCcpd_file4;

    [StructuresField("ccpd_file5")]
    public string txtCcpd_file5;

    /// <summary>
    /// The component and roof class values are stored as strings, four of each.
    /// </summary>
    [StructuresField("CompClass1")]
    public string txtCompClass1;

    [StructuresField("CompClass2")]
    public string txtCompClass2;

    [StructuresField("CompClass3")]
    public string txtCompClass3;

    [StructuresField("CompClass4")]
    public string txtCompClass4;

    [StructuresField("RoofClass1")]
    public string txtRoofClass1;

    [StructuresField("RoofClass2")]
    public string txtRoofClass2;

    [StructuresField("RoofClass3")]
    public string txtRoofClass3;

    [StructuresField("RoofClass4")]
    public string txtRoofClass4;

    /// <summary>
    /// From here on, the connection settings repeat for the digits 1 to 4 in every group. Adding a
    /// fifth connection means adding a field to each group, each with its own unique attribute
    /// string.
    /// </summary>
    [StructuresField("Conn1PrimName")]
    public string txtConn1PrimName;

    [StructuresField("Conn1SecName")]
    public string txtConn1SecName;

    [StructuresField("Conn2PrimName")]
    public string txtConn2PrimName;

    [StructuresField("Conn2SecName")]
    public string txtConn2SecName;

    [StructuresField("Conn3PrimName")]
    public string txtConn3PrimName;

    [StructuresField("Conn3SecName")]
    public string txtConn3SecName;

    [StructuresField("Conn4PrimName")]
    public string txtConn4PrimName;

    [StructuresField("Conn4SecName")]
    public string txtConn4SecName;

    /// <summary>
    /// This field and the int groups that follow hold whole numbers, so an unset value reads as 0.
    /// </summary>
    [StructuresField("DetailType")]
    public int cbDetailType;

    [StructuresField("ConnectionType1")]
    public int cbConnectionType1;

    [StructuresField("ConnectionType2")]
    public int cbConnectionType2;

    [StructuresField("ConnectionType3")]
    public int cbConnectionType3;

    [StructuresField("ConnectionType4")]
    public int cbConnectionType4;

    [StructuresField("ConnUpv1")]
    public int cbConnUpv1;

    [StructuresField("ConnUpv2")]
    public int cbConnUpv2;

    [StructuresField("ConnUpv3")]
    public int cbConnUpv3;

    [StructuresField("ConnUpv4")]
    public int cbConnUpv4;

    [StructuresField("Conn1ConnByPrim")]
    public int cbConn1ConnByPrim;

    [StructuresField("Conn1ConnBySec")]
    public int cbConn1ConnBySec;

    [StructuresField("Conn2ConnByPrim")]
    public int cbConn2ConnByPrim;

    [StructuresField("Conn2ConnBySec")]
    public int cbConn2ConnBySec;

    [StructuresField("Conn3ConnByPrim")]
    public int cbConn3ConnByPrim;

    [StructuresField("Conn3ConnBySec")]
    public int cbConn3ConnBySec;

    [StructuresField("Conn4ConnByPrim")]
    public int cbConn4ConnByPrim;

    [StructuresField("Conn4ConnBySec")]
    public int cbConn4ConnBySec;

    /// <summary>
    /// These filter fields keep the cb prefix but are strings, unlike the int cb fields around
    /// them.
    /// </summary>
    [StructuresField("Filter1Prim")]
    public string cbFilter1Prim;

    [StructuresField("Filter1Sec")]
    public string cbFilter1Sec;

    [StructuresField("Filter2Prim")]
    public string cbFilter2Prim;

    [StructuresField("Filter2Sec")]
    public string cbFilter2Sec;

    [StructuresField("Filter3Prim")]
    public string cbFilter3Prim;

    [StructuresField("Filter3Sec")]
    public string cbFilter3Sec;

    [StructuresField("Filter4Prim")]
    public string cbFilter4Prim;

    [StructuresField("Filter4Sec")]
    public string cbFilter4Sec;

    /// <summary>
    /// This is the last four-member group, with one field per connection number like the groups
    /// above.
    /// </summary>
    [StructuresField("ConnUpvPSW1")]
    public int cbConnUpvPSW1;

    [StructuresField("ConnUpvPSW2")]
    public int cbConnUpvPSW2;

    [StructuresField("ConnUpvPSW3")]
    public int cbConnUpvPSW3;

    [StructuresField("ConnUpvPSW4")]
    public int cbConnUpvPSW4;

    #endregion Fields
}
